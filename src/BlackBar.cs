/*
 * Slides two child bars, BlackBarTop and BlackBarBottom, along local z between their authored
 * positions and offset end positions, and shows or hides every child renderer. TurnOn enables the
 * renderers and animates both bars back to their authored positions. TurnOff animates the bars out
 * and hides the renderers once the slide completes. Update advances one shared lerp value, so each
 * new call restarts the slide from each bar's current position.
 */
using UnityEngine;

public class BlackBar : MonoBehaviour {
	
	Renderer[]	renders;
	
	float		lerp;
	float		speed;

	GameObject barTop;
	Vector3	barTopStart;
	Vector3	barTopEnd;
	Vector3	barTopLerpStart;
	Vector3	barTopLerpEnd;

	GameObject barBottom;
	Vector3	barBottomStart;
	Vector3	barBottomEnd;
	Vector3	barBottomLerpEnd;
	Vector3	barBottomLerpStart;

	bool		isOn;
	bool		turnOffAfterRun;
	
	void Awake () {
		speed = 5;
		renders = GetComponentsInChildren<Renderer>();
		barTop = transform.FindChild("BlackBarTop").gameObject;
		barTopStart = barTop.transform.localPosition;
		barTopEnd = barTopStart;
		// The top bar's off position is its authored position moved to local z -4; the bottom bar
		// uses z 4.
		barTopEnd.z = -4;
		barTopLerpStart = barTop.transform.localPosition;

		barBottom = transform.FindChild("BlackBarBottom").gameObject;
		barBottomStart = barBottom.transform.localPosition;
		barBottomEnd = barBottomStart;
		barBottomEnd.z = 4;
		barBottomLerpEnd = barBottom.transform.localPosition;

		
		isOn = false;
		SetState(false);
		
	}
	

	void Update () {
		
		if(isOn){
			// At speed 5 a slide lasts about 0.2 seconds; at 60 fps each frame adds about 0.083.
			lerp += Time.deltaTime * speed;
			if(lerp >= 1){
				lerp = 1;
				isOn = false;
				if(turnOffAfterRun){
					SetState(false);
				}
			}
			
			barTop.transform.localPosition = Vector3.Lerp(barTopLerpStart, barTopLerpEnd, lerp);
			barBottom.transform.localPosition = Vector3.Lerp(barBottomLerpStart, barBottomLerpEnd, lerp);

		}
		
	}
	
	internal void TurnOff(){
		lerp = 0;
		isOn = true;
		turnOffAfterRun = true;
		// Starting from the current position lets TurnOff interrupt an unfinished TurnOn without a
		// jump.
		barTopLerpStart = barTop.transform.localPosition;
		barTopLerpEnd = barTopEnd;
		
		barBottomLerpStart = barBottom.transform.localPosition;
		barBottomLerpEnd = barBottomEnd;
	}
	
	internal void TurnOn(){
		lerp = 0;
		isOn = true;
		turnOffAfterRun = false;
		SetState(true);
		
		barTopLerpStart = barTop.transform.localPosition;
		barTopLerpEnd = barTopStart;
		
		barBottomLerpStart = barBottom.transform.localPosition;
		barBottomLerpEnd = barBottomStart;
	}
	
	void SetState(bool on){
		foreach(Renderer r in renders){
			r.enabled = on;		
		}
	}
}
