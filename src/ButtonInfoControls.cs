/*
 * Shows a speech-bubble hint that grows from zero to its starting scale, holds for two seconds,
 * then shrinks and hides its renderers. Init must run first to cache the renderers, the scale and
 * both text children. Activate then fills in the text and restarts the Update sequence: 0 grows, 1
 * waits, 2 shrinks.
 */
using UnityEngine;
using System.Linq;
using P31RestKit;
using P31RestKit.V2.MiniJSON;

public class ButtonInfoControls : ObjectBase {

	Renderer[] renders;
	
	bool isOn;
	
	/// <summary>
	/// Progress of the current grow or shrink, clamped to 0..1. At lerpSpeed 5 each phase takes
	/// about 0.2 seconds.
	/// </summary>
	float lerpOn;
	float lerpSpeed;
	
	
	int sequence;
	float timer;
	Vector3 startScale;
	
	TextMesh speechLine1;
	TextMesh speechLine2;
	
	bool isEditor;
	
	int numActivations;
	
	internal void Init(){
		isEditor = IsEditor();
		
		renders = transform.GetComponentsInChildren<Renderer>();
		startScale = transform.localScale;
		lerpSpeed = 5.0f;
		numActivations = 0;
		
		
		speechLine1 = transform.FindChild("SpeechBubbleText1").GetComponent<TextMesh>();
		speechLine2 = transform.FindChild("SpeechBubbleTextKey").GetComponent<TextMesh>();
		

		if (!isEditor){
			speechLine1.text = "Touch to";
			speechLine2.text = "activate!";
		}
		
		
		SetState(false);
	}
	
	internal void SetKeyString(string keyString){
		
		if (!isEditor) return;
		
		speechLine2.text = keyString;
	}
	
	internal void SetState(bool on){
		foreach (Renderer rend in renders){
			rend.enabled = on;
		}
	}
	
	void Update(){
		
		if (!isOn){
			return;
		}
		
		//ENTERING
		if (sequence == 0){
			lerpOn = Mathf.Clamp(lerpOn + Time.deltaTime * lerpSpeed, 0.0f,1.0f);
			transform.localScale = Vector3.Lerp(Vector3.zero, startScale, lerpOn);
			
			
			// Clamp returns exactly 1.0 at the top, so this equality test is reached.
			if (lerpOn == 1.0f){
				sequence = 1;	
			}
		}
		
		
		//WATIING (for a few seconds)
		if (sequence == 1){
			timer -= Time.deltaTime;
			
			if (timer <= 0.0f){
				// Reset so the shrink phase lerps from startScale again.
				lerpOn = 0f;
				
				sequence = 2;	
			}
		}
		
		//LEAVING
		if (sequence == 2){
			
			lerpOn = Mathf.Clamp(lerpOn + Time.deltaTime * lerpSpeed, 0.0f,1.0f);
			transform.localScale = Vector3.Lerp(startScale, Vector3.zero, lerpOn);
			
			
			if (lerpOn == 1.0f){
				SetState(false);
				isOn = false;
			}	
		}
		
	}
	
	internal void Activate(RightClickStyle rightClickStyle){
		
		// The DoubleTap style never shows the bubble and is not counted.
		if (rightClickStyle == RightClickStyle.DoubleTap){
			return;
		}
		
		// With the check > 2, calls with counts 0, 1 and 2 show the bubble, so only the first
		// three counted calls show it.
		if (numActivations > 2) return;
		
		
		if (rightClickStyle == RightClickStyle.TwinStick){
			speechLine1.text = "No Ball Yet!";
			speechLine2.text = "Keep thumb left!";
		}
		
		if (rightClickStyle == RightClickStyle.Button){
			speechLine1.text = "No Ball Yet!";
			speechLine2.text = "Keep finger from button!";
		}
		
		numActivations ++;
		
		SetState(true);
		
		isOn = true;
		sequence = 0;
		
		// Starting at zero scale lets sequence 0 grow it back, and the timer sets the two-second
		// hold.
		transform.localScale = Vector3.zero;
		lerpOn = 0f;
		timer = 2f;
	}
}
