/*
 * Button adding nothing to ButtonBase; all its behavior is inherited.
 */
using UnityEngine;

public class ButtonGetCoins : ButtonBase {
	
	
}
