/*
 * Fades a black plane's _TintColor alpha from its current value to 0 or 1, and can load a level
 * once the plane is fully dark. Each start call captures the current alpha and resets the
 * transition. Update lerps over about one second divided by fadeSpeedMultiplier and then snaps to
 * the target.
 */
using UnityEngine;

public class FadePlane : MonoBehaviour {
	internal bool		isOn;
	
	private float		transitionTime;
	private float		targetAlphaValue;
	private float		originalAlphaValue;
	private Color		myColor;

	private string 		loadLevelName;
	private bool		loadLevel;

	private float 		fadeSpeed;
	public float		fadeSpeedMultiplier = 1;
	
	void Awake () {
		renderer.enabled = true;
		transitionTime = 0;
		myColor = Color.black;
		myColor.a = 1.0f;
		originalAlphaValue = 1.0f;
		
		targetAlphaValue = 0.0f;
		fadeSpeed = 1.0f;
		
		// Awake immediately begins fading from the material's current alpha to transparent.
		TurnOff();
	}
	
	void Update () {
		if(!isOn){
			return;
		}
		// The lerp uses the time from before this frame's advance, so the shown alpha trails by
		// one frame; the snap below covers the final step.
		float fadeAmount = Mathf.Lerp(originalAlphaValue,targetAlphaValue,transitionTime);
		transitionTime += Time.deltaTime * (fadeSpeed * fadeSpeedMultiplier);
		myColor.a = fadeAmount;
		renderer.material.SetColor("_TintColor",myColor);
		if(transitionTime >= 1.0f){
			myColor.a = targetAlphaValue;
			renderer.material.SetColor("_TintColor",myColor);
			// The renderer is hidden only at full transparency, so an opaque plane stays drawn.
			if(targetAlphaValue == 0){
				renderer.enabled = false;
			}
			if(loadLevel){
				Application.LoadLevel(loadLevelName);
			}
			isOn = false;
		}
	}
	
	public void TurnOff(){
		isOn = true;
		transitionTime = 0;
		targetAlphaValue = 0.0f;
		originalAlphaValue = renderer.material.GetColor("_TintColor").a;
		renderer.enabled = true;
	}

	public void TurnOn(){
		isOn = true;
		transitionTime = 0;
		targetAlphaValue = 1.0f;
		originalAlphaValue = renderer.material.GetColor("_TintColor").a;
		renderer.enabled = true;
	}

	public void LoadLevel(string whichLevel){
		loadLevel = true;
		loadLevelName = whichLevel;
		isOn = true;
		transitionTime = 0;
		targetAlphaValue = 1.0f;
		originalAlphaValue = renderer.material.GetColor("_TintColor").a;
		renderer.enabled = true;
	}

	internal void FadeThePlane(){
		isOn = true;
		transitionTime = 0;
		targetAlphaValue = 1.0f;
		originalAlphaValue = renderer.material.GetColor("_TintColor").a;
		renderer.enabled = true;
	}

	public void InstantOn(){

	}

	public void InstantOff(){

	}
}
