/*
 * Fans a single call out to the fade, distortion, material-flopper and plasma-bullet components
 * found among its children in Awake. Each Activate toggles a shared flip-flop flag, so the
 * floppers alternate between their two material sets on successive calls.
 */
using UnityEngine;

public class FXTrigger : MonoBehaviour {

	/// <summary>
	/// Children of this object will have power to turn on or off
	/// </summary>
	
	void OnDrawGizmosSelected() {
		Gizmos.DrawIcon (transform.position, "FXTrigger.png");
	}
	
	
	
	FXFade[] myFadeObjects;
	FXDistortion[] myDistortions;
	FXMaterialFlopper[] myFloppers;
	bool flipFlopState;
	
	DestroyPlasmaBullets destroyPlasmaBullets;
	
	// Use this for initialization
	void Awake () {
		myFadeObjects = GetComponentsInChildren<FXFade>();
		myFloppers = GetComponentsInChildren<FXMaterialFlopper>();
		myDistortions = GetComponentsInChildren<FXDistortion>();
		
		destroyPlasmaBullets = GetComponentInChildren<DestroyPlasmaBullets>();
		
		flipFlopState = false;
	}

	internal void Activate(){
		
		flipFlopState = !flipFlopState;
		
		foreach(FXFade f in myFadeObjects){
			f.Activate();
		}
		foreach(FXMaterialFlopper m in myFloppers){
			m.SetState(flipFlopState);
		}
		
		foreach(FXDistortion f in myDistortions){
			f.Activate();
		}
		
		if(destroyPlasmaBullets){
			destroyPlasmaBullets.Activate();
		}
	}
	
	
	internal void SetState(bool on){
		foreach(FXFade f in myFadeObjects){
			// Fades are reset to false here whatever the argument; only the distortions follow on.
			f.SetState(false);
		}
		
		foreach(FXDistortion f in myDistortions){
			f.SetState(on);
		}
	}
}
