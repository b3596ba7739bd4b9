/*
 * Runs the ball-return power-up. Init spawns the Dog prefab from Resources, caches the player and
 * GUI, and reads the remaining count from PlayerPrefs key NumReturns. Activate stops the player's
 * ball, hands off to the dog, decrements the count and refreshes the HUD. SetDogPosition picks a
 * point on the edge of the upper rectangle drawn by OnDrawGizmos, which the dog flies to after
 * returning the ball. Init must run before Activate, because Activate uses the dog and player it
 * caches.
 */
using UnityEngine;

public class BallReturnControl : ObjectBase {

	BallReturnDog ballReturnDog;
	GameControl gameControl;
	Player thePlayer;	
	
	/// <summary>
	/// Only x and z of these corners are used. Height comes from SetHeight (1) for this pair and
	/// from SetHeightUp (13) for the Up pair.
	/// </summary>
	public Vector3 minSize;
	public Vector3 maxSize;
	
	float yPosition;
	float yPositionUp;
	
	public Vector3 minSizeUp;
	public Vector3 maxSizeUp;
	
	internal int numBallReturns;
	GuiControl guiControl;

	void OnDrawGizmos () {
		yPosition = SetHeight ();
		
		Gizmos.color = Color.green;
		Gizmos.DrawLine (new Vector3 (minSize.x, yPosition, minSize.z), new Vector3 (maxSize.x, yPosition, minSize.z));
		Gizmos.DrawLine (new Vector3 (maxSize.x, yPosition, minSize.z), new Vector3 (maxSize.x, yPosition, maxSize.z));
		Gizmos.DrawLine (new Vector3 (maxSize.x, yPosition, maxSize.z), new Vector3 (minSize.x, yPosition, maxSize.z));
		Gizmos.DrawLine (new Vector3 (minSize.x, yPosition, maxSize.z), new Vector3 (minSize.x, yPosition, minSize.z));
		
		yPositionUp = SetHeightUp ();
		Gizmos.DrawLine (new Vector3 (minSizeUp.x, yPositionUp, minSizeUp.z), new Vector3 (maxSizeUp.x, yPositionUp, minSizeUp.z));
		Gizmos.DrawLine (new Vector3 (maxSizeUp.x, yPositionUp, minSizeUp.z), new Vector3 (maxSizeUp.x, yPositionUp, maxSizeUp.z));
		Gizmos.DrawLine (new Vector3 (maxSizeUp.x, yPositionUp, maxSizeUp.z), new Vector3 (minSizeUp.x, yPositionUp, maxSizeUp.z));
		Gizmos.DrawLine (new Vector3 (minSizeUp.x, yPositionUp, maxSizeUp.z), new Vector3 (minSizeUp.x, yPositionUp, minSizeUp.z));
	}
		
	float SetHeight () {
		return 1.0f;	
	}
	
	float SetHeightUp () {
		return 13.0f;	
	}
	
	internal void Init () {
		GameObject tempObj = Instantiate (Resources.Load ("Dog")) as GameObject;
		ballReturnDog = tempObj.GetComponent <BallReturnDog> ();
		ballReturnDog.Init ();
		yPosition = SetHeight ();
		yPositionUp = SetHeightUp ();
		gameControl = GetComponent <GameControl> ();
		thePlayer = gameControl.thePlayer;
		
		numBallReturns = PlayerPrefs.GetInt("NumReturns");
		guiControl = Camera.main.GetComponent <GuiControl> ();
	}
	
	internal void Activate () {
		// Returns without spending a charge when the player already holds the ball or the dog is
		// still heading to or waiting at the ball.
		if (thePlayer.GetHasBall ())
			return;
		if (ballReturnDog.atBall)
			return;
		if (ballReturnDog.toBall)
			return;
		
		thePlayer.playerBall.rigidbody.velocity = Vector3.zero;
		thePlayer.playerBall.rigidbody.angularVelocity = Vector3.zero;
		thePlayer.rightMouseUpFlag = true;
		
		ballReturnDog.Activate ();
		numBallReturns--;
		guiControl.SetBallReturnsHUD (numBallReturns);
	}
	
	internal Vector3 SetDogPosition () {
		Vector3 from, to;
		Vector3 theEnd = Vector3.zero;
		
		from = minSizeUp;
		to = maxSizeUp;
		theEnd.y = yPositionUp;
		theEnd.x = Random.Range (from.x, to.x);
		theEnd.z = Random.Range (from.z, to.z);
		
		// Half the time x is pinned to one side and otherwise z is, so the point lies on the
		// rectangle's border. For example, with x from -10 to 10, a first draw of 0.3 and a second
		// of 0.7 give x = 10.
		if (Random.value < 0.5f) {
			if (Random.value < 0.5f) {
				theEnd.x = from.x;	
			}
			else {
				theEnd.x = to.x;	
			}
		}
		else {
			if (Random.value < 0.5f) {
				theEnd.z = from.z;	
			}
			else {
				theEnd.z = to.z;	
			}
		}
		
		return theEnd;
	}
	
}
