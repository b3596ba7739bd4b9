/*
 * Closes the reset confirmation through OptionsControl without resetting anything.
 */
using UnityEngine;

public class ButtonOptionsNo : ButtonBase
{
    OptionsControl optionsControl;
    
    internal override void CustomInit ()
    {
        optionsControl = Camera.main.GetComponent <OptionsControl> ();
    }

    internal override void ClickedButton ()
    {
        optionsControl.HideConfirm ();
    }

}
