/*
 * Scrolls the main texture offset by uvOffset per second while on. SetState resets the offset
 * captured in Awake and shows or hides the renderer. Activate pauses or resumes scrolling without
 * resetting.
 */
using UnityEngine;

public class FXTransformUV : MonoBehaviour {

	private Vector2		startOffset;
	public	Vector2			uvOffset;
	private Vector2		currentOffset;				
	
	
	private bool			isOn;
	
	public	bool			startsOn;
	void Awake () {
		
		startOffset = renderer.sharedMaterial.GetTextureOffset("_MainTex");
		currentOffset = startOffset;
		
		if(startsOn){
			SetState(true);
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(!isOn){
			return;
		}
		currentOffset.x += uvOffset.x * Time.deltaTime;
		currentOffset.y += uvOffset.y * Time.deltaTime;
		// Because this writes the shared material, every renderer using that material scrolls too.
		renderer.sharedMaterial.SetTextureOffset("_MainTex", currentOffset);
	}
	
	internal void SetState(bool on){
		currentOffset = startOffset;
		renderer.sharedMaterial.SetTextureOffset("_MainTex", currentOffset);
		renderer.enabled = on;
		isOn = on;
	}
	
	internal void Activate(bool on){
		
		isOn = on;
	}
}
