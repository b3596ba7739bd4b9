/*
 * A click overwrites the saved NumCoins preference with 9000.
 */
using UnityEngine;

public class ButtonCheatCoins : ButtonBase {
	internal override void ClickedButton () {
			PlayerPrefs.SetInt("NumCoins", 9000);	
	}
}
