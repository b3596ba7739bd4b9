/*
 * Facebook panel for the prizes screen, used to share the prize picked by whichPrize on the
 * player's wall. A click opens the panel and slides the button away. OnGUI adds the
 * progress-posting row only while the player is not both logged in and posting, and moves the rows
 * below it down to make room. A share posts the phrase from GetPrizeString through SocialControl,
 * closes the panel and hides the button. CONTINUE notifies prizesControl and closes the panel.
 */
using UnityEngine;
using System.Linq;

using P31RestKit.MiniJSON;

public class ButtonFaceBookPrizes : ButtonFaceBook {
	/// <summary>
	/// OnGUI calls this on CONTINUE without a null check, so it must be assigned before the panel
	/// is used.
	/// </summary>
	internal PrizesControl prizesControl;
	/// <summary>
	/// Index into GetPrizeString's table, 0 to 59.
	/// </summary>
	internal int whichPrize;
	PrizesPreview prizePreviews;
	bool displayAchievements;
	
	/// <summary>
	/// Here it only changes the share label from SHARE PRIZE! to POST AGAIN!.
	/// </summary>
	internal bool hasPostedThis;
		
	/// <summary>
	/// Empty so the button keeps its placed position.
	/// </summary>
	protected override void SetUpButtonOffset(){
		
	}
	
	
	internal override void ClickedButton () {		
		if(CheckMouseUpFlag()){
			return;
		}		
		TurnOptionsOn();
		// HideMe slides the button off only if it was shown with the slide.
		HideMe();
	}	
	
	
	/// <summary>
	/// Empty, so the inherited viability check in Update does nothing for this button.
	/// </summary>
	internal override void CheckIfShouldBeActive(){}
	
	
	
	void OnGUI () {
		
		if(!drawFacebook)
				return;
				
		// Same rule as the base CheckIfShouldBeActive, worked out again on every GUI pass to
		// decide whether the progress row is drawn.
		bool shouldBeActive = true;
		
		if(socialControl.isLoggedIn && socialControl.isPosting){
			shouldBeActive = false;
		}
		
		
				
		GUI.skin = facebookSkin;
		
		GUI.matrix = tMatrix;
		
		int yOffset = 10;
		
		float windowWidth = 580;
		float windowHeight = 570 + 100;
		
		// The box is 670 tall, or 840 with the extra row.
		if(shouldBeActive)
			windowHeight += 170;
		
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
		
		// With the progress row, later rows move down 175: the share row goes from y 415 to 590
		// and CONTINUE from 540 to 715.
		int postAdjust = 0;
		if(shouldBeActive)
			postAdjust = 175;
		
		string buttonString = "SHARE PRIZE!";
		if(hasPostedThis)
			buttonString= "POST AGAIN!";
		
		if(shouldBeActive){
			int postProgressY = 405 + yOffset ;
			
			GUI.Label(new Rect(383,postProgressY - 75 ,816,192),"Post game achievements and \nkeep a record of levels won!");
			
			
			if(socialControl.isLoggedIn){
				if(socialControl.isPosting){
					if(GUI.Button(new Rect(600,postProgressY,400,96),"POSTING!",greenButton)){
						buttonClick.Play ();
						PlayerPrefs.SetInt("PostToFacebook", 0);
						socialControl.TestLoggedIn();
					}	
				}
				else{
					if(GUI.Button (new Rect(600,postProgressY,400,96), "POST PROGRESS!")){
						buttonClick.Play ();
						PlayerPrefs.SetInt("PostToFacebook", 1);
						socialControl.SetUpPosting();
					}	
				}
			}
			else{
				if(GUI.Button (new Rect(600,postProgressY,400,96), "SIGN IN FIRST",greyButton)){
					
				}	
			}
			
		}
		
		
		
		
		int wallPostY = 405 + yOffset + postAdjust;

		GUI.Label(new Rect(383,wallPostY - 75 ,816,192)," Share this prize \nwith your friends!");
		if(socialControl.isLoggedIn){
			
			if(GUI.Button (new Rect(600,wallPostY,400,96), buttonString)){
				
				// Without post permission the click only asks for it and returns, so this GUI pass
				// ends before CONTINUE is drawn; a later click tries again.
				if(!socialControl.hasPostPermissions){
					socialControl.RequestPostPermission();
					return;
				}
				
				// Only slot 0 of the pair is posted.
				string[] prizeNames = GetPrizeString(whichPrize);
				socialControl.PostPrizeToWall(prizeNames[0],whichPrize);
				buttonPurchased.Play ();
				// Closes the panel and restores the hidden buttons before HideMe starts the slide
				// off.
				TurnOptionsOff();
				HideMe();
			}	
			
		}
		else{
			if(GUI.Button (new Rect(600,wallPostY,400,96), "SIGN IN FIRST",greyButton)){
				
			}
		}
		
		ypos += yinc;
		
		if(GUI.Button(new Rect(600,530 + yOffset + postAdjust, 400, 96), "CONTINUE")){
			buttonClick.Play ();
			// Asks prizesControl to recheck its Facebook button and sets its mouseUpFlag before
			// closing.
			prizesControl.CheckFacebookButton();
			prizesControl.mouseUpFlag = true;
			TurnOptionsOff();
		}	
		
	}
	

	/// <summary>
	/// Maps a prize index to the phrase used in the wall post, stored in slot 0. Slot 1 is always
	/// empty, and any index outside 0 to 59 leaves both slots empty. Every test is a separate if,
	/// so all sixty run on each call.
	/// </summary>
	string[] GetPrizeString(int whichPrize){
		string[] prizeName = new string[2] {string.Empty, string.Empty};
		
		if(whichPrize == 0){
			prizeName[0] = "these steak knives";
		}
		if(whichPrize == 1){
			prizeName[0] = "the Man in a Maze mug";
		}
		if(whichPrize == 2){
			prizeName[0] = "The Life of Puffins boxset";
		}
		if(whichPrize == 3){
			prizeName[0] = "the Man in a Maze boardgame";
		}
		if(whichPrize == 4){
			prizeName[0] = "this cuckoo clock";
		}
		if(whichPrize == 5){
			prizeName[0] = "a Blu-ray player";
		}
		if(whichPrize == 6){
			prizeName[0] = "this pogo stick";
		}
		if(whichPrize == 7){
			prizeName[0] = "an authentic Persian rug";
		}
		if(whichPrize == 8){
			prizeName[0] = "a digital picture frame";
		}
		if(whichPrize == 9){
			prizeName[0] = "a muffin hamper from Muffin World";
		}
		if(whichPrize == 10){
			prizeName[0] = "an ebook reader";
		}
		if(whichPrize == 11){
			prizeName[0] = "this tasteful vase";
		}
		if(whichPrize == 12){
			prizeName[0] = "this totally rad scooter";
		}
		if(whichPrize == 13){
			prizeName[0] = "these delicious chocolates";
		}
		if(whichPrize == 14){
			prizeName[0] = "this snorkel set";
		}
		if(whichPrize == 15){
			prizeName[0] = "this portable game system";
		}
		if(whichPrize == 16){
			prizeName[0] = "a popcorn maker";
		}
		if(whichPrize == 17){
			prizeName[0] = "this portable music player";
		}
		if(whichPrize == 18){
			prizeName[0] = "this leather wallet";
		}
		if(whichPrize == 19){
			prizeName[0] = "a new office chair";
		}
		if(whichPrize == 20){
			prizeName[0] = "this powerful telescope";
		}
		if(whichPrize == 21){
			prizeName[0] = "an indoor plant";
		}
		if(whichPrize == 22){
			prizeName[0] = "this trampoline";
		}
		if(whichPrize == 23){
			prizeName[0] = "this stereo system";
		}
		if(whichPrize == 24){
			prizeName[0] = "a new computer";
		}
		if(whichPrize == 25){
			prizeName[0] = "a fountain pen";
		}
		if(whichPrize == 26){
			prizeName[0] = "a Laoeuf handbag";
		}
		if(whichPrize == 27){
			prizeName[0] = "this slot-car racing set";
		}
		if(whichPrize == 28){
			prizeName[0] = "these tennis racquets";
		}
		if(whichPrize == 29){
			prizeName[0] = "these designer sunglasses";
		}
		if(whichPrize == 30){
			prizeName[0] = "this wheel of cheese";
		}
		if(whichPrize == 31){
			prizeName[0] = "this new cookware";
		}
		if(whichPrize == 32){
			prizeName[0] = "a new bedset";
		}
		if(whichPrize == 33){
			prizeName[0] = "this two man tent";
		}
		if(whichPrize == 34){
			prizeName[0] = "these adorable children's toys";
		}
		if(whichPrize == 35){
			prizeName[0] = "this powerful digital camera";
		}
		if(whichPrize == 36){
			prizeName[0] = "a new toaster";
		}
		if(whichPrize == 37){
			prizeName[0] = "this new bike";
		}
		if(whichPrize == 38){
			prizeName[0] = "a filing cabinet";
		}
		if(whichPrize == 39){
			prizeName[0] = "this food processor";
		}
		if(whichPrize == 40){
			prizeName[0] = "these golf clubs";
		}
		if(whichPrize == 41){
			prizeName[0] = "this massage chair";
		}
		if(whichPrize == 42){
			prizeName[0] = "this outdoor dining table";
		}
		if(whichPrize == 43){
			prizeName[0] = "these Bovinlay skincare products";
		}
		if(whichPrize == 44){
			prizeName[0] = "these concert tickets";
		}
		if(whichPrize == 45){
			prizeName[0] = "this new dishwasher";
		}
		if(whichPrize == 46){
			prizeName[0] = "a huge fridge";
		}
		if(whichPrize == 47){
			prizeName[0] = "a new TV";
		}
		if(whichPrize == 48){
			prizeName[0] = "an above ground pool";
		}
		if(whichPrize == 49){
			prizeName[0] = "this washer dryer";
		}
		if(whichPrize == 50){
			prizeName[0] = "a ride-on lawnmower";
		}
		if(whichPrize == 51){
			prizeName[0] = "this caravan";
		}
		if(whichPrize == 52){
			prizeName[0] = "a pool table";
		}
		if(whichPrize == 53){
			prizeName[0] = "a jetski";
		}
		if(whichPrize == 54){
			prizeName[0] = "this dining table";
		}
		if(whichPrize == 55){
			prizeName[0] = "a sofa set";
		}
		if(whichPrize == 56){
			prizeName[0] = "a tropical holiday";
		}
		if(whichPrize == 57){
			prizeName[0] = "this incredible boat";
		}
		if(whichPrize == 58){
			prizeName[0] = "a new car";
		}
		if(whichPrize == 59){
			prizeName[0] = "the cash jackpot";
		}
		
		
		
		
		return prizeName;
	}	
}
