/*
 * Quit button that exits the application, except on iPhone, where the click is ignored.
 */
using UnityEngine;

public class ButtonQuit : ButtonBase {

	internal override void ClickedButton() {
		
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			return;
		}
		Application.Quit();
	}
}
