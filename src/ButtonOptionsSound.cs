/*
 * Toggles sound effects. The label is set from the manager's state at init and changes along with
 * the setting on each click.
 */
using UnityEngine;

public class ButtonOptionsSound : ButtonBase
{
    MusicManager musicManager;
    OptionsControl optionsControl;

    internal override void CustomInit ()
    {
        optionsControl = Camera.main.GetComponent <OptionsControl> ();	
        musicManager = optionsControl.musicManager;
        if (musicManager.soundFXOn)
            myText.text = "SOUNDFX: ON";
        else
            myText.text = "SOUNDFX: OFF";
    }

    internal override void ClickedButton ()
    {
        if (musicManager.soundFXOn) {
            myText.text = "SOUNDFX: OFF";
            musicManager.SetSoundFX (false);
        } else {
            myText.text = "SOUNDFX: ON";
            musicManager.SetSoundFX (true);
        }
    }
}
