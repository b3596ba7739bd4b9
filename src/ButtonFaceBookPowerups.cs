/*
 * Facebook panel for the powerups screen. It keeps its placed position and draws its contents 40
 * units down. Instead of the posting row it offers a wall post, which becomes an inert POSTED!
 * button once hasPostedToWall is set. CONTINUE closes the panel and hands control to the
 * PowerupsControl on the main camera, without calling TurnOptionsOff.
 */
using UnityEngine;

using P31RestKit.MiniJSON;


public class ButtonFaceBookPowerups : ButtonFaceBook {
			
	internal PrizesControl prizesControl;
	internal int whichPrize;
	PrizesPreview prizePreviews;
	
	protected override void SetUpButtonOffset(){
		
	
		
	}
	
	void OnGUI () {
		
		if(!drawFacebook)
				return;
				
		GUI.skin = facebookSkin;
		
		GUI.matrix = tMatrix;
		
		int yOffset = 40;
		
		float windowWidth = 580;
		float windowHeight = 660;
		
		GUI.Box(new Rect(800- windowWidth /2,20 + yOffset,windowWidth,windowHeight), string.Empty);
		
		float ypos = 290f;
		float yinc = 190f;
		GUI.DrawTexture( new Rect(800 - facebookLogo.width/2,80 + yOffset,facebookLogo.width,facebookLogo.height), facebookLogo );
		int signInPos = 230 + yOffset;
		GUI.Label(new Rect(383,signInPos - 40 ,816,192),"Sign into Facebook!");
		if(socialControl.isLoggedIn){
			if(GUI.Button(new Rect(600,signInPos,400,96),"SIGNED IN!",greenButton)){
				buttonClick.Play ();
				PlayerPrefs.SetInt("UserLoggedIn", 0);
				socialControl.TestLoggedIn();
				print("Attempting Logout");
			}	
		}
		else{
			
			if(GUI.Button (new Rect(600,signInPos,400,96), "SIGN IN")){
				buttonClick.Play ();
				PlayerPrefs.SetInt("UserLoggedIn", 1);
				socialControl.LogIn();
			}	
		}
		int wallPostY = 405 + yOffset;
		
		GUI.Label(new Rect(383,wallPostY - 75,816,192)," Post Man in a Maze to \nyour wall for 30 coins!");
		if(socialControl.isLoggedIn){
				if(socialControl.hasPostedToWall){
					if(GUI.Button(new Rect(600,wallPostY,400,96),"POSTED!",greenButton)){
					
					}
				}
				else{
					// Plays the purchase sound right after asking SocialControl to post.
					if(GUI.Button (new Rect(600,wallPostY,400,96), "POST TO WALL!")){
						socialControl.PostToWall();
						buttonPurchased.Play ();
					}
				}
		}
		else{
			if(GUI.Button (new Rect(600,wallPostY,400,96), "SIGN IN FIRST",greyButton)){
				
			}
		}
		
		ypos += yinc;
		
		if(GUI.Button(new Rect(600,530 + yOffset, 400, 96), "CONTINUE")){
			buttonClick.Play ();
			// Only drawFacebook is cleared here, so no hidden buttons are restored; the powerups
			// menus are turned back on and UpdateCoins is called.
			drawFacebook = false;
			PowerupsControl powerupsControl = Camera.main.GetComponent<PowerupsControl>();
			powerupsControl.drawMenus = true;
			powerupsControl.UpdateCoins();
		}	
		
	}
	

}
