/*
 * Sets the ShowAdditionalCredits preference to 1 and then loads the Start scene.
 */
using UnityEngine;

public class ButtonOptionsDone : ButtonBase
{

    internal override void ClickedButton ()
    {
        PlayerPrefs.SetInt ("ShowAdditionalCredits", 1);
        fadePlane.LoadLevel ("Start");
    }
}
