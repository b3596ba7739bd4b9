/*
 * A click calls ExitBonusMode on the BonusControl of the main camera, which CustomInit looks up
 * during Init.
 */
using UnityEngine;

public class ButtonBonusDone : ButtonBase {
	private BonusControl bonusPrizesControl;
	internal override void CustomInit () {
		bonusPrizesControl = Camera.main.GetComponent<BonusControl>();
	}
	internal override void ClickedButton () {
		bonusPrizesControl.ExitBonusMode();
	}
}
