/*
 * Walks the player to movePosition under script control and completes within about 0.03 units
 * (sqrMagnitude below 0.001). The direction is recomputed every frame.
 */
using UnityEngine;


//----------------------------------------------------------------------------
// ObjectiveMovePlayer
//
// This script moves the player around.
//---------------------------------------------------------------------------- 
public class ObjectiveMovePlayer : Objective
{
	public Transform movePosition;
	private Vector3 moveDirection;
	
	
	private void OnDrawGizmos()
	{
		Gizmos.color = Color.blue;
		Gizmos.DrawCube(movePosition.position, Vector3.one * 0.100f);
		Gizmos.DrawLine(movePosition.position, transform.position);
		Gizmos.DrawIcon(transform.position, "MovePlayer.png");
	}
	internal override void Init()
	{
		Vector3 pos = movePosition.position;
		// The target is moved to the player's ground height because the distance check includes y,
		// so a height gap alone could keep it from passing.
		pos.y = thePlayer.groundPosition; // magick
		moveDirection = pos - thePlayer.transform.position;
		moveDirection.Normalize();
		movePosition.position = pos;
	}
	private void Update()
	{
		if(!isActive) return;
		moveDirection = movePosition.position - thePlayer.transform.position;
		moveDirection.Normalize();
		thePlayer.Walk(moveDirection);
		if((thePlayer.transform.position - movePosition.position).sqrMagnitude < 0.001f) {
			CompletedMe();
		}
	}
}
