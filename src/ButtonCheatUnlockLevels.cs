/*
 * Adds nothing to ButtonBase, so a click reaches its empty ClickedButton and gets only the base
 * rollover and sound handling.
 */
using UnityEngine;

public class ButtonCheatUnlockLevels : ButtonBase {
}
