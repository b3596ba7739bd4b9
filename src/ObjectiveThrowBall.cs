/*
 * Waits for one ball condition and then completes. With chargeBallMission set, which takes
 * precedence, it waits for an explosive ball. Otherwise, with getBallMission set, it waits for the
 * player to pick up the ball; with neither set, it waits until the player no longer holds it.
 */
using UnityEngine;

public class ObjectiveThrowBall : Objective {
	public bool getBallMission;
    public bool chargeBallMission;
    public bool disablePlayerMovement;
    
	void OnDrawGizmos(){
        Gizmos.DrawIcon(transform.position,"TutorialShowBallReady.png");
    }
    
    internal override void Init(){
        // Movement can stay off until Update sees the condition and turns it back on; the touch
        // zone, touch pad and path are left deactivated.
        if (disablePlayerMovement) thePlayer.disableMovement = true;
        thePlayer.touchZone.Deactivate();
        thePlayer.myTouchPad.Deactivate();
        thePlayer.playerPath.Deactivate();

    }
	
	void Update () {
        if (!isActive) return;

        if (chargeBallMission) {
            if (thePlayer.playerBall.isExplosive) {
                thePlayer.disableMovement = false;
                CompletedMe();
            }
        }else{
            if (getBallMission){
                if (thePlayer.GetHasBall()){
                    thePlayer.disableMovement = false;
                    CompletedMe();
                }
            }else{
                if (!thePlayer.GetHasBall()){
                    thePlayer.disableMovement = false;
                    CompletedMe();
                }
            }
        }
	}
    
}
