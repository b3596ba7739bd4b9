/*
 * Shows a speech bubble explaining how to throw the ball and completes once the player dismisses
 * it. In the editor, the text names the two keys bound in slot 9 of the input manager. On devices,
 * it describes the touch control in the player's rightClickControl.
 */
using UnityEngine;

public class ObjectiveSpeechThrowBall : Objective
{
	
	void OnDrawGizmos(){
        Gizmos.DrawIcon(transform.position,"SpeechMission.png");

    }
    
    internal override void Init(){
        base.Init();

        string theSpeech = string.Empty;
        if (IsEditor()){
            string mouseKeyString = gameControl.inputManager.inputKey[9].ToString();
            if (mouseKeyString=="Mouse1"){ mouseKeyString = "right mouse"; }
            // A key name such as Alpha3 loses its first five characters, which gives 3.
            if (mouseKeyString.Contains("Alpha")){ mouseKeyString = mouseKeyString.Remove(0,5); }

            string mouseKeyString2 = gameControl.inputManager.inputKey2[9].ToString();
            if (mouseKeyString2=="Mouse1"){ mouseKeyString2 = "right mouse"; }
            if (mouseKeyString2.Contains("Alpha")){ mouseKeyString2 = mouseKeyString2.Remove(0,5); }

            theSpeech = "To throw the ball, I hold down \nthe mouse button and aim...\nThen when I\'m ready to throw\nI press " + mouseKeyString + " or\n" + mouseKeyString2;
        }else{
            // If no style matches, the bubble gets an empty string.
            if (thePlayer.rightClickControl == RightClickStyle.Button) theSpeech = "Touch the screen in the \nbottom right corner and aim \nby moving a second finger \nanywhere else on the screen.";
            if (thePlayer.rightClickControl == RightClickStyle.DoubleTap) theSpeech = "Double tap the screen \nand aim by moving \n your finger.";
            if (thePlayer.rightClickControl == RightClickStyle.TwinStick) theSpeech = "Touch the right side \nof the screen and\naim by moving your\nfinger.";
        }

        missionManager.speechBubble.SetSpeech(theSpeech);
        missionManager.speechBubble.TurnOnTapped();
    }
	
	void Update () {
		if (!isActive) return;

        // Completion waits for the bubble to close, and the player's rightMouseUpFlag is set
        // first.
        if (!missionManager.speechBubble.isActive){
            gameControl.thePlayer.rightMouseUpFlag = true;
            CompletedMe();
        }

	}
}
