/*
 * Locks the listed ball chargers in one step. Each charger loses unlimited and extra charges and
 * is discharged, each indicator is turned off, and the objective completes at once. Selecting it
 * in the editor draws red lines to every linked charger and indicator.
 */
using UnityEngine;


public class ObjectiveLockBallChargers : Objective
{
	public PlayerBallCharger[] playerBallChargers;
	public SwitchIndicator[] switchIndicators;
	
	private void OnDrawGizmos()
	{
		Gizmos.DrawIcon(transform.position, "LockChargers.png");
	}
	
	private void OnDrawGizmosSelected()
	{
		Gizmos.color = Color.red;
		foreach(PlayerBallCharger p in playerBallChargers) {
			Gizmos.DrawLine(transform.position, p.transform.position);
		}
		foreach(SwitchIndicator s in switchIndicators) {
			Gizmos.DrawLine(transform.position, s.transform.position);
		}
	}
	
	internal override void Init()
	{
		foreach(PlayerBallCharger p in playerBallChargers) {
			p.unlimitedCharges = false;
			p.numAdditionalCharges = 0;
			p.Discharge();
		}
		foreach(SwitchIndicator s in switchIndicators) {
			s.SetState(false);
		}
		CompletedMe();
	}
}
