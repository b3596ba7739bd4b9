/*
 * Animates a popup panel that scales up from zero to its authored size when turned on and shrinks
 * back when turned off, hiding its child renderers once shrunk. Subclasses hook in through Init,
 * CheckTurnOffConditions and UpdateCustom.
 */
using UnityEngine;

public class InfoSheet : ObjectBase
{
	//======================================================================
	// VARIABLES
	//----------------------------------------------------------------------
	
	protected bool isOn;
	
	protected bool turnOn;
	protected bool turnOff;
	
	protected Vector3 startSize;
	protected Vector3 endSize;
	protected float sizeTimer;
	protected float sizeSpeed;
	
	public float delayBeforeActivate = 0.0f;
	
	protected Renderer[] renders;
	
	private void Awake()
	{
		startSize = Vector3.zero;
		endSize = transform.localScale;
		transform.localScale = startSize;
		renders = GetComponentsInChildren<Renderer>();
		
		SetRenderState(false);
		
		isOn = false;
		turnOn = false;
		turnOff = false;
		
		sizeTimer = 0.0f;
		// At 10/3 per second the timer goes from 0 to 1 in 0.3 seconds, so each grow or shrink
		// takes that long.
		sizeSpeed = 10.0f/3.0f;
	}
	
	internal virtual void Init()
	{
	}
	
	private void Update()
	{
		if(!isOn)
			return;
		
		// give it a sec before doing anything
		if(delayBeforeActivate > 0.0f)
		{
			delayBeforeActivate -= Time.deltaTime;
			return;
		}
		
		if(turnOn)
		{
			sizeTimer = Mathf.Clamp(sizeTimer + Time.deltaTime*sizeSpeed, 0.0f, 1.0f);
			transform.localScale = Vector3.Lerp(startSize, endSize, sizeTimer);

			if(sizeTimer == 1.0f)
			{
				turnOn = false;
			}
		}
		
		if(turnOff)
		{
			sizeTimer = Mathf.Clamp(sizeTimer + Time.deltaTime*sizeSpeed, 0.0f, 1.0f);
			transform.localScale = Vector3.Lerp(endSize, startSize, sizeTimer);
			
			if(sizeTimer == 1.0f)
			{
				turnOff = false;
				isOn = false;
				SetRenderState(false);
				return;
			}
		}
		
		// CheckTurnOffConditions is skipped while shrinking, and UpdateCustom runs every frame the
		// sheet is on and past the delay.
		if(!turnOff)
			CheckTurnOffConditions();
		
		UpdateCustom();
	}
	
	protected virtual void UpdateCustom()
	{
	}
	
	internal virtual void TurnOn()
	{
		isOn = true;
		turnOn = true;
		turnOff = false;

		SetRenderState(true);
		transform.localScale = startSize;
		
		sizeTimer = 0.0f;
	}
	
	protected virtual void TurnOff()
	{
		isOn = true;
		turnOn = false;
		turnOff = true;
		
		SetRenderState(true);
		transform.localScale = endSize;
		
		sizeTimer = 0.0f;
	}

	protected virtual void CheckTurnOffConditions()
	{
	}
	
	protected void SetRenderState(bool on)
	{
		foreach(Renderer r in renders)
		{
			r.enabled = on;
		}
	}
}
