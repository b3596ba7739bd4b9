using UnityEngine;



//----------------------------------------------------------------------------
// ObjectiveSpeeechControls
//
// This script controls the dialog system for controls.  Basically the same
// as Objective Speech, but does a test for what controls are currently on,
// and reports what the control is.
//---------------------------------------------------------------------------- 
public class ObjectiveSpeechControls : Objective
{
	public string theSpeech;
	
	public bool useClickHint;
	public bool skipIfEditor;
	
	
	private void OnDrawGizmos()
	{
		Gizmos.DrawIcon(transform.position, "SpeechMission.png");
	}
	internal override void Init()
	{
		//Skip speech bubble if IsEditor flag and the objective flag is set.
		if (skipIfEditor && IsEditor()) {
			CompletedMe();
			return;
		}
		
		base.Init();
		
		if(useClickHint) {
			missionManager.speechBubble.useClickHint = true;
		}
		
		// The speech text is replaced only for these two control styles. Any other style keeps the
		// text set in the inspector.
		if(thePlayer.rightClickControl == RightClickStyle.DoubleTap) {
			theSpeech = "Also: you can cancel a throw\nby touching the screen with\na second finger.";
		}
		if(thePlayer.rightClickControl == RightClickStyle.TwinStick) {
			theSpeech = "Also: you can cancel a throw\nby double tapping the left\n of the screen.";
		}

		missionManager.speechBubble.SetSpeech(theSpeech);
		missionManager.speechBubble.TurnOnTapped();
		thePlayer.touchZone.SetState(false);
	}
	private void Update()
	{
		if(!isActive) return;
		if(!missionManager.speechBubble.isActive) {
			//fixes bug where if you are moving and you click the speech bubble, you will drag your character and cause player position problems. Do not try to modify what the player does in this frame because it will cause issues.
			gameControl.thePlayer.rightMouseUpFlag = true;
			CompletedMe();
		}
	}
}
