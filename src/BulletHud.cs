/*
 * Shows or hides every child renderer, and scrolls the BulletsHudOn texture sideways to show how
 * many bullets remain; Init must run before either.
 */
using UnityEngine;

public class BulletHud : MonoBehaviour {
	private Renderer[] myRenders;
	private Renderer bulletsOn;
	private int totalBulletNumber = 35;
	// Use this for initialization
	internal void Init () {
		myRenders = GetComponentsInChildren<Renderer>();
		bulletsOn = transform.FindChild("BulletsHudOn").renderer;
	}
	
	internal void SetState (bool on) {
		foreach (Renderer rend in myRenders) {
			rend.enabled = on;
		}
	}
	internal void UpdateBulletNumber (float numBullets) {
		Vector2 offset = Vector2.zero;
		// With 35 total, 14 bullets gives 1 - 14/35 = 0.6; a full load gives 0 and none gives 1.
		offset.x = 1f - (numBullets/(float)totalBulletNumber);
		bulletsOn.material.SetTextureOffset("_MainTex", offset);
	}
}
