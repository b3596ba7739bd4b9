/*
 * A reusable coin that Activate launches from its start position with a random upward and sideways
 * velocity. Its first collision while active makes Update shrink it over 0.3 seconds. It then
 * hides, turns kinematic and returns to the start, ready for the next Activate. Init must run
 * first to cache the body, collider and renderer.
 */
using UnityEngine;

public class BonusPrizesCoin : ObjectBase {
	
	Rigidbody myRigidBody;
	Collider myCollider;
	Renderer myRenderer;
	bool destroyMe;
	float destroyTime;
	float destroySpeed;
	
	Vector3 startPosition;
	bool isOn;
	
	internal void Init (Vector3 theStartPosition) {
		
		myRigidBody = rigidbody;
		myCollider = collider;
		
		myRigidBody.isKinematic = true;
		myCollider.enabled = false;
		
		myRenderer = GetComponentInChildren <Renderer> ();
		myRenderer.enabled = false;
		destroySpeed = 10.0f / 3.0f;
		
		startPosition = theStartPosition;
	}
	
	internal void Activate () {
		
		myRigidBody.isKinematic = false;
		// The velocity has no z component, so coins spread only in the x–y plane.
		myRigidBody.velocity = new Vector3 (Random.Range (-2.0f, 2.0f), Random.Range (1.0f, 2.0f), 0.0f);		
		myCollider.enabled = true;
		myRenderer.enabled = true;
		destroyMe = false;
		isOn = true;
		destroyTime = 0.0f;
		transform.position = startPosition;
		
		myRenderer.transform.localScale = Vector3.one;
		
	}
	
	// Update is called once per frame
	void Update () {
	
		if (!destroyMe)
			return;
		
		destroyTime += Time.deltaTime * destroySpeed;
		myRenderer.transform.localScale = Vector3.Lerp (Vector3.one, Vector3.zero, destroyTime);
		if (destroyTime >= 1.0f) {
			myRenderer.enabled = false;
			myCollider.enabled = false;
			myRigidBody.isKinematic = true;
			transform.position = startPosition;
			destroyMe = false;
			isOn = false;
		}
	}
	
	void OnCollisionEnter (Collision collisionInfo) {
		
		if (!isOn)
			return;	
		
		destroyMe = true;
	}
}
