/*
 * Tells the player how movement works for their control style and closes once they have moved far
 * enough. Start caches the style and the fixed-pad setting, so Init, which writes the text and
 * records the start position, must come after Start. Outside the editor, UpdateCustom rewrites the
 * text when either cached setting changes.
 */
using UnityEngine;

public class InfoSheetMovement : InfoSheet {

	private Player thePlayer;
	private GameControl gameControl;
	private bool isEditor;
	private TextMesh infoText1;
	private ControlStyle controlStyle;
	private bool fixedPad;
	private float distanceTravelled;
	private Vector3 playerPosition0;

	void Start () {
		isEditor = IsEditor ();
		gameControl = Camera.main.GetComponent<GameControl> ();
		thePlayer = gameControl.thePlayer;
		controlStyle = thePlayer.controlStyle;
		fixedPad = thePlayer.fixedDPad;
		infoText1 = transform.FindChild ("info").GetComponent<TextMesh> ();
	}

    internal override void Init()
    {
        SetControlText();
        playerPosition0 = thePlayer.transform.position;
    }

	protected override void UpdateCustom (){
		if (!isEditor) {
			ControlStyle currentStyle = thePlayer.controlStyle;
			if (controlStyle!= currentStyle){
				SetControlText();
			}
			// A change to fixedDPad causes a rewrite, but the text itself depends only on
			// controlStyle.
			if (fixedPad!= thePlayer.fixedDPad){
				SetControlText();
			}
			fixedPad = thePlayer.fixedDPad;
			controlStyle = currentStyle;
		}
	}

	private void SetControlText(){
		// Only Gesture gets its own text; every other style shares the second one.
		if (thePlayer.controlStyle == ControlStyle.Gesture) {
			infoText1.text = "Touch the screen \nand move your thumb \nto control Chuck.\n\n(Keep your thumb \non the left side \nof the screen.)";
		} else {
			infoText1.text = "Touch the screen and\nChuck will walk there\nif he can.\n\n(Works best on larger \nscreens, like the iPad.)";
		}
	}


	protected override void CheckTurnOffConditions ()
	{
		Vector3 pPos = thePlayer.transform.position;
        float sqMag = (pPos - playerPosition0).sqrMagnitude;
        
		// The sheet closes once the summed squared steps pass 0.11, so one quick move closes it
		// sooner than the same distance walked slowly.
		distanceTravelled += sqMag;
		if (distanceTravelled > .11f) {
			TurnOff ();
		}
		playerPosition0 = thePlayer.transform.position;
	}
}
