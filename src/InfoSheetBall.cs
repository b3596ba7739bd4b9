/*
 * Teaches how to throw the ball and closes once the player no longer holds it. In the editor, Init
 * writes the two keys bound at input slot 9 into the first two texts. Elsewhere, the three texts
 * describe the player's current right-click style, and they are rewritten whenever UpdateCustom
 * sees that style change, but only while updateText is set. Start must run before Init, because
 * Init uses gameControl and the pause button that Start sets up.
 */
using UnityEngine;

public class InfoSheetBall : InfoSheet
{

	private Player thePlayer;
	private GameControl gameControl;
	private bool isEditor;
	private TextMesh infoText1;
	private TextMesh infoText2;
	private TextMesh infoText3;
	public bool updateText;
	private RightClickStyle rightClickControl0;
    private InfoSheetPauseButton myPauseControl;

	void Start () {

		// Cached for UpdateCustom, which runs every frame; Init calls IsEditor again on its own.
		isEditor = IsEditor ();

		gameControl = Camera.main.GetComponent<GameControl> ();
		thePlayer = gameControl.thePlayer;

		// Each child text is optional, and a missing child leaves its field null, so any later
		// write to that text would fail.
		Transform findText1 = transform.FindChild ("infoText1");
		if (findText1) {
			infoText1= findText1.GetComponent<TextMesh> ();
		}

		Transform findText2 = transform.FindChild ("infoText2");
		if (findText2) {
			infoText2 = findText2.GetComponent<TextMesh> ();
		}

		Transform findText3 = transform.FindChild ("infoText3");
		if (findText3) {
			infoText3 = findText3.GetComponent<TextMesh>();
		}


        // The pause button starts deactivated; only Init, outside the editor, activates it.
        myPauseControl = GetComponent<InfoSheetPauseButton>();

        if (myPauseControl)
        {
            myPauseControl.Init();
            myPauseControl.Deactivate();
        }

	}

    internal override void Init()
    {
        if (IsEditor()) {
			string key1 = gameControl.inputManager.inputKey [9].ToString ();
			// "Mouse1" is shown as a word, and names containing "Alpha" lose their first five
			// characters, so "Alpha3" becomes "3".
			if (key1 == "Mouse1") {
				key1 = "right mouse";
			}
			if (key1.Contains ("Alpha")) {
				key1 = key1.Remove (0, 5);
			}
			key1 = key1.ToUpper ();
		
			string key2 = gameControl.inputManager.inputKey2 [9].ToString ();
			if (key2 == "Mouse1") {
				key2 = "right mouse";
			}
			if (key2.Contains ("Alpha")) {
				key2 = key2.Remove (0, 5);
			}
			key2 = key2.ToUpper ();

			infoText1.text = "THEN "+key1;
			infoText2.text = "OR "+key2;
		} else {
			if (updateText){
				SetRightClickText();
			}
            if (myPauseControl)
            {
                myPauseControl.Activate();
            }
		}
	}

	protected override void UpdateCustom ()
	{
		if (!updateText){
			return;
		}
		if (!isEditor) {
			RightClickStyle currentStyle = thePlayer.rightClickControl;
			// The text is rebuilt only when the style differs from the one stored on the previous
			// frame.
			if (rightClickControl0 != currentStyle){
				SetRightClickText();
			}
			rightClickControl0 = currentStyle;
		}
	}


	protected override void CheckTurnOffConditions ()
	{
		// The pause button is hidden together with the sheet as soon as the ball is gone.
		if (!thePlayer.GetHasBall ()) {
			TurnOff ();
            if (myPauseControl)
            {
                myPauseControl.Deactivate();
            }
		}
	}

	private void SetRightClickText(){
		if (!updateText){
			return;
		}
		// Each matching style sets all three texts; a style that matches none of these leaves the
		// earlier text in place.
		if (thePlayer.rightClickControl == RightClickStyle.DoubleTap) {
			infoText1.text = "DOUBLE TAP \nTHE SCREEN";
			infoText2.text = "ADJUST AIM BY \nGESTURING ON \nTHE SCREEN.";
			infoText3.text = "LIFT FINGER \nTO THROW!";
			
		}
		if (thePlayer.rightClickControl == RightClickStyle.Button) {
			infoText1.text = "TOUCH ZONE IN \nBOTTOM RIGHT";
			infoText2.text = "ADJUST AIM BY \nMOVING SECOND \nFINGER OUTSIDE \nZONE.";
			infoText3.text = "LIFT FINGER FROM \nBOTTOM RIGHT \nTO THROW!";
		}
		if (thePlayer.rightClickControl == RightClickStyle.TwinStick) {
			infoText1.text = "TOUCH THE SCREEN \nON THE RIGHT \nWITH THUMB.";
			infoText2.text = "MOVE THUMB TO\nADJUST AIM.";
			infoText3.text = "LIFT THUMB TO\nTHROW!";
		}
	}
}
