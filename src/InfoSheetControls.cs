/*
 * In the editor, labels four arrows with the keys bound at input slots 0 to 3. In every case, the
 * sheet closes once the player has moved enough. Movement is the sum of each frame's squared
 * displacement, so Init must record the start position before any check runs.
 */
using UnityEngine;

public class InfoSheetControls : InfoSheet {

	private Vector3 playerPosition0;
	private Player thePlayer;
	private float distanceTravelled;
	private TextMesh textUp;
	private TextMesh textDown;
	private TextMesh textLeft;
	private TextMesh textRight;
	private InputManager inputManager;

    internal override void Init()
    {
        GameControl gameControl = Camera.main.GetComponent<GameControl> ();
		thePlayer = gameControl.thePlayer;
		playerPosition0 = thePlayer.transform.position;
		if (IsEditor ()) {
			inputManager = gameControl.inputManager;
			// Each child is expected to exist; a missing one throws here.
			textUp = transform.FindChild ("TextUp").GetComponent<TextMesh> ();
			textDown = transform.FindChild ("TextDown").GetComponent<TextMesh> ();
			textLeft = transform.FindChild ("TextLeft").GetComponent<TextMesh> ();
			textRight = transform.FindChild ("TextRight").GetComponent<TextMesh> ();
			SetKeyText();
		}
	}

	private void SetKeyText(){
		string key = inputManager.inputKey [0].ToString ();
		// Names containing "Alpha" lose their first five characters, so "Alpha1" shows as "1";
		// other names are shown unchanged.
		if (key.Contains ("Alpha")) {
			key = key.Remove (0, 5);
		}
		textUp.text = key;

		key = inputManager.inputKey [1].ToString ();
		if (key.Contains ("Alpha")) {
			key = key.Remove (0, 5);
		}
		textDown.text = key;

		key = inputManager.inputKey [2].ToString ();
		if (key.Contains ("Alpha")) {
			key = key.Remove (0, 5);
		}
		textLeft.text = key;

		key = inputManager.inputKey [3].ToString ();
		if (key.Contains ("Alpha")) {
			key = key.Remove (0, 5);
		}
		textRight.text = key;

	}
	protected override void CheckTurnOffConditions ()
	{
		Vector3 pPos = thePlayer.transform.position;
        float sqMag = (pPos - playerPosition0).sqrMagnitude;
		// Squaring makes large steps count more. A single jump of 0.34 units adds 0.1156 and
		// closes the sheet, while steps of 0.01 add 0.0001 each and need over 1100 frames.
		distanceTravelled += sqMag;
		if (distanceTravelled > .11f) {
			TurnOff ();
		}
		// Stored after the check, so the next frame measures only its own step.
		playerPosition0 = thePlayer.transform.position;
	}
}
