/*
 * Turns off unlimited charges on each listed ball charger, discharges it, and completes
 * immediately inside Init.
 */
using UnityEngine;

public class ObjectiveDeativateBallChargers : Objective {
	
	public PlayerBallCharger[] whichChargers;
	
	internal override void Init() {
		foreach (PlayerBallCharger charger in whichChargers)
		{
			charger.unlimitedCharges = false;
			charger.Discharge();
		}
		CompletedMe();
	}
	
	void OnDrawGizmos () {
			Gizmos.DrawIcon(transform.position, "DeactivateSwitches.png");
	}
}
