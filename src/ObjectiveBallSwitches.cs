/*
 * Declares a switch-ball group and an array of ball chargers as inspector fields, with empty Init
 * and Update.
 */
using UnityEngine;

public class ObjectiveBallSwitches : Objective {
	
	public TriggerSwitchBalls mySwitchBallGroup;
	public PlayerBallCharger[] myChargers;
		
	internal override void Init() {
		
	}
	
	void Update () {
		
	}
}
