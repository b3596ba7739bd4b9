/*
 * Slides an object in from off-screen: Init records the object's current local position as where
 * the slide ends, computes a start position a fixed distance away along the main camera's right or
 * up axis, and moves the object there. FrontEndAnimationControl later interpolates between
 * startPosition and endPosition. On an iPhone outside the editor, the object is first rescaled and
 * shifted by the iPhone fields, so those changes are part of the recorded end position.
 */
using UnityEngine;

/// <summary>
/// Which side the object enters from: LEFT and RIGHT offset along the camera's right axis, UP and
/// DOWN along its up axis.
/// </summary>
public enum FrontEndAnimDirection {
    LEFT,
    RIGHT,
    UP,
	DOWN
}

public class FrontEndAnimatedObject : ObjectBase {
	
	public FrontEndAnimDirection myDirection;
	
	/// <summary>
	/// Length of the offset between the resting position and the start position.
	/// </summary>
	public float distanceOffscreen 	= 1.0f;
	public float iPhoneSize 		= 1.0f;
	
	public Vector3 iPhoneOffset 	= new Vector3(0, 0, 0);
	public Vector3 iPhoneLocalOffset= new Vector3(0, 0, 0);
	
	internal Vector3 endPosition;
	internal Vector3 startPosition;
	
	private bool isInitialized = false;
	
	private void OnDrawGizmosSelected() {
		Gizmos.color = Color.white;
		Gizmos.DrawWireCube(transform.position, Vector3.one * 0.01f);
		
		Gizmos.DrawLine(transform.parent.position + transform.localPosition, transform.parent.position + CreateStartPosition());
		
		Gizmos.DrawWireCube(CreateStartPosition(), Vector3.one * 0.05f);
	}


	/// <summary>
	/// Runs once per object; later calls return early so the recorded end position is not
	/// overwritten after the object has been moved to its start.
	/// </summary>
	internal void Init() {  
		if(isInitialized) return;
		
		if(!IsEditor()) {
			if(IsIphone()) {
				transform.localScale *= iPhoneSize;	
				transform.position += iPhoneOffset;
				transform.localPosition += iPhoneLocalOffset;
			}
		}

		// The current local position, after any iPhone adjustment, becomes the place the slide
		// ends.
		endPosition = transform.localPosition;
		startPosition = CreateStartPosition();
		
		transform.localPosition = startPosition;
		isInitialized = true;
		
		if(name == "TextNewPrizeContinue") print("Start: " + endPosition.y);
		
	}
	
	private Vector3 CreateGizmoStartPosition() {
		Vector3 startPosition = transform.position;
		if(myDirection == FrontEndAnimDirection.LEFT) {
			startPosition += Camera.main.transform.right * -1 * distanceOffscreen;	
		} 
		
		if(myDirection == FrontEndAnimDirection.RIGHT) {
			startPosition += Camera.main.transform.right * distanceOffscreen;	
		}
		
		if(myDirection == FrontEndAnimDirection.UP) {
			startPosition += Camera.main.transform.up * distanceOffscreen;	
		}
		
		if(myDirection == FrontEndAnimDirection.DOWN) {
			startPosition += Camera.main.transform.up * -1 *  distanceOffscreen;	
		}
		
		return startPosition;
	}
	
	/// <summary>
	/// Example: LEFT, distanceOffscreen 1, camera right (1,0,0), local position (2,0,0) gives start
	/// (1,0,0); only one branch matches because myDirection holds a single value.
	/// </summary>
	private Vector3 CreateStartPosition() {
		Vector3 startPosition = transform.localPosition;
		if(myDirection == FrontEndAnimDirection.LEFT) {
			startPosition += Camera.main.transform.right * -1 * distanceOffscreen;	
		} 
		
		if(myDirection == FrontEndAnimDirection.RIGHT) {
			startPosition += Camera.main.transform.right * distanceOffscreen;	
		}
		
		if(myDirection == FrontEndAnimDirection.UP) {
			startPosition += Camera.main.transform.up * distanceOffscreen;	
		}
		
		if(myDirection == FrontEndAnimDirection.DOWN) {
			startPosition += Camera.main.transform.up * -1* distanceOffscreen;	
		}
		
		return startPosition;
	}
}
