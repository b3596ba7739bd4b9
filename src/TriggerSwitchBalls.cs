using UnityEngine;

/// <summary>
/// A Trigger that turns on once every listed ball switch is on, and then gives its ball chargers
/// unlimited charges. Update ANDs the switches each frame without checking isActive, so an empty
/// list counts as on; only the change from off to on acts.
/// </summary>
public class TriggerSwitchBalls : Trigger
{
	public SwitchBall[]					myBallSwitches;
	internal bool							isDone;
	private GameControl	gameControl;
	public bool							noTextDisplay;

	public InfoSheet[]					infoSheets;

	//---------------------------------------
	void Awake()
	{
		gameControl = Camera.main.GetComponent("GameControl") as GameControl;	
	}

	//---------------------------------------
	void OnDrawGizmos()
	{
		Gizmos.DrawIcon(transform.position, "SwitchBallGroup.png");
	}
	
	//---------------------------------------
	void OnDrawGizmosSelected()
	{
		Gizmos.color = new Color(1,1,0, .9f);
		foreach(SwitchBall ballswitch in myBallSwitches)
		{
			Gizmos.DrawLine(transform.position, ballswitch.transform.position);
		}
		
		foreach(PlayerBallCharger ballcharger in targetBallChargers)
		{
			Gizmos.DrawLine(transform.position, ballcharger.transform.position);
		}
	}

	//---------------------------------------
	void Update()
	{
		bool makeOn = true;
		foreach(SwitchBall ballswitch in myBallSwitches)
		{
			if(ballswitch.isOn == false)
			{
				makeOn = false;	
			}	
		}
		isOn = makeOn;
		
		if(isOn != isOn0)
		{
			SwitchStates();
		}
		
		isOn0 = isOn;
	}

	//---------------------------------------
	internal override void ActivateSwitch()
	{
		foreach(SwitchBall ballswitch in myBallSwitches)
		{
			ballswitch.Activate();
		}		
	}
	
	//---------------------------------------
	internal override void DeactivateSwitch()
	{
		foreach(SwitchBall ballswitch in myBallSwitches)
		{
			ballswitch.Deactivate();
		}
	}	
	
	//---------------------------------------
	protected override void SwitchStates()
	{
		if(isOn)
		{
			// The ball switches are turned off after success; the group does nothing if it later
			// turns off again.
			DeactivateSwitch();
			
			foreach(PlayerBallCharger charger in targetBallChargers)
			{
				// isDone is set only when at least one charger exists.
				isDone = true;
				charger.unlimitedCharges = true;
				charger.Recharge(true);
				
				if(!noTextDisplay)
				{
					charger.indicatorCircle.Activate();
				}
				
				// Nested in the charger loop, each sheet is initialised and shown once per
				// charger, and not at all when there are no chargers.
				foreach(InfoSheet sheet in infoSheets)
				{
					sheet.Init();
					sheet.TurnOn();
					
				}
			}
			
			if(!noTextDisplay)
			{
				gameControl.switchesActive.Activate(SwitchesActiveMode.Chargers);	
			}
		}
	}	
}
