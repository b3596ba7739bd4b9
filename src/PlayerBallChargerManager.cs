using UnityEngine;

/// <summary>
/// Runs only in revenge mode; otherwise it does nothing and chargers keep their own refill rules.
/// </summary>
public class PlayerBallChargerManager : MonoBehaviour {

	//the ball chargers are activated in sequence

	//at the start, the first charger is charged
	//when the player picks up the first charger, the second one in the list is activated
	//the third one is charged when the second one is collected, etc
	PlayerBallCharger [] chargers;
	int chargePosition;
	bool isActive;

	void OnDrawGizmos ()
	{
		Gizmos.DrawIcon (transform.position, "ChargeManager.png");
	}

	void Start ()
	{
		if (!Camera.main.GetComponent<GameControl> ().isRevengeMode) {
			isActive = false;
			return;
		}
		isActive = true;
		chargePosition = 0;
		// The order comes from FindObjectsOfType, not from any order set in the scene.
		chargers = (PlayerBallCharger[])FindObjectsOfType (typeof(PlayerBallCharger));
		chargers [0].Recharge (false);
	}

	void Update ()
	{
		if (!isActive) {
			return;
		}
		// Moves on at most one charger per frame, and wraps back to the first after the last.
		if (!chargers [chargePosition].isCharged) {
			//activate the next charger
			chargePosition++;
			if (chargePosition == chargers.Length) {
				//reset the position to the start
				chargePosition = 0;
			}
			chargers [chargePosition].Recharge (true);
		}
	}
}
