/*
 * Back button on the upgrades screen that fades to LevelSelect; its setup step does nothing.
 */
using UnityEngine;

public class ButtonUpgradesBack : ButtonBase 
{	
	internal override void CustomInit()
	{
		
	}
	
	internal override void ClickedButton()
	{
		fadePlane.LoadLevel("LevelSelect");
	}
}
