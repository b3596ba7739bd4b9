using UnityEngine;

public class Trigger : MonoBehaviour
{
	internal bool				isOn;				// is the trigger on or off
	protected bool				isOn0;				// last frame isOn value
	protected bool				isActive;			// used to deactivate the switch but still have it receving power from targets
	public bool					disableInRevengeMode;		// used to disable the switch in revenge mode
		
	public bool					startsOn;			// does the switch START on
	public bool					startsDeactivated;	// is this switch disabled to begin with
	
	public PlayerBallCharger[]	targetBallChargers;	// the charger(s) enabled when switch activated	
	
	// ---------------------------------------
	internal void Init()
	{
		// Returning early leaves isOn0 unset and skips activation.
		if(disableInRevengeMode && Camera.main.GetComponent<GameControl>().isRevengeMode)
		{
			return;	
		}
				
		if(startsDeactivated)
		{
			DeactivateSwitch();
		}
		else
		{
			ActivateSwitch();	
		}
		isOn0 = isOn;
	}

	// ---------------------------------------
	void Update()
	{
		// Update does nothing while isActive is false.
		if(!isActive)return;
		
		// SwitchStates fires once per change of isOn, compared with the previous frame.
		if(isOn != isOn0)
		{
			SwitchStates();
		}
		
		isOn0 = isOn;
	}
	
	// ---------------------------------------
	protected virtual void SwitchStates()
	{

	}
	
	// ---------------------------------------
	internal virtual void ActivateSwitch()
	{	
		
	}
	
	// ---------------------------------------
	internal virtual void DeactivateSwitch()
	{

	}
}
