/*
 * Returns to the LevelSelect scene through the fade plane.
 */
using UnityEngine;
using P31RestKit;
using P31RestKit.V2.MiniJSON;

public class ButtonMenu : ButtonBase {

	
	internal override void ClickedButton() {	
		
		fadePlane.LoadLevel("LevelSelect");
		
	}
}
