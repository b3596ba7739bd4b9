/*
 * Quit button: a click loads the LevelSelect scene through fadePlane.
 */
using UnityEngine;

public class ButtonGameQuit : ButtonBase {
	
	
	internal override void ClickedButton () {
		fadePlane.LoadLevel("LevelSelect");
	}
}
