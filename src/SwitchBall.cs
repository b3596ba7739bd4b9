/*
 * Drives a ball switch that the player's ball turns on by hitting it. Init must run first: it
 * caches the pole, its starting materials, the effects and the audio, and applies startsOn. HitMe
 * switches to the on materials and lights every linked SwitchIndicator, Activate resets the switch
 * to off and shows it again, and Deactivate plays the off animation.
 */
using UnityEngine;

public class SwitchBall : MonoBehaviour {
	
	internal bool isOn;
	
	internal bool isActive;
	
	public Material[] MaterialsOn;
	
	Material[] Materials;
	
	Transform switchPole;
	
	public bool startsOn = false;
	
	FXTrigger switchBallActivate;
	
	FXFade shockwaveGreen;
	
	internal bool hasBeenSnapped;
	
	public SwitchIndicator[] myIndicators;
	
	AudioControl audioControl;
	
	IndicatorCircle indicatorCircle;
	
	void OnDrawGizmosSelected () {
		Gizmos.color = new Color(1.0f, 0.3f, 0.3f);
		foreach(SwitchIndicator item in myIndicators) {
			// Null entries in the inspector array are skipped.
			if(item) {
				Gizmos.DrawLine(transform.position, item.transform.position); 
			}
		}
	}
		
	internal void Init () {
		switchPole = transform.FindChild("SwitchBallPole");
		
		//we have to do this because Unity goes and adds (instance) on the end
		Materials = switchPole.renderer.sharedMaterials;
		
		SetState(startsOn);
		// An off switch jumps straight to the off pose instead of animating there.
		if(!startsOn) {
			animation.Play("SwitchBallOffInstant");
		}
			
		switchBallActivate = transform.FindChild("SwitchBallActivate").GetComponent<FXTrigger>();
		
		shockwaveGreen = transform.FindChild("ShockwaveGreen").GetComponent<FXFade>();
		
		audioControl = Camera.main.GetComponent<GameControl>().GetAudioControl();
		
		indicatorCircle = GetComponentInChildren<IndicatorCircle>();
		
	}
	
	internal void HitMe () {
		// A second hit only plays a sound; the indicators and materials stay as they are.
		if(isOn) {
			audioControl.PlaySound(AudioAsset.hitNotKilled);
			return;
		}
		
		isOn = true;
		
		audioControl.PlaySound(AudioAsset.ballSwitchHit);
		
		switchPole.renderer.sharedMaterials = MaterialsOn;
		
		shockwaveGreen.Activate();
		
		foreach(SwitchIndicator item in myIndicators) {
			item.SetState(true);
		}
		
	}
	
	void OnCollisionEnter(Collision collision) {

		if (collision.collider.CompareTag("PlayerBall")) {
			HitMe();
	    }
	}
	
	internal void Activate () {
		isOn = false;
		isActive = true;
		// Restores the materials cached in Init, undoing the on look set by HitMe.
		switchPole.renderer.sharedMaterials = Materials;
		animation.Play("SwitchBallOn");
		switchPole.renderer.enabled = true;
		collider.enabled = true;
		switchBallActivate.Activate();
		indicatorCircle.Activate();
	}
	
	internal void Deactivate () {
		
		// A switch that was never hit keeps its collider and stays visible.
		if(!isOn) return;
		
		animation.Play("SwitchBallOff");
		collider.enabled = false;
	}
	
	void SetState (bool on) {
		switchPole.renderer.enabled = on;
		collider.enabled = on;
	}
	
	public void AnimationCalledDeactivate () {
		switchPole.renderer.enabled = false;
	}
	
}
