/*
 * Sizes and aims a player bullet beam each frame. UpdateMe casts a 20-unit ray at a fixed low
 * height against layers 8, 9 and 15 and keeps the nearest hit. It stretches the beam to reach that
 * point and scrolls its texture, places the impact effects there, and calls ShotByPlayer on the
 * Enemy if the nearest hit was on layer 15.
 */
using UnityEngine;

public class PlayerBullets : EnemyBullets {

	internal override void UpdateMe (Vector3 testPosition)
	{	
		
		//just in case the playerBullets are straying too far above the ground
		testPosition.y = 0.1f;
		RaycastHit [] hits;
		int aimMask = (1 << 8) | (1 << 9) | (1 << 15);
		hits = Physics.RaycastAll (testPosition, GetTestDirection (), 20f, aimMask);
		Debug.DrawLine (testPosition, testPosition + GetTestDirection () * 5f, Color.blue);
		// Starting at the full ray length means a miss leaves the beam 20 units long, with the
		// impact effects placed back at testPosition.
		float distance = 20f;
		Vector3 collisionPosition = testPosition;
		Vector3 normalDirection = Vector3.left;
		bool isEnemy = false;
		Enemy e = null;
		foreach (RaycastHit hit in hits) {
			float newDist = Vector3.Distance (hit.point, testPosition);
			if (newDist < distance) {
				distance = newDist;
				collisionPosition = hit.point;
				normalDirection = hit.normal;
				DrawCross (hit.point, Color.yellow);
				isEnemy = false;
				if (hit.collider.gameObject.layer == 15) {
					isEnemy = true;
					e = hit.collider.GetComponent <Enemy> ();
				}
				if (hit.collider.CompareTag ("c")) {
					hit.collider.GetComponent <Crate> ().HitMe (false);
				}
			}
		}

		//scale the length of the bullets so that they join with the bullet impact

		collisionPosition.y = transform.position.y;
		Vector3 scale = Vector3.one;
		scale.y = distance * scaleFactor;
		transform.localScale = scale;
		renderer.material.SetTextureScale ("_MainTex", new Vector2 (scale.y / 8f, 1));
		Vector2 offset = renderer.material.GetTextureOffset ("_MainTex");
		offset.x += 10 * Time.deltaTime;
		renderer.material.SetTextureOffset ("_MainTex", offset);

		Vector3 scale2 = impactScale;
		// Divides the impact's y scale by the beam's y scale, so at a scale.y of 10 the flash y
		// becomes a tenth of impactScale.y.
		scale2.y /= scale.y;
		
		bulletImpact.transform.position = collisionPosition + new Vector3 (0, 0.05f, 0) ;
		impactFlash.transform.position = collisionPosition + new Vector3 (0, 0.05f, 0);
		impactFlash.transform.localScale = scale2;
		bulletImpact.transform.rotation = Quaternion.LookRotation (normalDirection);

		if (isEnemy) {
			e.ShotByPlayer ();
		}
	}
}
