/*
 * Retry button that turns off the death display, then reloads the currently loaded level through
 * the game's fade plane.
 */
using UnityEngine;

public class ButtonRetry : ButtonBase 
{	
	internal override void ClickedButton() 
	{
		GuiControl guiControl = Camera.main.GetComponent<GuiControl>();
		guiControl.DeathOff();
		GameControl gameControl = Camera.main.GetComponent<GameControl>();
		gameControl.fadePlane.LoadLevel( Application.loadedLevelName, 2.0f);
	}
}
