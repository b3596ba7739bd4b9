/*
 * Completes once the player has moved distanceNeeded in total, summing the distance between each
 * frame's position and the last. Movement back and forth counts: 2 units out and 2 back count as
 * 4.
 */
using UnityEngine;


//----------------------------------------------------------------------------
// ObjectiveMoveTutorial
//
// This script measures how far the player has travelled.
//---------------------------------------------------------------------------- 
public class ObjectiveMoveTutorial : Objective
{
	public float distanceNeeded;
	private float distanceRemaining;
	private Vector3 distance;
	private Vector3 playerPosition0;

	private void OnDrawGizmos()
	{
		Gizmos.DrawIcon(transform.position, "MoveTutorial.png");
	}
	internal override void Init()
	{
		base.Init();
		distanceRemaining = distanceNeeded;
		playerPosition0 = thePlayer.transform.position;
	}
	private void Update()
	{
		if(!isActive) return;
		Vector3 playerPosition1 = thePlayer.transform.position;
		float distanceMoved = (playerPosition1 - playerPosition0).magnitude;
		distanceRemaining -= distanceMoved;
		if(distanceRemaining <= 0.0f) {
			CompletedMe();
		}
		playerPosition0 = thePlayer.transform.position;
	}
}
