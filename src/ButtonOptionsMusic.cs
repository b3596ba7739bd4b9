/*
 * Toggles music. The label is set from the manager's state at init and changes along with the
 * setting on each click.
 */
using UnityEngine;

public class ButtonOptionsMusic : ButtonBase
{
    MusicManager musicManager;
    OptionsControl optionsControl;

    internal override void CustomInit ()
    {
        optionsControl = Camera.main.GetComponent <OptionsControl> ();	
        musicManager = optionsControl.musicManager;
        if (musicManager.musicOn)
            myText.text = "MUSIC: ON";
        else
            myText.text = "MUSIC: OFF";
    }

    internal override void ClickedButton ()
    {
        if (musicManager.musicOn) {
            myText.text = "MUSIC: OFF";
            musicManager.SetMusic (false);
        } else {
            myText.text = "MUSIC: ON";
            musicManager.SetMusic (true);
        }
    }

}
