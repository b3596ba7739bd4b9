/*
 * Replaces the renderer's shared materials with materialSwapSet once, on Awake.
 */
using UnityEngine;

public class FXMaterialSet : MonoBehaviour {
	
	public Material[] materialSwapSet;
	
	void Awake(){
		renderer.sharedMaterials = materialSwapSet;
	}
}
