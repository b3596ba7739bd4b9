/*
 * Sets the ViewPrizes preference to 1, fades to the Prizes level and deactivates the level select
 * controller, so the flag reads 1 only after this click.
 */
using UnityEngine;

public class ButtonViewPrizes : ButtonBase {
	
	
	internal override void CustomInit()
	{
		PlayerPrefs.SetInt("ViewPrizes", 0); // initially set to zero
	}
	
	internal override void ClickedButton()
	{
		PlayerPrefs.SetInt("ViewPrizes", 1);
		fadePlane.LoadLevel("Prizes");
		Camera.main.GetComponent<LevelSelectControl>().Deactivate();

	}
	
	
}
