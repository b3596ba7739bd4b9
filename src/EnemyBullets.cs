/*
 * Draws a straight enemy beam from the object's position along its negative local up axis,
 * stretched to the nearest thing it strikes within 20 units, and applies the hit: enemies are
 * destroyed, crates hit and the player killed. Init must run once to find the impact children
 * before UpdateMe is called, and subclasses can re-aim the beam by overriding GetTestDirection.
 */
using UnityEngine;

public class EnemyBullets : ObjectBase
{
	protected ParticleEmitter bulletImpact;
	protected Renderer impactFlash;

	protected Vector3 testPosition;

	protected Vector3 impactScale;

	internal Vector3 TargetPosition;
	internal float scaleFactor = 1f;

	internal EnemyType enemyType;

	internal void Init()
	{
		scaleFactor = 0.7692f;

		bulletImpact = transform.FindChild("EnemyBulletDebris").GetComponent<ParticleEmitter>();

		impactFlash = transform.FindChild("EnemyBulletsEnd").renderer;

        LevelList LL = Camera.main.GetComponent<LevelList>();
        int level = LL.currentLevel.levelNumber;

        // Levels 20 through 39 use the urban debris material.
        if (level > 19 && level < 40)
        {
            bulletImpact.renderer.sharedMaterial = Resources.Load("Materials/BulletDebrisUrban") as Material;
        }


		// Kept so UpdateMe can undo the beam's stretch on the flash each frame.
		impactScale = impactFlash.transform.localScale;
	}

	internal virtual void UpdateMe()
	{
		UpdateMe(transform.position);
	}

	internal virtual void UpdateMe(Vector3 testPosition)
	{
		// The parameter shadows the testPosition field; the ray always starts at height 0.1.
		testPosition.y = 0.1f;

		int layerMask = (1 << 15) | (1 << 11) | (1 << 9) | (1 << 8);
		RaycastHit[] hits = Physics.RaycastAll(testPosition, GetTestDirection(), 20f, layerMask);
		Debug.DrawLine(testPosition, testPosition + GetTestDirection() * 5f, Color.red);

		float distance = 20f;

		Vector3 endPoint = testPosition;

		Vector3 objectNormal = Vector3.left;

		Collider collider = null;
		// RaycastAll returns hits in no set order; with no hit, distance stays 20, endPoint stays
		// at the ray start and the normal stays Vector3.left.
		foreach (RaycastHit hit in hits)
		{
			float temp = Vector3.Distance(hit.point, testPosition);

			if (temp < distance)//Added this section to find the shortest distance
			{
				distance = temp;
				endPoint = hit.point;
				objectNormal = hit.normal;
				collider = hit.collider;
			}
		}

		if (collider)
		{
			if (collider.gameObject.layer == 15)
			{
				Enemy enemy = collider.GetComponent<Enemy>();
				if (enemy)
				{
					enemy.DestroyMe(true, enemy.transform.position);
				}
			}

			if (collider.CompareTag("c"))
			{
				collider.GetComponent<Crate>().HitMe(false);
			}

			if (collider.gameObject.layer == 11)
			{
				Player player = collider.GetComponent<Player>();
				if (player)
				{
					player.KillMe(transform.position, 0, enemyType);
				}
			}
		}

		endPoint.y = transform.position.y;

		Vector3 myScale = Vector3.one;
		// A hit 10 units away gives a y scale of 7.692, so the texture tiles 7.692 / 8, about 0.96
		// times, and scrolls 10 units per second.
		myScale.y = distance * scaleFactor;
		transform.localScale = myScale;

		renderer.material.SetTextureScale("_MainTex", new Vector2(myScale.y/8f, 1f));
		Vector2 offset = renderer.material.GetTextureOffset("_MainTex");
		offset.x += 10 * Time.deltaTime;
		renderer.material.SetTextureOffset("_MainTex", offset);

		Vector3 scale = impactScale;
		// The flash is a child of the stretched beam, so its y scale is divided by the beam's to
		// keep its size.
		scale.y /= myScale.y;

		bulletImpact.transform.position = endPoint + new Vector3(0f, 0.05f, 0f);
		impactFlash.transform.position = endPoint + new Vector3(0f, 0.05f, 0f);
		impactFlash.transform.localScale = scale;
		bulletImpact.transform.rotation = Quaternion.LookRotation(objectNormal);
	}

	internal void SetState(bool on)
	{
		renderer.enabled = on;
		bulletImpact.renderer.enabled = on;
		bulletImpact.emit = on;
		impactFlash.enabled = on;
	}

	protected virtual Vector3 GetTestDirection()
	{
		return transform.up * -1;
	}
}
