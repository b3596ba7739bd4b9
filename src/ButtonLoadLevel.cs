/*
 * Loads the scene named in levelName through the fade plane.
 */
using UnityEngine;
using P31RestKit;
using P31RestKit.V2.MiniJSON;

public class ButtonLoadLevel : ButtonBase {
	
	
	public string levelName;
	
		
	internal override void ClickedButton(){
		fadePlane.LoadLevel(levelName);	
	}
}
