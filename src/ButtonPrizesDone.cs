/*
 * Done button that asks the main camera's PrizesControl to leave the prizes screen.
 */
using UnityEngine;

public class ButtonPrizesDone : ButtonBase 
{	
	internal override void ClickedButton() 
	{
		PrizesControl prizesControl = Camera.main.GetComponent<PrizesControl>();
		prizesControl.ExitPrizes();
	}
}
