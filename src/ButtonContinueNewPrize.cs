/*
 * Both overrides are empty, so a click has no effect beyond ButtonBase's rollover and sound
 * handling.
 */
using UnityEngine;

public class ButtonContinueNewPrize : ButtonBase {
	internal override void CustomInit () {
		
	}	
	
	internal override void ClickedButton () {
	}
}
