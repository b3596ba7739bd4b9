/*
 * Start-screen Facebook button: it keeps its placed position, and the renderer of the object named
 * ButtonsShadow is turned off while the panel is open and back on when it closes.
 */
using UnityEngine;
using System.Collections.Generic;

using P31RestKit.MiniJSON;

public class ButtonFacebookStart : ButtonFaceBook {
	
	protected override void SetUpButtonOffset(){
	}
	
	protected override void TurnOptionsOff(){
		
		drawFacebook = false;
		
		if(activeButton!= null){
			for(int i=0;i<activeButton.Count;i++){
				activeButton[i].mouseUpFlag = true;
				activeButton[i].Activate();
			}
		}
		
		GameObject.Find("ButtonsShadow").renderer.enabled = true;
		
		
	}	
	
	
	protected override void TurnOptionsOn(){
		
		drawFacebook = true;
		
		activeButton = new List<ButtonBase>();
		
		foreach(ButtonBase thisButton in buttonBase){
			
			// This button is not skipped here, so TurnOptionsOff reactivates it along with the
			// others.
			if(thisButton.isActive == true){
				activeButton.Add(thisButton);
				thisButton.Deactivate();
			}
		}
		GameObject.Find("ButtonsShadow").renderer.enabled = false;
	}		

}
