using UnityEngine;

/// <summary>
/// Throw zone that tints and pulses by ball type, turns green while touched, and pops in by scaling
/// from zero.
/// </summary>
public class ShootVolume : ObjectBase
{
	
	public Material explosiveMaterial;
	public Material frostMaterial;
	public Material greenMaterial;
	Material normalMaterial;
	
	enum State{Normal, Frost, Explosive}
	
	State myState;
	
	bool isPulsing;
	bool pulseUp;
	float speed = 1.3333334f;
	float lerp;
	
	bool isFlashing;
	float flashLerp;
	float flashSpeed = 3.3333333f;
	
	Vector3 flashScale;
	
	/// <summary>
	/// All three colours share alpha 60/255 so only brightness changes during the pulse.
	/// </summary>
	Color colorLow = new Color(0.8f, 0.8f, 0.8f,60f / 255f);
	Color colorHigh = new Color(0.2f, 0.2f, 0.2f,60f / 255f);
	Color colorOff = new Color(0.5f, 0.5f, 0.5f,60f / 255f);
	
	bool isDisabled;
	
	void Awake()
	{
		// Edits below go to the shared asset, so every renderer using these materials sees the
		// tint change.
		normalMaterial = renderer.sharedMaterial;// use sharedMaterial so it doesn't instantiate a material

		renderer.sharedMaterial.SetColor("_TintColor", colorOff);
 
	}
	
	internal void DisableMe()
	{
		isDisabled = true;
		
		// turn off renderer to save fill rate (just in case player still touches it and it still goes pinging)
		SetState(false);
		
	}
	
	internal void EnableMe()
	{
		isDisabled = false;
		
		// turn on renderer
		SetState(true);
		
	}
	
	void Start()
	{
		// Captured before any FlashMe so the pop-in grows back to the authored scale.
		flashScale = transform.localScale;
		
		// the zone serves only the Button throw style
        if(Camera.main.GetComponent<GameControl>().thePlayer.rightClickControl != RightClickStyle.Button)
		{
			SetState(false);
			isDisabled = true;
		}
	}
	
	internal void SetExplosive()
	{
		// State is still recorded while disabled so SetTouched(false) can restore the right look
		// later.
		myState = State.Explosive;
		
		// disabled for directional throws
		if(isDisabled)
		return;
		
		isPulsing = true;
		
		renderer.sharedMaterial = explosiveMaterial;
		
		FlashMe();
	}
	
	internal void SetFrost()
	{
		myState = State.Frost;
		
		// disabled for directional throws
		if(isDisabled)
		return;
		
		isPulsing = true;
		
		renderer.sharedMaterial = frostMaterial;
		
		FlashMe();
	}
	
	internal void SetNormal()
	{
		myState = State.Normal;
		
		// disabled for directional throws
		if(isDisabled)
		return;
		
		renderer.sharedMaterial = normalMaterial;
		
		renderer.sharedMaterial.SetColor("_TintColor", colorOff);
			
		isPulsing = false;
		
		FlashMe();
	}
	
	internal void SetTouched(bool on)
	{
		// disabled for directional throws
		if(isDisabled)
		return;
		
		if(on)
		{
			renderer.sharedMaterial = greenMaterial;
			
			isPulsing = false;
			
			renderer.sharedMaterial.SetColor("_TintColor", colorOff);
		}
		else
		{
			if(myState == State.Explosive)
			{
				renderer.sharedMaterial = explosiveMaterial;
				
				isPulsing = true;
			}
			
			if(myState == State.Frost)
			{
				renderer.sharedMaterial = frostMaterial;
				
				isPulsing = true;
			}
			
			if(myState == State.Normal)
			{
				// Tint is set on the material in use before switching back, which is the green one
				// when leaving the touched state.
				renderer.sharedMaterial.SetColor("_TintColor", colorOff);
				
				renderer.sharedMaterial = normalMaterial;
				
				isPulsing = false;
			}
			
		}
	}
	
	void Update()
	{
		// disabled for directional throws
		if(isDisabled)
		return;
		
		// do the in out colour pulse
		if(isPulsing)
		{
			lerp = Mathf.Clamp(lerp+(Time.deltaTime*speed), 0 , 1);
			
			if(pulseUp)
			{
				renderer.sharedMaterial.SetColor("_TintColor", Color.Lerp(colorLow, colorHigh, lerp));
			}
			else
			{
				renderer.sharedMaterial.SetColor("_TintColor", Color.Lerp(colorHigh, colorLow, lerp));
			}
			
			// Each half-pulse takes 1/1.3333334 = 0.75 seconds, then the direction flips.
			if(lerp == 1)
			{
				lerp = 0;
				pulseUp = !pulseUp;
			}
		}
			
			
		// flash me
		if(isFlashing)
		{
			flashLerp = Mathf.Clamp(flashLerp+(Time.deltaTime*flashSpeed), 0 , 1);
			
			transform.localScale = Vector3.Lerp(Vector3.zero, flashScale, flashLerp);
			
			if(flashLerp == 1)
			isFlashing = false;
		}
	}
	
	void FlashMe()
	{
		// disabled for directional throws
		if(isDisabled)
		return;
		
		flashLerp = 0;
		isFlashing = true;
		// Starts from zero scale; full size is reached after 1/3.3333333 = 0.3 seconds.
		transform.localScale = Vector3.zero;
	}
	
	internal void SetState(bool on)
	{
		// disabled for directional throws
		if(on && isDisabled)
		return;
		
		renderer.enabled = on;
	}
}
