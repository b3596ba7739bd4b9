/*
 * Speech bubble that pops up, holds and shrinks away. Init must run first: it caches the child
 * renderers, the starting scale and both text meshes, then hides the bubble. Activate restarts the
 * sequence Update steps through: grow from zero over 0.2 seconds, hold 2 seconds, shrink over 0.2
 * seconds, then turn the renderers off.
 */
using UnityEngine;

public class ButtonInfoBubble : ObjectBase {
	
	Renderer[] renders;
	bool isOn;
	float lerpOn,lerpSpeed;
	int sequence;
	float timer;
	Vector3 startScale;
	TextMesh speechLine1, speechLine2;
	
	bool isEditor;
	
	internal void Init(){
		
		isEditor = IsEditor();
		
		
		renders = transform.GetComponentsInChildren<Renderer>();
		
		startScale = transform.localScale;
		lerpSpeed = 5;
		
		speechLine1 = transform.FindChild("SpeechBubbleText1").GetComponent<TextMesh>();
		speechLine2 = transform.FindChild("SpeechBubbleTextKey").GetComponent<TextMesh>();
		
		// When IsEditor() is false the text is fixed, and SetKeyString changes nothing.
		if(!isEditor){
			speechLine1.text = "Touch to";
			speechLine2.text = "activate!";
		}
		
		SetState(false);
	}
	
	
	internal void SetKeyString(string keyString){
		
		if(!isEditor)
				return;
		
		speechLine2.text = keyString;	
	}
	
	internal void SetState(bool on){
		
		foreach(Renderer r in renders){
			r.enabled = on;
		}
		
	}
	
	void Update () {
		if(!isOn)
				return;
		
		if(sequence == 0){
			lerpOn = Mathf.Clamp(lerpOn + Time.deltaTime*lerpSpeed,0,1);
			transform.localScale = Vector3.Lerp(Vector3.zero,startScale,lerpOn);
			
			if(lerpOn == 1){
					sequence = 1;
			}
		}
		
		// Stages are separate ifs, so a finished stage hands over to the next within the same
		// frame.
		if(sequence == 1){
			
			timer -= Time.deltaTime; 
			if(timer <= 0){
					lerpOn = 0;
					sequence = 2;
			}
		}
		
		if(sequence == 2){
			lerpOn = Mathf.Clamp(lerpOn + Time.deltaTime*lerpSpeed,0,1);
			transform.localScale = Vector3.Lerp(startScale, Vector3.zero, lerpOn);
			
			if(lerpOn == 1){
					SetState(false);
					isOn = false;
			}
		}
	}
	
	internal void Activate(){
		
		SetState(true);
		isOn = true;
		sequence = 0;
		transform.localScale = Vector3.zero;
		lerpOn = 0;
		timer = 2;
	}
}
