/*
 * A click deletes every PlayerPrefs key, clearing all progress, coins and flags saved there.
 */
using UnityEngine;

public class ButtonDeletePrefs : ButtonBase {
	
	internal override void ClickedButton () {
		PlayerPrefs.DeleteAll();
	}
}
