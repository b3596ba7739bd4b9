/*
 * Asks OptionsControl to show the reset confirmation instead of resetting straight away.
 */
using UnityEngine;

public class ButtonOptionsReset : ButtonBase
{
    OptionsControl optionsControl;
    
    internal override void CustomInit ()
    {
        optionsControl = Camera.main.GetComponent <OptionsControl> ();
    }

    internal override void ClickedButton ()
    {
        optionsControl.ConfirmReset ();
    }

}
