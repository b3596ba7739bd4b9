/*
 * Closes the sheet when the player reaches any child marker, checked every 0.2 seconds. The check
 * is either an unblocked line on layer 9 or a distance test. With checkForBallCharge set, the
 * sheet also closes on any frame in which the ball is explosive. Init must run first to find the
 * player and the markers.
 */
using UnityEngine;

public class InfoSheetBallSwitches : InfoSheet {

	private Player thePlayer;
	private float checkSpeed;
	private int layerMask;
	private InfoSheetBallSwitchDummy[] dummyObjects;
	public float proximityDistance = 2f; 
	public bool useProximity = false;
	public bool checkForBallCharge; 

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.white;

        // Markers are collected again at each draw, so the lines follow scene edits.
        dummyObjects = GetComponentsInChildren<InfoSheetBallSwitchDummy>();

        foreach (InfoSheetBallSwitchDummy db in dummyObjects)
        {
            Gizmos.DrawLine(transform.position, db.transform.position);
        }

      
    }

    internal override void Init()
    {
        thePlayer = Camera.main.GetComponent<GameControl> ().thePlayer;
		// Only colliders on layer 9 can block the line of sight.
		layerMask = (1 << 9); 
		dummyObjects = GetComponentsInChildren<InfoSheetBallSwitchDummy> ();
		checkSpeed = .2f;
	}


	protected override void CheckTurnOffConditions ()
	{
		checkSpeed -= Time.deltaTime;
		if (checkSpeed <= 0){
			checkSpeed = .2f;
			foreach(InfoSheetBallSwitchDummy db in dummyObjects){
				if (!useProximity){
					// Linecast returns true when something blocks the line, so a clear line closes
					// the sheet.
					if (!Physics.Linecast (db.transform.position, thePlayer.transform.position, layerMask)) {
						Debug.DrawLine(db.transform.position, thePlayer.transform.position, Color.yellow);
						TurnOff ();
					}
				} else {
                    float magnitude = (thePlayer.transform.position - db.transform.position).sqrMagnitude;
					// The squared distance is compared against proximityDistance as given, so the
					// default of 2 means a range of about 1.41 units.
					if (magnitude < proximityDistance){
						TurnOff();
					}
				}
			}
		}
		if (checkForBallCharge){
			if (thePlayer.playerBall.isExplosive){
				TurnOff();
			}
		}
	}
}
