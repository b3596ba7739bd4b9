/*
 * Closes once the player has moved enough, comparing the summed squared displacement per frame,
 * counted from the position recorded in Init, against 0.11. Start finds the player, so Init must
 * come after it.
 */
using UnityEngine;

public class InfoSheetObjective : InfoSheet {

	private Vector3 playerPosition0;
	private Player thePlayer;
	private GameControl gameControl;
	private float distanceTravelled;

	void Start () {
		gameControl = Camera.main.GetComponent<GameControl> ();
		thePlayer = gameControl.thePlayer;
	}

    internal override void Init()
    {
        playerPosition0 = thePlayer.transform.position;
    }

	protected override void UpdateCustom (){

	}

	protected override void CheckTurnOffConditions ()
	{
		Vector3 pPos = thePlayer.transform.position;
        float sqMag = (pPos - playerPosition0).sqrMagnitude;
		distanceTravelled += sqMag;
		if (distanceTravelled > .11f) {
			TurnOff ();
		}
		playerPosition0 = thePlayer.transform.position;
	}
}
