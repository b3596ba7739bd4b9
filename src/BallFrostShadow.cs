/*
 * Keeps a shadow object under a parent by adding the parent's x and z to shadowPosition each
 * frame. It scrolls its texture as the ball moves, and it can shrink away. MeltMe starts a scale
 * lerp toward zero that ends in SetState(false). SetState also restores the starting scale, so a
 * later SetState(true) shows the shadow at full size.
 */
using UnityEngine;

public class BallFrostShadow : MonoBehaviour {


	internal Transform myParent;
	internal Vector3 shadowPosition;
	bool isActive;
	Vector2 uvOffset;
	
	
	bool melt;
	Vector3 meltStartSize;
	float meltLerp;
	float meltSpeed;

	// Use this for initialization
	void Awake () {
	
		shadowPosition = Vector3.zero;
		isActive = true;
		uvOffset = Vector2.zero;
		
		meltSpeed = 0.5f;
		meltLerp = 0.0f;
		meltStartSize = transform.localScale;
		melt = false;
		
	}
	
	// Update is called once per frame
	void Update () {
	
		if (!isActive)
			return;
		
		Vector3 tempPos = shadowPosition;
		tempPos.x += myParent.transform.position.x;
		tempPos.z += myParent.transform.position.z;
		
		transform.position = tempPos;
			
		// At meltSpeed 0.5 the shrink takes about two seconds before the shadow is switched off.
		if (melt) {
			meltLerp += Time.deltaTime * meltSpeed;
			if (meltLerp >= 1.0f) {
				SetState (false);
			}
			else {
				transform.localScale = Vector3.Lerp (meltStartSize, Vector3.zero, meltLerp);	
			}
		}
	}
	
	internal void SetState (bool on) {
		renderer.enabled = on;
		isActive = on;
		
		melt = false;
		transform.localScale = meltStartSize;
		
	}
	
	internal void UpdateFX (Vector3 direction, float speed) {
	
		uvOffset.x += (direction.x * (-0.005f));
		uvOffset.y += (direction.z * (-0.005f));
		
		// Each unit of direction moves the offset by -0.005. Because this is the shared material,
		// every renderer using it scrolls too. The wrap below keeps x and y inside (-1, 1) after
		// each call.
		renderer.sharedMaterial.SetTextureOffset ("_MainTex", uvOffset);
		
		if (uvOffset.x >= 1.0f) {
			uvOffset.x -= 1.0f;	
		}
		if (uvOffset.x <= -1.0f) {
			uvOffset.x += 1.0f;	
		}
		if (uvOffset.y >= 1.0f) {
			uvOffset.y -= 1.0f;	
		}
		if (uvOffset.y <= -1.0f) {
			uvOffset.y += 1.0f;	
		}
	}
	
	internal void MeltMe () {
		if (melt)
			return;
		
		melt = true;
		meltLerp = 0.0f;
		
	}
}
