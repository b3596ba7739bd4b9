using UnityEngine;

/// <summary>
/// Button-only counterpart of the screen divider. It turns off when the ball is released.
/// </summary>
public class InfoSheetShootVolume : InfoSheet {

	private Player thePlayer;
	private GameControl gameControl;
	private bool isEditor;
	private RightClickStyle rightClickControl0;
	
	void Start () {
		isEditor = IsEditor ();
		gameControl = Camera.main.GetComponent<GameControl> ();
		thePlayer = gameControl.thePlayer;
	}

    internal override void Init()
    {
        rightClickControl0 = thePlayer.rightClickControl;
    }




	internal override void TurnOn ()
	{
		if (thePlayer.rightClickControl != RightClickStyle.Button) {
			isOn = true;
			transform.localScale = endSize;
			SetRenderState (false);
		} else {
			// The player's shoot volume is enabled only when the sheet is shown under Button.
			thePlayer.shootVolumeControl.EnableMe();

			isOn = true;
			turnOn = true;
			turnOff = false;
			
			SetRenderState (true);

			transform.localScale = startSize;
			sizeTimer = 0;


		}
	}



	protected override void TurnOff(){
		// Outside Button it is hidden at once, with no shrink.
		if (thePlayer.rightClickControl != RightClickStyle.Button) {
			isOn = false;
			transform.localScale = startSize;
			SetRenderState (false);
		} else {
			isOn = true;
			turnOn = false;
			turnOff = true;
			
			SetRenderState (true);
			
			transform.localScale = endSize;
			sizeTimer = 0;			
		}
	}


	protected override void UpdateCustom (){
		if (isEditor) {
			return;
		}
		// A style change during play toggles only visibility, not isOn or the scale.
		if (rightClickControl0 != thePlayer.rightClickControl) {
			if (thePlayer.rightClickControl == RightClickStyle.Button){
				SetRenderState (true);
			} else {
				SetRenderState (false);
			}
		}
		rightClickControl0 = thePlayer.rightClickControl;
	}
	protected override void CheckTurnOffConditions ()
	{
		if (!thePlayer.GetHasBall ()) {
			TurnOff ();
		}
	}
}
