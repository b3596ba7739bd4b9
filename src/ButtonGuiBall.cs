/*
 * Ball-return button. Each click registers the touch with Player. With no returns left in
 * BallReturnControl it plays a click and flashes; otherwise it calls BallReturnControl.Activate.
 */
using UnityEngine;

public class ButtonGuiBall : ButtonBase {
	
	BallReturnControl ballReturnControl;
	Player thePlayer;
	
	internal override void CustomInit () {
		
		ballReturnControl = Camera.main.GetComponent<BallReturnControl>();
		thePlayer = Camera.main.GetComponent<GameControl>().thePlayer;
	}

	
	void Update () {
		
	}
	
	
	internal override void ClickedButton (int touchID) {
		
		thePlayer.RegisterButtonPressed(touchID,transform.position);
		
		if(ballReturnControl.numBallReturns <= 0){
			
			audioControl.PlaySound(AudioAsset.buttonClick);
			
			FlashMe();
			return;
		}
		
		
		ballReturnControl.Activate();
	}
	
	
	
	internal override void RollOff () {
		rolledOver = false;
	}
	internal override void RollOver (int ButtonID) {
		rolledOver = true;
	}
}
