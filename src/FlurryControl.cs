/*
 * Keeps this object alive across scene loads and starts an analytics session through FlurryBinding
 * on Awake.
 */
using UnityEngine;

public class FlurryControl : MonoBehaviour {
	
	internal void Awake(){
		DontDestroyOnLoad(gameObject);
		FlurryBinding.startSession("YOUR_FLURRY_API_KEY");
	}
}
