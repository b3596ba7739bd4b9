/*
 * Freeze toggle for the player's ball. Each click registers the touch with Player. The click is
 * then refused with a flash, or it flips the ball's freeze state and sets the button material,
 * glow animation and sound to match. Empty freeze charges and an explosive ball also play a click
 * sound when refused.
 */
using UnityEngine;

public class ButtonFreeze : ButtonBase {
	
	PlayerBall playerBall;
	Renderer glow;
	Player thePlayer;
	
	internal override void CustomInit () {
	
		thePlayer = Camera.main.GetComponent<GameControl>().thePlayer;
		playerBall = thePlayer.playerBall;
		glow = transform.FindChild("PlayerBallIconGlow").renderer;
		glow.enabled = false;
		
		
		audioControl = Camera.main.GetComponent<GameControl>().GetAudioControl();
	}
	
	void Update () {
	}
	
	
	internal override void ClickedButton (int touchID) {
		
		// Called before any check, so refused presses still reach Player.
		thePlayer.RegisterButtonPressed(touchID,transform.position);
		
		// While the ball is on, the click only flashes: no sound, and rightMouseUpFlag is not set.
		if(playerBall.isOn){
			FlashMe();
			return;
		}
		
		
		// Returns silently without flashing.
		if(thePlayer.canUseBall == false)
				return;
		
		if(playerBall.numFreeze <= 0){
			
			audioControl.PlaySound(AudioAsset.buttonClick);
			thePlayer.rightMouseUpFlag = true;
			FlashMe();
			return;
		}
		
		if(playerBall.isExplosive){
			
			audioControl.PlaySound(AudioAsset.buttonClick);
			thePlayer.rightMouseUpFlag = true;
			FlashMe();
			return;
		}
		
		
		// Set for every accepted toggle, as in the refused cases above.
		thePlayer.rightMouseUpFlag = true;
		
		if(playerBall.isFreeze == false){
			
				playerBall.SetFreeze(true);
				renderer.sharedMaterial = mouseDownMaterial;
			
				
			glow.enabled = true;
			glow.animation.Play();
			audioControl.PlaySound(AudioAsset.buttonFrost,1,1, 0);
		}
		else{
			playerBall.SetFreeze(false);
			renderer.sharedMaterial = startMaterial;
			
			glow.enabled = false;
			glow.animation.Stop();
			audioControl.PlaySound(AudioAsset.buttonBeep,0.25f,0.75f, 0);
		}
		
		thePlayer.UpdateBallAnimObject();
	}
	
	
	/// <summary>
	/// Resets material and glow only while the button is active.
	/// </summary>
	internal void SetStandardMaterial(){
		
		if(isActive == false)
			return;
		
		renderer.sharedMaterial = startMaterial;
	
			
		glow.enabled = false;
		glow.animation.Stop();
	}
	
	
	internal override void RollOff () {
		rolledOver = false;
	}
	internal override void RollOver (int buttonID) {
		rolledOver = true;
	}
	
	public override void Activate (){
		
		isActive = true;
		
		MeshRenderer[] mRenders = GetComponentsInChildren<MeshRenderer>();
		foreach(MeshRenderer mRend in mRenders){
			mRend.enabled = true;
		}
	
		// Activate can run before CustomInit, so glow is looked up here when needed; it is always
		// hidden on activation.
		if(glow== null){
				glow = transform.FindChild("PlayerBallIconGlow").renderer;
		}
		glow.enabled = false;
		
	}
}
