/*
 * Draws a trail behind the parent object. Point 0 follows the parent every frame, and every 0.05
 * seconds the points shift one place back, so a 10-point line holds about half a second of path.
 * KillMe, or the end of timeAlive when useSetTime is set, removes points one at a time while
 * narrowing the line. It then resets the line for the next Activate; repeat KillMe calls during a
 * kill are ignored.
 */
using UnityEngine;

public class FXLine : MonoBehaviour
{
	private int numSegmentsMaster;
	public int numSegments = 10;
	private LineRenderer lineRender;
	
	private Vector3[] linePositions;
	
	private float updateTime;
	private float currentTime;
	
	private bool killMe;
	private float killTime;
	private float killTimeIncrement;
	
	private bool isOn;
	
	//fade size
	public float startSize = 0.2f;
	private float currentSize;
	
	public bool useSetTime;
	public float timeAlive;
	public float timeTakesToDie;
	private bool wasTimeTriggered;
	private float timeAliveMaster;
	
	private void Awake()
	{
		lineRender = GetComponent<LineRenderer>();
		
		isOn = false;
		
		numSegmentsMaster = numSegments;
		timeAliveMaster = timeAlive;
	}
	
	internal void Activate()
	{
		currentSize = startSize;
		lineRender.SetWidth(currentSize,currentSize);
		
		numSegments = numSegmentsMaster;
		lineRender.SetVertexCount(numSegments);
		
		// All points start at the parent's position so the trail grows out from it.
		linePositions = new Vector3[numSegments];
		
		for(int i = 0; i < numSegments; i++)
		{
			lineRender.SetPosition(i,transform.parent.position);
			linePositions[i] = transform.parent.position;
		}
		
		updateTime = 0.05f;
		currentTime = 0;
		
		killTime = 0;
		killTimeIncrement = 0.1f;
		
		killMe = false;
		
		lineRender.enabled = true;
		isOn = true;
	}
	
	private void LateUpdate()
	{
		if(!isOn)
		{
			return;
		}
		
		if(useSetTime && !wasTimeTriggered)
		{
			timeAlive-=Time.deltaTime;
			if(timeAlive <= 0)
			{
				KillMe(timeTakesToDie);
				wasTimeTriggered = true;
			}
		}
		
		if(killMe)
		{
			killTime += Time.deltaTime;
			if(killTime > killTimeIncrement)
			{
				killTime = 0;
				// Width follows the share of points left, measured before the decrement. With 10
				// points it steps through the full startSize, then 0.9 of it, then 0.8, and so on.
				currentSize = startSize*((float)numSegments/(float)numSegmentsMaster);
				lineRender.SetWidth(currentSize,currentSize);
				numSegments--;
				if(numSegments <= 0)
				{
					lineRender.enabled = false;	
					wasTimeTriggered = false;
					timeAlive = timeAliveMaster;
					isOn = false;
					killMe = false;
					return;
				}
				else
				{				
					lineRender.SetVertexCount(numSegments);
				}
			}
		}
		
		linePositions[0] = transform.parent.position;
		lineRender.SetPosition(0,linePositions[0]);
		
		currentTime += Time.deltaTime;
		if(currentTime >= updateTime)
		{
			currentTime = 0;
			// Copying from the end backward moves each point into the next slot before it is
			// overwritten.
			for(int i = numSegments-1; i > 0; i--)
			{
				linePositions[i] = linePositions[i-1];					
				lineRender.SetPosition(i,linePositions[i]);
			}
		}
	}
	
	public void KillMe(float timeToDie)
	{
		if(killMe)
		{
			return;
		}
		
		killMe = true;
		// Spreads timeToDie over the points. For example, 1 second over 10 points removes one
		// point every 0.1 seconds.
		killTimeIncrement = timeToDie/numSegmentsMaster;
	}
}
