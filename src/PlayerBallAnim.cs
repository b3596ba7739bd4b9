/*
 * Shows a ball model whose look follows SetState: red with a camera-facing glow that blinks when
 * explosive, blue for freeze, green otherwise, and explode wins over freeze. Init must run first,
 * since it hides the model, finds the glow child and keeps the renderer's original material as the
 * red one.
 */
using UnityEngine;

public class PlayerBallAnim : MonoBehaviour {
	private bool isOn;
	private Transform glow;
	private Material greenMaterial;
	private Material redMaterial;
	private Material blueMaterial;
	private bool isExplosive;
	private float lerpFlashTimer;
	private float lerpFlashSpeed;

	internal void Init () {
		renderer.enabled = false;
		glow = transform.FindChild("PlayerBallGlow");
		redMaterial = renderer.sharedMaterial;
		greenMaterial = Resources.Load("Materials/PlayerBallGreen") as Material;
		blueMaterial = Resources.Load("Materials/PlayerBallBlue") as Material;
		lerpFlashSpeed = 10;
	}
	void Update () {
		if (!isOn){
			return;
		}
		glow.LookAt(Camera.main.transform);
		if (isExplosive){
			// The timer rises by 10 per second, so the glow toggles about every 0.1 s.
			lerpFlashTimer += Time.deltaTime * lerpFlashSpeed;
			if (lerpFlashTimer >= 1){
				lerpFlashTimer = 0;
				glow.renderer.enabled = !glow.renderer.enabled;
			}
		}
		
	}
	internal void SetState (bool on, bool explode, bool freeze) {
		renderer.enabled = on;
		isOn = on;
		if (explode){
			isExplosive = true;
			renderer.sharedMaterial = redMaterial;
			lerpFlashTimer = 0;
			if (on){
				glow.renderer.enabled = true;
			}
			else {
				glow.renderer.enabled = false;
			}
		}
		else if (freeze){
			isExplosive = false;
			renderer.sharedMaterial = blueMaterial;
			glow.renderer.enabled = false;
		}
		else {
			isExplosive = false;
			renderer.sharedMaterial = greenMaterial;
			glow.renderer.enabled = false;
		}
	}
}
