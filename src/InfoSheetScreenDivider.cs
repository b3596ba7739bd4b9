using UnityEngine;

/// <summary>
/// Shown only under the TwinStick right-click style, where it grows and shrinks. Under any other
/// style, TurnOn and TurnOff set the scale at once and keep the sheet hidden. Outside the editor,
/// UpdateCustom shows or hides it when the style changes. Unless the game is paused, the sheet
/// closes once a gem-collect objective in the scene is active.
/// </summary>
public class InfoSheetScreenDivider : InfoSheet {

	private RightClickStyle rightClickControl0;
	private GameControl gameControl;
	private Player thePlayer;
	private bool isEditor;
	private ObjectiveCollectGems collectGemsOb;

	internal override void Init ()
	{
        gameControl = Camera.main.GetComponent<GameControl> ();
		thePlayer = gameControl.thePlayer;
		rightClickControl0 = thePlayer.rightClickControl;
		isEditor = IsEditor ();
		// This is null when the scene has no such objective, and then only a style change can hide
		// the sheet.
		collectGemsOb = (ObjectiveCollectGems)FindObjectOfType(typeof(ObjectiveCollectGems));
	}

	protected override void CheckTurnOffConditions ()
	{
		if (gameControl.isPaused) {
			return;
		}

		if (collectGemsOb){
			if (collectGemsOb.isActive){
				TurnOff ();
			}
		}

	}

	protected override void UpdateCustom (){
		if (isEditor) {
			return;
		}

        // The render state changes only on a style change; otherwise it stays as TurnOn or TurnOff
        // left it.
        if (rightClickControl0 != thePlayer.rightClickControl)
        {
			if (thePlayer.rightClickControl == RightClickStyle.TwinStick) {
				SetRenderState(true);
			}
			else{
				SetRenderState(false);
			}

		}
        rightClickControl0 = thePlayer.rightClickControl;
	}

    internal override void TurnOn()
    {

        {
            // Under other styles, the sheet is marked on at full size but not drawn, so a later
            // switch to TwinStick shows it already full size.
            if (thePlayer.rightClickControl != RightClickStyle.TwinStick)
            {
                isOn = true;
                transform.localScale = endSize;
               

                SetRenderState(false);
            }
            else
            {
                isOn = true;
                turnOn = true;
                turnOff = false;
               

                SetRenderState(true);

                transform.localScale = startSize;
                sizeTimer = 0;
            }
        }
    }

    protected override void TurnOff()
    {
        {
            if (thePlayer.rightClickControl != RightClickStyle.TwinStick)
            {

                // Under other styles, it closes at once at its start size, with no animation.
                isOn = false;
                transform.localScale = startSize;
                

                SetRenderState(false);
            }
            else
            {
                // isOn stays true while the shrink set up here is pending, starting from endSize
                // with the timer reset.
                isOn = true;
                turnOn = false;
                turnOff = true;
                

                SetRenderState(true);

                transform.localScale = endSize;
                sizeTimer = 0;
            }
        }
    }
}
