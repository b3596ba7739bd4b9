/*
 * Slides a banner 0.2 units down into view and back up. A deactivation that comes before minTimeOn
 * has passed is deferred, and Update finishes it once the time is reached.
 */
using UnityEngine;

public class LevelUnlockBanner : MonoBehaviour
{
	
	private Vector3 onPosition;
	private Vector3 offPosition;
	
	private bool isTurningOn;
	private bool isTurningOff;
	private bool isOn;
	
	private bool waitForMinTime;
	private float minTimer;
	public float minTimeOn;
	private bool isTimingMinTime;

	private Vector3 fromPosition;
	private Vector3 toPosition;
	private float onTimer;
	private float onSpeed = 2.5f;
	
	void Start()
	{
		// Get teh current position for off/on
		onPosition = transform.localPosition;
		offPosition = onPosition;
		// The hidden spot sits 0.2 units above the placed position.
		offPosition.y += 0.2f;
		
		// Set it to the off position
		transform.localPosition = offPosition;
		isOn = false;
	}
	
	void Update()
	{
		if (isTimingMinTime == true)
		{
			minTimer += Time.deltaTime;
			
			// Example: with minTimeOn 2, a Deactivate at 0.5 s is deferred, and this calls it
			// again at 2 s, when it goes through.
			if (waitForMinTime == true && minTimer >= minTimeOn)
			{
				Deactivate();
				return;
			}
		}
		
		if (isOn == false)
			return;
		
		if (isTimingMinTime == false)
			minTimer += Time.deltaTime;
		
		// A deferred Deactivate freezes the slide where it is until the minimum time is reached.
		if (waitForMinTime == true)
		{
			if (minTimer >= minTimeOn)
			{
				Deactivate();
			}
			
			return;
		}
		
		
		// At onSpeed 2.5, a slide takes 0.4 s.
		onTimer = Mathf.Clamp(onTimer + Time.deltaTime * onSpeed, 0, 1);
		
		transform.localPosition = Vector3.Lerp(fromPosition, toPosition, onTimer);

		
		if (onTimer == 1.0f)
		{
			isTurningOn = false;
			isTurningOff = false;
		}
	}
	
	internal void Activate()
	{
		if (isTurningOn == true)
			return;
		
		isTurningOn = true;
		isTurningOff = false;
		isTimingMinTime = true;
		waitForMinTime = false;
		minTimer = 0;
		
		isOn = true;
		onTimer = 0;
		
		fromPosition = transform.localPosition;
		toPosition = onPosition;
	}
	
	internal void Deactivate()
	{
		if (isTurningOff == true)
			return;
		
		if (minTimer < minTimeOn)
		{
			waitForMinTime = true;
			return;
		}
		
		isTimingMinTime = false;
		isTurningOff = true;
		isTurningOn = false;
		waitForMinTime = false;
		
		// isOn stays true so Update keeps driving the slide back out.
		isOn = true;
		onTimer = 0;
		fromPosition = transform.localPosition;
		toPosition = offPosition;
	}
}
