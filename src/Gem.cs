/*
 * A collectible gem that belongs to a parent GemGroup. When the player touches it, it hides
 * itself, reports to the mission manager and decrements the group's numGemsNeeded, which the group
 * watches. Spawn reveals it with a flash and a sound only when it is neither picked up nor already
 * active.
 */
using UnityEngine;

public class Gem : ObjectBase {

	Renderer[] myRenderers;
	GameControl gameControl;
	FXFade myPickupFlash;
	internal bool isPickedUp;
	internal FXFade mySpawnFlash;
	GemGroup myGemGroup;
	internal bool isActive;
	AudioControl audioControl;
	
	internal void Init () {
		myRenderers = GetComponentsInChildren<Renderer>();
		gameControl = Camera.main.GetComponent<GameControl>();
		audioControl = gameControl.GetAudioControl();
		myPickupFlash = transform.FindChild("GemShockwave").GetComponentInChildren<FXFade>();
		mySpawnFlash = transform.FindChild("GemSpawn").GetComponentInChildren<FXFade>();
		isPickedUp = false;
		myGemGroup = transform.parent.GetComponent<GemGroup>();
	}
	
	void OnTriggerEnter(Collider other) {
		
		if (other.CompareTag("Player")) {
			PickedUp();
		}
	}
	
	void PickedUp() {
		foreach(Renderer r in myRenderers) {
			r.enabled = false;
		}
		// Disabling the collider stops further trigger events, so each gem decrements the group
		// count only once.
		collider.enabled = false;
		gameControl.missionManager.PickedUpGem(this);
		myPickupFlash.Activate();
		isPickedUp = true;
		myGemGroup.numGemsNeeded--;
		animation.Stop();
		audioControl.PlaySound(AudioAsset.gotGem, .5f, 1, 0);
	}
	
	internal void Spawn() {
		if(isPickedUp) {
			return;	
		}
		if(isActive) {
			return;
		}
		animation.Play("GemSpawn");
		
		// The rotation is queued to start after the spawn animation ends.
		animation.PlayQueued("Gem_Rotate");
		renderer.enabled = true;
		collider.enabled = true;
		mySpawnFlash.Activate();
		isActive = true;
		audioControl.PlaySound(AudioAsset.gemSpawn, .5f, 1, -1);
	}
	
	internal void Deactivate() {
		collider.enabled = false;
		isActive = false;
		foreach(Renderer r in myRenderers) {
			r.enabled = false;
		}
	}
}
