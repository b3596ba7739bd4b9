/*
 * Handles the ball pickup. When a layer 19 collider enters the trigger, input is turned off.
 * Update then turns the player to face the ball over half a second (lerp speed 2), plays the
 * pickup animation, and after a further 0.2 s hides the ball, gives it to the player and
 * completes. Init must run first to set the speed and the delay.
 */
using UnityEngine;


//----------------------------------------------------------------------------
// ObjectiveGetBall
//
// This script controls the picking up of the ball.
//---------------------------------------------------------------------------- 
public class ObjectiveGetBall : Objective
{
	private bool isPickedUp;
	private bool lerpToThis;
	private float lerpToThisTimer;
	private float lerpToThisSpeed;
	private Quaternion lerpStart;
	private Quaternion lerpEnd;
	
	private float pickupTimer;
	private bool pickup;
	
	internal override void Init()
	{
		lerpToThis = false;
		lerpToThisTimer = 0.0f;
		lerpToThisSpeed = 2.0f;
		pickupTimer = 0.20f;
	}
	private void Update()
	{
		if(!isActive) return;
		if(isPickedUp) {
			if(lerpToThis) {
				lerpToThisTimer += Time.deltaTime * lerpToThisSpeed;
				// The clamp keeps the final rotation exactly at lerpEnd and starts the pickup
				// countdown.
				if(lerpToThisTimer >= 1.0f) {
					lerpToThisTimer = 1.0f;
					lerpToThis = false;
					thePlayer.PlayAnimation(AnimationState.ThrowPickup, 0.5f);
					pickup = true;
				}
				thePlayer.transform.rotation = Quaternion.Lerp(lerpStart, lerpEnd, lerpToThisTimer);
			}
			if(pickup) {
				pickupTimer -= Time.deltaTime;
				if(pickupTimer <= 0.0f) {
					Renderer[] renderers = GetComponentsInChildren< Renderer>();
					foreach(Renderer r in renderers) {
						r.enabled = false;
					}
					thePlayer.GiveBall();
					gameControl.guiControl.canUseBall = true;
					gameControl.guiControl.SetHudState(true);
					CompletedMe();
				}
			}
		}
	}
	private void OnTriggerEnter(Collider collider)
	{
		if(!isActive) return;
		// Ignores repeat entries once the pickup has begun.
		if(isPickedUp) return;
		if(collider.gameObject.layer == 19) {
			isPickedUp = true;
			lerpToThis = true;
			lerpStart = thePlayer.transform.rotation;
			Vector3 forward = thePlayer.transform.position;
			forward.y = 0.0f; // black magic
			Vector3 look = transform.position;
			look.y = 0.0f; // black magic
			// With both heights zeroed, the player turns only about the vertical axis.
			lerpEnd = Quaternion.LookRotation(look - forward);
			thePlayer.SetInput(false);
			pickup = false;
		}
	}
}
