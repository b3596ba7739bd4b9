/*
 * Pressure pad that reports entries by layer 11 objects to its TriggerDoors and swaps its body and
 * glow materials when told to change state. Init caches the off materials as index 0 for the body
 * and index 1 for the glow, so onMaterialSet must follow the same layout with at least two
 * entries.
 */
using UnityEngine;

public class SwitchPressure : MonoBehaviour {
	
	public Material[] onMaterialSet;
	Material[] offMaterialSet;
	
	FXFade switchPressureShockwaveOff;
	FXFade switchPressureShockwaveOn;
	
	public bool startsOn = false;
	
	internal TriggerDoors myTrigger;
	
	public ElectricPulse electricPulse;
	
	private Renderer myGlow;
	
	AudioControl audioControl;
	
	internal void Init (MissionManager missionManager) {
		switchPressureShockwaveOff = transform.FindChild("SwitchPressureShockwaveOff").GetComponent<FXFade>();
		switchPressureShockwaveOn = transform.FindChild("SwitchPressureShockwaveOn").GetComponent<FXFade>();
		myGlow = transform.FindChild("SwitchPressureGlow").renderer;
		
		offMaterialSet = new Material[2];
		offMaterialSet[0] = renderer.sharedMaterial;
		offMaterialSet[1] = myGlow.sharedMaterial;
		
		audioControl = Camera.main.GetComponent<GameControl>().GetAudioControl();
	}
		
	void OnTriggerEnter (Collider collision) {
		if (collision.gameObject.layer == 11) {
			// Passes null to WasTriggered; the pad's look is not changed here.
			if(myTrigger) {
				myTrigger.WasTriggered(null);
			} else {
				print("Error: Switch Pressure with no defined Trigger");
			}
		}
	}
	
	internal void TriggerMe(bool isOn) {
		// TriggerMe adds a shockwave, a sound and the optional pulse; SetState below only swaps
		// materials.
		if(isOn) {
			renderer.sharedMaterial = onMaterialSet[0];
			myGlow.sharedMaterial = onMaterialSet[1];
			switchPressureShockwaveOn.Activate();
			// The same sound plays for both states; only the third argument differs, 1 here and
			// 0.75 when turning off.
			audioControl.PlaySound(AudioAsset.switchActivate, 0.15f, 1f, 0);
		} else {
			renderer.sharedMaterial = offMaterialSet[0];
			myGlow.sharedMaterial = offMaterialSet[1];
			switchPressureShockwaveOff.Activate();
			audioControl.PlaySound(AudioAsset.switchActivate, 0.15f, 0.75f, 0);
		}
		if(electricPulse) {
			electricPulse.Activate();
		}
	}
	
	internal void SetState (bool on) {
		if(!on) {
			renderer.sharedMaterial = offMaterialSet[0];
			myGlow.sharedMaterial = offMaterialSet[1];
		} else {
			renderer.sharedMaterial = onMaterialSet[0];
			myGlow.sharedMaterial = onMaterialSet[1];
		}
	}
	
}
