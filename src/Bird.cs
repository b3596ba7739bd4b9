/*
 * Flies a bird in a straight line at a fixed speed for 11 seconds after ActivateMe, then hides all
 * its child renderers. isOn tells the controller whether the bird is free.
 */
using UnityEngine;

public class Bird : MonoBehaviour {
	
	internal bool isOn;
	float timeOn;
	Renderer[] myRenderers;
	Vector3 direction;
	float mySpeed;
	
	void Awake () {
		
		myRenderers = GetComponentsInChildren <Renderer> ();
		
		EnableRender (false);
		mySpeed = 1.1999999f;
	}
	
	internal void ActivateMe (Vector3 newDirection) {
		direction = newDirection;
		newDirection.y = 0.0f;
		transform.rotation = Quaternion.LookRotation (direction);
		direction.Normalize ();
		
		EnableRender (true);
		isOn = true;
		timeOn = 11.0f;
	}
	
	// Update is called once per frame
	void Update () {
		
		if (!isOn)
			return;
			
		timeOn -= Time.deltaTime;
		// At 1.2 units per second along a normalized direction, a bird travels about 13 units
		// before hiding.
		transform.position += direction * mySpeed * Time.deltaTime;
		
		if (timeOn <= 0.0f) {
			isOn = false;
			EnableRender (false);	
		}
	}
	
	void EnableRender (bool on) {
		foreach (Renderer theRender in myRenderers) {
			theRender.enabled = on;
		}
	}
}
