/*
 * An in-game button that drops a mine for the player when any are left. Otherwise it only flashes
 * and plays a click.
 */
using UnityEngine;
using P31RestKit;
using P31RestKit.V2.MiniJSON;
public class ButtonMines : ButtonBase {
	
	Player thePlayer;
	
	internal override void CustomInit ()
	{
		
		thePlayer = Camera.main.GetComponent<GameControl>().thePlayer;
		audioControl = Camera.main.GetComponent<GameControl>().GetAudioControl();
	}
	
	
	void Update () {
	
	}
	
	
	internal override void ClickedButton(int buttonID) {
		// The press is registered with the player before the mine count is checked, so
		// registration happens even with zero mines.
		thePlayer.rightMouseUpFlag = true;
		thePlayer.RegisterButtonPressed(buttonID, transform.position);
		
		if (thePlayer.numMines == 0){
			audioControl.PlaySound(AudioAsset.buttonClick);
			FlashMe();
		}
		else{
			
			FlashMe();
			thePlayer.DropMine();
			audioControl.PlaySound(AudioAsset.mineActivate, 1f,1f,0);
		}
	
	}
	
	internal override void RollOff (){	
		rolledOver = false;
	}
	internal override void RollOver (int buttonID){	
		
		rolledOver = true;
	}
	
}
