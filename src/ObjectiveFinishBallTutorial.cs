using UnityEngine;


//----------------------------------------------------------------------------
// ObjectiveFinishBallTutorial
//
// This script controls the completion of the ball tutorial
//---------------------------------------------------------------------------- 
public class ObjectiveFinishBallTutorial : Objective
{
	/// <summary>
	/// Records that the player has the ball, then finishes at once.
	/// </summary>
	internal override void Init()
	{
		PlayerPrefs.SetInt("HasBall", 1); 
		print("Set has Ball prefs");
		CompletedMe();
	}
}
