/*
 * Facebook button whose click logs out through SocialControl instead of opening the panel.
 */
using UnityEngine;
using P31RestKit.MiniJSON;

public class ButtonFaceBookLogOut : ButtonFaceBook {
	
	
	internal override void ClickedButton () {		
		socialControl.LogOut();
	}
	

	
}
