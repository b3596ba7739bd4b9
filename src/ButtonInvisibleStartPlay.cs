/*
 * An invisible button that starts the intro through the main camera's StartControl.
 */
using UnityEngine;
using P31RestKit;
using P31RestKit.V2.MiniJSON;

public class ButtonInvisibleStartPlay : ButtonInvisible {
	
	
	internal override void ClickedButton(){
		
		Camera.main.GetComponent<StartControl>().BeginIntro();	
		
	}
}
