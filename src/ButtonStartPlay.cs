/*
 * Play button that starts the intro sequence on the StartControl attached to the main camera.
 */
using UnityEngine;

public class ButtonStartPlay : ButtonBase 
{	
	internal override void ClickedButton() 
	{
		StartControl startControl = Camera.main.GetComponent<StartControl>();
		startControl.BeginIntro();
	}
}
