/*
 * Pause button that calls the game's Pause with false, plays a click sound and reports the touch
 * to the player.
 */
using UnityEngine;

public class ButtonPause : ButtonBase
{
    GameControl gameControl;
    Player thePlayer;

    internal override void CustomInit ()
    {
        gameControl = Camera.main.GetComponent <GameControl> ();
        thePlayer = gameControl.thePlayer;
    }

    internal override void ClickedButton (int touchID)
    {
        gameControl.Pause (false);
        audioControl.PlaySound (AudioAsset.buttonClick);
        thePlayer.RegisterButtonPressed (touchID, transform.position);
    }
}
