/*
 * Activates the linked token group, if one is set, and completes immediately, so the mission moves
 * on without waiting for any token to be collected.
 */
using UnityEngine;


//----------------------------------------------------------------------------
// ObjectiveSpawnTokens
//
// This script controls the spawning of tokens
//---------------------------------------------------------------------------- 
public class ObjectiveSpawnTokens : Objective
{
	public TokenGroup myTokenGroup;
	
	private void OnDrawGizmos()
	{
		Gizmos.DrawIcon(transform.position, "SpawnTokens.png");
	}
	internal override void Init()
	{
		if(myTokenGroup != null) {
			myTokenGroup.Activate();
		}
		CompletedMe();
	}
}
