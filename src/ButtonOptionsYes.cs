using UnityEngine;

public class ButtonOptionsYes : ButtonBase
{
    OptionsControl optionsControl;
    
    internal override void CustomInit ()
    {
        optionsControl = Camera.main.GetComponent <OptionsControl> ();
    }

    internal override void ClickedButton ()
    {
        // Resets the progress, keeping music and sound, then closes the confirmation.
        optionsControl.ResetSaveData ();
        optionsControl.HideConfirm ();
    }

}
