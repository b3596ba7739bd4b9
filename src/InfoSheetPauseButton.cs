using UnityEngine;

/// <summary>
/// Pauses the game when clicked, plays a click sound and registers the press with the player at the
/// button's position.
/// </summary>
public class InfoSheetPauseButton : ButtonBase {

    GameControl gameControl;
    Player thePlayer;

    internal override void CustomInit()
    {
        gameControl = Camera.main.GetComponent<GameControl>();
        thePlayer = gameControl.thePlayer;
        
    }

    internal override void ClickedButton(int touchID)
    {
        // Clicks are ignored while the right mouse is held down.
        if (!thePlayer.rightMouseDown)
        {
            gameControl.Pause(true);
            audioControl.PlaySound(AudioAsset.buttonClick);
            thePlayer.RegisterButtonPressed(touchID, transform.position);
        }
    }
}
