using UnityEngine;

/// <summary>
/// Confirm dialogs open with the negative choice focused.
/// </summary>
public class GUIMapConfirm : GUIMap {

    internal override void Activate (){
		//handle the press action
		requireButtonReset = true;
		pressAction = false;
		
		//call at start to ensure active button is set
		FindAndSetControllerActive ("No");
		// Whichever of No or Cancel exists is focused; if both exist, Cancel wins because it is
		// set last.
		FindAndSetControllerActive ("Cancel");
	}
}
