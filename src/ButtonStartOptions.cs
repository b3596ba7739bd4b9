/*
 * Options button on the start screen that deactivates the crystal, sets StartControl's
 * disableCrystal flag, then fades to the Options level.
 */
using UnityEngine;

public class ButtonStartOptions : ButtonBase 
{	
	internal override void ClickedButton() 
	{
		CrystalControl crystalControl = Camera.main.GetComponent<CrystalControl>();
		crystalControl.Deactivate();
		
		StartControl startControl = Camera.main.GetComponent<StartControl>();
		startControl.disableCrystal = true;
		
		fadePlane.LoadLevel("Options");
	}
}
