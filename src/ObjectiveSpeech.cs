using UnityEngine;


//----------------------------------------------------------------------------
// ObjectiveSpeech
//
// This script controls the dialog system
//---------------------------------------------------------------------------- 
public class ObjectiveSpeech : Objective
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
		missionManager.speechBubble.SetSpeech(theSpeech);
		missionManager.speechBubble.TurnOnTapped();
		// The touch zone is turned off while the bubble shows, so taps close the bubble instead of
		// moving the player.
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
