using UnityEngine;

/// <summary>
/// Closes on a fresh press of the left mouse or, with useRightMouse, the right mouse. It is shown
/// and animated only under the TwinStick right-click style and otherwise stays hidden, switching
/// visibility when the style changes outside the editor.
/// </summary>
public class InfoSheetTouchZone : InfoSheet {

    protected bool mouseDownFlag;
    protected Player thePlayer;
	public bool useRightMouse;
	private RightClickStyle rightClickControl0;
	private bool isEditor; 
	private GameControl gameControl;


	internal override void Init ()
	{
		gameControl= Camera.main.GetComponent<GameControl> ();
		thePlayer = gameControl.thePlayer;
		rightClickControl0 = thePlayer.rightClickControl;
		// mouseDownFlag records whether the chosen button was already held at Init, so that
		// earlier press does not count.
		if (!useRightMouse) {
			mouseDownFlag = thePlayer.mouseDown;
		
		} else {
			mouseDownFlag = thePlayer.rightMouseDown;
		}
		isEditor = IsEditor ();
	}

	protected override void CheckTurnOffConditions ()
	{
		// Paused frames skip the check and leave mouseDownFlag as it was.
		if (gameControl.isPaused) {
			return;
		}

		if (useRightMouse) {

			// The flag clears once the button is seen up. For example, if the button is held at
			// Init, released on frame 3 and pressed again on frame 5, the sheet closes on frame 5.
			if (!thePlayer.rightMouseDown) {
				mouseDownFlag  = false;
			}
			// The press must also not come on a frame where rightMouseUpFlag is set.
			if (!mouseDownFlag && thePlayer.rightMouseDown && !thePlayer.rightMouseUpFlag) {
				TurnOff ();
			}


		} else {

			if (!thePlayer.mouseDown) {
				mouseDownFlag  = false;
			}
			// Same rule for the left button, using mouseUpFlag.
			if (!mouseDownFlag && thePlayer.mouseDown && !thePlayer.mouseUpFlag) {
				TurnOff ();
			}
		}
	}


    internal override void TurnOn()
    {
        // Under other styles, the sheet is marked on at full size but not drawn, so a later switch
        // to TwinStick shows it ready.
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

    protected override void TurnOff()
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
            // isOn stays true while the shrink set up here is pending, starting from endSize with
            // sizeTimer reset.
            isOn = true;
            turnOn = false;
            turnOff = true;
            SetRenderState(true);

            transform.localScale = endSize;
            sizeTimer = 0;
        }
    }


    protected override void UpdateCustom()
    {
        if (isEditor)
        {
            return;
        }

        // Only a change of style changes visibility, so the first frame relies on TurnOn having
        // set the render state.
        if (rightClickControl0 != thePlayer.rightClickControl)
        {
            if (thePlayer.rightClickControl == RightClickStyle.TwinStick)
            {
                SetRenderState(true);
            }
            else
            {
                SetRenderState(false);
            }

        }
        rightClickControl0 = thePlayer.rightClickControl;
    }
  
}
