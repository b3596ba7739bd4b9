/*
 * After Activate, moves the object from a start point to an end point over 1/speed seconds. It
 * hides the renderer at the end unless dontDeactivateRenderer is set.
 */
using UnityEngine;

public class FXLerpPosition : MonoBehaviour
{
	internal bool isOn;
	
	private Vector3 start;
	private Vector3 end;
	private float speed;
	private float time;
	
	public bool dontDeactivateRenderer;
	
	public bool lockYAxis;
	
	private void Update()
	{
		if(!isOn)
		{
			return;
		}
		
		time += Time.deltaTime * speed;
		
		if(time >= 1)
		{
			time = 1;
			
			isOn = false;
			
			if(!dontDeactivateRenderer)
			{
				renderer.enabled = false;
			}
		}
		
		transform.position = Vector3.Lerp(start, end, time);
	}
	
	public void Activate(Vector3 startPosition, Vector3 endPosition, float theSpeed)
	{
		isOn = true;
		
		renderer.enabled = true;
		
		start = startPosition;
		end = endPosition;
		
		// With lockYAxis set, both points keep the object's current height. The position set at
		// the end of Activate still uses the unlocked start.
		if(lockYAxis)
		{
			start.y = transform.position.y;
			end.y = transform.position.y;
		}
		
		speed = theSpeed;
		transform.position = startPosition;
		
		time = 0;
	}
	
	/// <summary>
	/// Starts the move from the object's current position.
	/// </summary>
	public void Activate(Vector3 endPosition, float theSpeed)
	{
		Activate(transform.position, endPosition, theSpeed);
	}
}
