using UnityEngine;

/// <summary>
/// Holds one on/off state and pushes it to switches, doors, plates, timed switches, laser groups
/// and chained TriggerDoors.
/// </summary>
public class TriggerDoors : MonoBehaviour
{
	public Door[]				myDoors;					// the door to be triggered
	public ElectricPlate[]			myElectricPlates;			// the floor panel > should set the "floorPanels" to "MyFloorPanels" in editor
	public ElectricPlateGroup[]		myElectricPlateGroups;		// > "MyFloorPanelGroups"
	public SwitchPressure[]			mySwitches;					// the "SwitchPressure" attached here
	public SwitchTimed[]			myTimedSwitches;			// the "SwitchTimed" attached here
	
	bool						isOn;						// holds the current state fo the trigger
	public TriggerDoors[]		targetTriggerDoors;			// other trigger doors that will get triggered

	public LaserBeamGroup[]		laserGroups;				// target laser beam groups to change state
	
	public bool					forceOnMessage;				// should this trigger force the door on message
	public bool					forceOffMessage;			// should this trigger force the door off message
	public bool					forceTargetTriggerOn;		// should this trigger force any target triggers on
	public bool					forceTargetTriggerOff;		// should this trigger force any target triggers off
	
	
	
	public bool					startsOn;					// the starting state of this object
	internal float				timeInThisState;			// used for the trigger door tutorial

	//------------------------------------------------
	void OnDrawGizmos()
	{
		Gizmos.DrawIcon(transform.position, "TriggerDoors.png");
	}

	//------------------------------------------------
	void OnDrawGizmosSelected()
	{
		Gizmos.color = Color.green;
		foreach(SwitchPressure myswitch in mySwitches)
		{
			Gizmos.DrawLine(transform.position, myswitch.transform.position);
		}
		
		foreach(Door door in myDoors)
		{
			Gizmos.DrawLine(transform.position, door.transform.position);
		}
		foreach(ElectricPlate floor in myElectricPlates)
		{
			Gizmos.DrawLine(transform.position, floor.transform.position);
		}
		foreach(ElectricPlateGroup floorgroup in myElectricPlateGroups)
		{
			Gizmos.DrawLine(transform.position, floorgroup.transform.position);
		}
		foreach(SwitchTimed timer in myTimedSwitches)
		{
			Gizmos.DrawLine(transform.position, timer.transform.position);
		}		
			  
		
		Gizmos.color = Color.yellow;
		foreach(TriggerDoors trigger in targetTriggerDoors)
		{
			Gizmos.DrawLine(transform.position, trigger.transform.position);
		}
		
		
		foreach(LaserBeamGroup groups in laserGroups)
		{
			Gizmos.DrawLine(transform.position, groups.transform.position);
			groups.GizmosDrawChildren();
			
		}

	}
	
	//------------------------------------------------
	internal void Init()
	{
		timeInThisState = -1;
		// With both flags set, WasTriggered applies off and then on, so the trigger ends on.
		if(forceOnMessage && forceOffMessage)
		{
			print("!!!!!!!!--ERROR: TRIGGER "+this+" HAS BOTH ON AND OFF FORCE FLAGS SET TO TRUE");
		}
		
		
		// Init sets every target straight to the start state. Timed switches get false here and
		// true on later changes.
		isOn = startsOn;

		foreach(SwitchPressure myswitch in mySwitches)
		{
			// Each pressure switch and timed switch is pointed back at this trigger.
			myswitch.myTrigger = this;
			myswitch.SetState(isOn);
		}
		
		foreach(Door door in myDoors)
		{
			if(isOn)
			{
				door.SetOpenState();
			}
			else
			{
				door.SetCloseState();
			}
		
		}		
		
		foreach(ElectricPlate floor in myElectricPlates)
		{
			floor.SetState(isOn);
		}
		
		foreach(ElectricPlateGroup floorgroup in myElectricPlateGroups)
		{
			floorgroup.SetState(isOn);
		}
		
		foreach(SwitchTimed timer in myTimedSwitches)
		{
			timer.myTrigger = this;
			timer.SetState(isOn, false);
		}		
		
		
		foreach(LaserBeamGroup groups in laserGroups)
		{
			groups.InitGroupState(isOn);
		}

		
	}
	

	//--------------------------------
	internal void WasTriggered(TriggerDoors whichTrigger)
	{
		if(!forceOffMessage && !forceOnMessage)
		{
			// With no force flag each trigger toggles, on to off and off to on.
			isOn = !isOn;
		}
		else
		{
			if(forceOffMessage)
			{
				isOn = false;
			}
			if(forceOnMessage)
			{
				isOn = true;
			}
		}
		ChangeTargetStates(whichTrigger);
	}

	//--------------------------------
	internal void WasTriggered(TriggerDoors whichTrigger, bool forceOnOrOff)
	{
		// A forced call matching the current state is ignored, so targets are not notified again.
		if(isOn == forceOnOrOff)return;
		
		isOn = forceOnOrOff;
		ChangeTargetStates(whichTrigger);
	}	
	
	
	//--------------------------------
	internal void ChangeTargetStates(TriggerDoors whichTrigger)
	{
		foreach(SwitchPressure myswitch in mySwitches)
		{
			myswitch.TriggerMe(isOn);
		}

		foreach(Door door in myDoors)
		{
			door.Activate(isOn);
		}		
		
		foreach(ElectricPlate floor in myElectricPlates)
		{
			floor.TriggerMe(isOn);
		}	
		
		foreach(ElectricPlateGroup floorgroup in myElectricPlateGroups)
		{
			floorgroup.TriggerMe(isOn);
		}
		
		// Only a call with a null source forwards to targetTriggerDoors. Chained triggers receive
		// this as the source and do not forward again, so chains go one level deep and two
		// triggers targeting each other cannot loop.
		if(!whichTrigger)
		{
			foreach(TriggerDoors trigger in targetTriggerDoors)
			{
				if(!forceTargetTriggerOff && !forceTargetTriggerOn)
				{
					trigger.WasTriggered(this);
				}
				else
				{
					// With both force-target flags set, the target is switched off and then on,
					// ending on.
					if(forceTargetTriggerOff)
					{
						trigger.WasTriggered(this,false);
					}
					if(forceTargetTriggerOn)
					{
						trigger.WasTriggered(this,true);
					}
				}
			}			
		}
		
				
		foreach(SwitchTimed timer in myTimedSwitches)
		{
			timer.SetState(isOn, true);
		}	
		
		foreach(LaserBeamGroup groups in laserGroups)
		{
			// Init sets timeInThisState to -1, and it is not updated in this class.
			groups.TriggerMe(isOn, timeInThisState);
		}		

	}
}
