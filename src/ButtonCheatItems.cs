/*
 * A click writes fixed values to five Upgrade preferences: 2 for Freeze, Mines, Scrambler and
 * Returns, and 1 for Bounce.
 */
using UnityEngine;

public class ButtonCheatItems : ButtonBase {
	
	internal override void ClickedButton () {
		PlayerPrefs.SetInt("UpgradeFreeze", 2);
		PlayerPrefs.SetInt("UpgradeMines", 2);
		PlayerPrefs.SetInt("UpgradeScrambler", 2);
		PlayerPrefs.SetInt("UpgradeReturns", 2);
		PlayerPrefs.SetInt("UpgradeBounce", 1);
	}
}
