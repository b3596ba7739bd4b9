/*
 * Adds nothing to FXMaterialFlopper; all its behaviour comes from that base.
 */
using UnityEngine;

public class SwitchIndicator : FXMaterialFlopper {
	
}
