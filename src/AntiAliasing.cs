/*
 * Enables or disables the camera's AntialiasingAsPostEffect on Awake from the stored AliasOff
 * preference: a value of 1 turns it off, and any other value turns it on.
 */
using UnityEngine;

public class AntiAliasing : MonoBehaviour {

	void Awake(){
		
		Setup();
		
	}

	internal void Setup(){
		
		AntialiasingAsPostEffect aaScript = GetComponent<AntialiasingAsPostEffect>();
		if(aaScript){
			int aliasOff = PlayerPrefs.GetInt("AliasOff");
			if(aliasOff == 1){
				aaScript.enabled = false;
			}else{
				aaScript.enabled = true;
			}
		}else{
			Debug.LogWarning("Camera was missing AA EFFECT!!!");
		}

	}
}
