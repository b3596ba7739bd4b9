/*
 * Places a light at height 1.5 over the given point, fades its intensity to zero over timeOn
 * seconds, then disables it.
 */
using UnityEngine;

public class FXLight : MonoBehaviour
{
	private bool isActive;
	
	private Light myLight;
	
	private float myLerp;
	private float mySpeed;

	private float currentIntensity;
	
	private void Awake()
	{
		myLight = GetComponent<Light>();
		myLight.enabled = false;
	}
	
	private void Update()
	{
		if(!isActive)
		{
			return;
		}

		myLerp = Mathf.Clamp(myLerp + Time.deltaTime * mySpeed,0,1);
		myLight.intensity = Mathf.Lerp(currentIntensity,0, myLerp);
		
		if(myLerp == 1)
		{
			myLight.enabled = false;
			isActive = false;
		}
	}
	
	internal void Activate(Color color, float intensity, float timeOn, Vector3 position)
	{
		isActive = true;
		
		position.y = 1.5f;
		transform.position = position;
		
		myLight.intensity = intensity;
		myLight.color = color;
		
		currentIntensity = intensity;
		
		myLight.enabled = true;
		
		myLerp = 0;
		// For example, a timeOn of 0.5 gives a speed of 2, so the fade lasts half a second.
		mySpeed = 1/timeOn;
	}
}
