/*
 * In the editor, shows the key bound at input slot 8 in both texts. The sheet closes once the
 * player has entered a manhole and then left it. enteredManhole latches on the first frame spent
 * inside, so only a later frame outside closes the sheet.
 */
using UnityEngine;

public class InfoSheetManhole : InfoSheet {

	private Player thePlayer;
	private TextMesh infoText1;
	private TextMesh infoText2;
	private bool enteredManhole;

    internal override void Init()
    {
        GameControl gameControl = Camera.main.GetComponent<GameControl> ();
		thePlayer = gameControl.thePlayer;
		if (IsEditor ()) {
			infoText1 = transform.FindChild ("ManText1").GetComponent<TextMesh> ();
			infoText2 = transform.FindChild ("ManText2").GetComponent<TextMesh> ();
			string key1 = gameControl.inputManager.inputKey [8].ToString ();
			if (key1 == "Mouse1") {
				key1 = "right mouse";
			}
			if (key1.Contains ("Alpha")) {
				key1 = key1.Remove (0, 5);
			}
			key1 = key1.ToUpper ();

			infoText1.text = "PRESS "+key1;
			infoText2.text = "AND "+key1;
		}
	}

	protected override void CheckTurnOffConditions ()
	{
		if (thePlayer.isInManhole) {
			enteredManhole = true;
		}
		if (!thePlayer.isInManhole && enteredManhole) {
			TurnOff ();
		}
	}
}
