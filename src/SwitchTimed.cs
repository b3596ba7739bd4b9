/*
 * Toggles a TriggerDoors on a fixed cycle of numSecondsOn, then numSecondsOff, while scrolling a
 * texture to show the time left. Init must run before Update, and only SetState refills the timer.
 */
using UnityEngine;

public class SwitchTimed : MonoBehaviour {
	
	public float numSecondsOn = 1.0f;
	public float numSecondsOff = 1.0f;
	
	public Material materialOn;
	private Material[] materialsOff;
	private Material[] materialsOn;
	float onSpeed;
	float offSpeed;
	float timer;	
	float speed;
	bool isOn;
	
	FXFade shockwaveOff;
	FXFade shockwaveOn;
	
	Vector2 uvLerpEnd;
	
	internal TriggerDoors myTrigger;
	
	internal bool isPaused; //from timer mechanic
	
	internal void Init () {
		materialsOff = renderer.sharedMaterials;
		materialsOn = renderer.sharedMaterials;
		materialsOn[1] = materialOn;
		// Speeds are per second: numSecondsOn of 2 gives 0.5, so the timer falls from 1 to 0 in
		// two seconds.
		onSpeed = 1.0f / numSecondsOn;
		offSpeed = 1.0f / numSecondsOff;
		uvLerpEnd = new Vector2(0.5f, 0);
		
		shockwaveOff = transform.FindChild("SwitchTimedShockwaveOff").GetComponent<FXFade>();
		shockwaveOn = transform.FindChild("SwitchTimedShockwaveOn").GetComponent<FXFade>();
		
		SetState(false, false);
		
	}
	
	void Update () {
		if(isPaused) return;
		
		timer -= Time.deltaTime * speed;
		
		// The timer is refilled only by SetState; until then, this branch runs again on each
		// frame.
		if (timer <= 0 ) {
			myTrigger.WasTriggered(null);
			
			//which time do we add? (can't switch at top because we want to WasTriggered first
			if(isOn) {
				myTrigger.timeInThisState = numSecondsOff;
			} else {
				myTrigger.timeInThisState = numSecondsOn;
			}
			isOn = !isOn; //toggle boolean variable
			
		}
		
		// The offset scrolls from (0,0) at timer 1 to (0.5,0) at timer 0; Lerp clamps t, so a
		// negative timer stays at the end.
		renderer.materials[1].SetTextureOffset("_MainTex", Vector2.Lerp(Vector2.zero, uvLerpEnd, 1-(timer)));
		
	}
	
	internal void SetState (bool on, bool playFX) {
		if(on) {
			timer = 1;
			speed = onSpeed;
			renderer.materials = materialsOn;
			if(playFX) {
				shockwaveOn.Activate();
			}
		} else {
			timer = 1;
			speed = offSpeed;
			renderer.materials = materialsOff;
			if(playFX) {
				shockwaveOff.Activate();
			}
		}
	}
}
