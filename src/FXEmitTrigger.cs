/*
 * Switches child particle emitters on and off, holding them on for at least minTimeOn seconds.
 */
using UnityEngine;

public class FXEmitTrigger : MonoBehaviour
{
	private ParticleEmitter[] particleEmitters;
	
	//settings
	public float minTimeOn;
	private bool waitForMinTime;
	private float minTimer;
	
	private bool isOn;
	private bool waitingForMinTime;


	private void Start()
	{
		particleEmitters = GetComponentsInChildren<ParticleEmitter>();
		
		foreach(ParticleEmitter emit in particleEmitters)
		{
			emit.emit = false;
		}		
	}
	
	private void Update()
	{		
		if(!isOn)
		{
			return;
		}
		
		minTimer += Time.deltaTime;
		
		if(waitForMinTime)
		{
			if(minTimer >= minTimeOn)
			{
				Deactivate();
			}
		}
		

	}
	
	internal void Activate()
	{
		isOn = true;
		foreach(ParticleEmitter emit in particleEmitters)
		{
			emit.emit = true;
		}
		
		minTimer = 0;
		waitForMinTime = false;
	}
	
	internal void Deactivate()
	{
		
		// An early call only records the request; Update repeats Deactivate once minTimer reaches
		// minTimeOn. For example, with minTimeOn 0.5, a call at 0.2 seconds stops emission at 0.5.
		if(minTimer < minTimeOn)
		{
			waitForMinTime = true;
			return;
		}
		
		waitForMinTime = false;
		isOn = false;
		
		foreach(ParticleEmitter emit in particleEmitters)
		{
			emit.emit = false;
		}
	}
}
