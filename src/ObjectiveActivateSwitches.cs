/*
 * Starts a set of ball switches when this objective begins, then either completes at once or waits
 * until the linked switch group reports done. With activateSwitches set, Init shows the switch
 * banner unless noTextDisplay is on, plays the switch sound, and activates every listed switch and
 * the optional trigger group.
 */
using UnityEngine;

public class ObjectiveActivateSwitches : Objective {
	
	public SwitchBall[] ballSwitches;
	public TriggerSwitchBalls triggerBallSwitches;
	public bool activateSwitches = false;
	public bool waitForSwitches = false;
	public bool noTextDisplay = false;
	
	internal override void Init() {
		if (activateSwitches)
		{
			if (!noTextDisplay)
			{
				gameControl.switchesActive.Activate(SwitchesActiveMode.Switches);
			}
			audioControl.PlaySound(AudioAsset.ballSwitchOn);
			foreach (SwitchBall switchBall in ballSwitches)
			{
				switchBall.Activate();
			}
			if (triggerBallSwitches)
			{
				triggerBallSwitches.ActivateSwitch();
			}
		}

		// Without waitForSwitches the objective completes inside Init. Otherwise Update polls
		// triggerBallSwitches.isDone, and if no trigger group is assigned, nothing here completes
		// it.
		if (!waitForSwitches)
		{
			CompletedMe();
		}
	}
	
	void OnDrawGizmos () {
			Gizmos.DrawIcon(transform.position, "ActivateSwitches.png");
	}
	
	void OnDrawGizmosSelected () {
		if (triggerBallSwitches)
		{
			Gizmos.color = Color.white;
			Gizmos.DrawLine(transform.position, triggerBallSwitches.transform.position);
		}
	}
	
	void Update () {
		if (!isActive) return;
		
		if (waitForSwitches)
		{
			if (triggerBallSwitches)
			{
				if (triggerBallSwitches.isDone)
				{
					CompletedMe();
				}
			}
		}
	}
}
