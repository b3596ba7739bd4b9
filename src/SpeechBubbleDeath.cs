/*
 * Variant of the front-end speech bubble with its own layout and timing. Init caches the bubble's
 * child parts and a reduced scale. SetSpeech sizes the body, borders and corners around the text,
 * then slides the whole bubble sideways by half its width. TurnOnTimed applies the cached scale
 * and offset and starts the talking. Update counts the timer down, stops the face talking once 11
 * seconds or less remain, and dismisses through the base DismissMe, which calls this class's
 * TurnOff.
 */
using UnityEngine;

public class SpeechBubbleDeath : SpeechBubbleFrontEnd {
	
	/// <summary>
	/// Scale applied on each TurnOnTimed. Init sets it from the transform's scale, times 0.75 when
	/// the iPhone bubble is not used or when running in the editor.
	/// </summary>
	private Vector3 localScale;
	/// <summary>
	/// World offset added to the position on each TurnOnTimed, so with (0.02, 0, 0) two calls move
	/// the bubble 0.04 along x.
	/// </summary>
	private Vector3 positionOffset;
	
	void Update () {
	
		// Unlike the base Update, there is no isTimed check and no tap handling, so once the
		// bubble is active only the timer ends it.
		if(! isActive) {
			return;
		}
		
		// Handle Talking
		timer -= Time.deltaTime;
		// The stop point is a fixed 11 seconds left, not half of totalTime, and StopTalking is
		// called on every frame from then until dismissal; for timeOn 15, talking stops after 4
		// seconds.
		if(timer <= 11f) {
			if(myFaceControl) {
				myFaceControl.StopTalking();
			}
		}
		
		if(timer <= 0f) {
			DismissMe();
		}
		
	}
	
	/// <summary>
	/// Unlike the base version, this sets the cached scale and offset directly instead of playing
	/// the on animation, and it leaves button navigation untouched.
	/// </summary>
	internal override void TurnOnTimed(float timeOn, bool canBeTapped) {
		isTimed = true;
		
		timer = timeOn;
		totalTime = timeOn;
		
		if(myFaceControl) {
			myFaceControl.StartTalking();
		} if(myAnimationNode) {
			myAnimationNode.CrossFade(talkAnimation, 0.5f);
		}
		
		transform.localScale = localScale;
		transform.position += positionOffset;
		
		isActive = true;	
	
		canBeDismissed = canBeTapped;
		isReadyToBeDismissed = false;
	}
	
	internal override void Init(bool iPhoneSpeechBubble, Transform parent, Vector3 offsetSize) {
		
		isEditor = IsEditor();
	
		speechOnAnim = "SpeechFrontEndOn";
		speechOffAnim = "SpeechFrontEndOff";
		
		// Captured before the transform changes, so scaleFactor below still reads the unreduced
		// scale; a scale of 1 gives localScale 0.75 but scaleFactor 1.
		localScale = transform.localScale;
		positionOffset = Vector3.zero;
		
		// In the editor the reduced size is used even when an iPhone bubble is requested.
		if(! iPhoneSpeechBubble || isEditor) {
			localScale *= 0.75f;
			positionOffset = new Vector3(0.02f, 0f, 0f);
			
		}
		
		// Each lookup dereferences the found child, so the prefab must contain every one of these
		// named parts.
		speechRoot = transform.FindChild("SpeechBubble").gameObject;
		speechBody = speechRoot.transform.FindChild("SpeechBubbleBody").gameObject;
		speechBorderB = speechRoot.transform.FindChild("SpeechBubbleBorderB").gameObject;
		speechBorderT = speechRoot.transform.FindChild("SpeechBubbleBorderT").gameObject;
		speechBorderL = speechRoot.transform.FindChild("SpeechBubbleBorderL").gameObject;
		speechBorderR = speechRoot.transform.FindChild("SpeechBubbleBorderR").gameObject;
		speechCornerBL = speechRoot.transform.FindChild("SpeechBubbleCornerBL").gameObject;
		speechCornerBR = speechRoot.transform.FindChild("SpeechBubbleCornerBR").gameObject;
		speechCornerTR = speechRoot.transform.FindChild("SpeechBubbleCornerTR").gameObject;
		speechCornerTL = speechRoot.transform.FindChild("SpeechBubbleCornerTL").gameObject;
		
		speechPointer = transform.FindChild("SpeechBubblePointer").gameObject;
		
		renders = GetComponentsInChildren<Renderer>();
		
		myText = transform.FindChild("SpeechBubbleText").GetComponent<TextMesh>();
		
		offsetPosition = offsetSize;
		
		
		myParent = parent;
		
		
		// Hides every renderer gathered above and clears isActive, so the bubble starts invisible.
		SetStateOff();	
		
		scaleFactor = transform.localScale.x;
		
	}
	
	internal override void SetSpeech(string whatSpeech) {
		
		// The scale is reset so the text bounds are measured at scaleFactor, and dividing by it
		// turns world size into local units: 0.6 world wide at scaleFactor 0.5 gives width 1.2.
		// Unlike the base version, the position is not reset to the parent plus offset.
		transform.localScale = new Vector3(scaleFactor, scaleFactor, scaleFactor);
		
		myText.text = whatSpeech;
		
		Bounds textBounds = myText.renderer.bounds;
		
		width = textBounds.max.x - textBounds.min.x;
		width /= scaleFactor;
		
		height = textBounds.max.y - textBounds.min.y;
		height /= scaleFactor;
		
		Vector3 textPos = Vector3.zero;
		myText.transform.localPosition = textPos;
		
		speechBody.transform.localPosition = textPos;
		
		Vector3 bodyScale = Vector3.one;
		bodyScale.z = height;
		bodyScale.x = width;
		
		speechBody.transform.localScale = bodyScale;
		
		// Corners sit at (±width/2, ±height/2); with width 1.2 and height 0.4 the TL corner lands
		// at (0.6, -0.2).
		textPos = Vector3.zero;
		textPos.y -= height/2f;
		textPos.x += width/2f;
		
		speechCornerTL.transform.localPosition = textPos;
		
		textPos = Vector3.zero;
		textPos.y -= height/2f;
		textPos.x -= width/2f;
		
		speechCornerTR.transform.localPosition = textPos;
		
		textPos = Vector3.zero;
		textPos.y += height/2f;
		textPos.x += width/2f;
		
		speechCornerBL.transform.localPosition = textPos;
		
		textPos = Vector3.zero;
		textPos.y += height/2f;
		textPos.x -= width/2f;
		
		speechCornerBR.transform.localPosition = textPos;
		
		speechBorderB.transform.localPosition = speechCornerBR.transform.localPosition;
		bodyScale = Vector3.one;
		bodyScale.x = width;
		speechBorderB.transform.localScale = bodyScale;
		
		speechBorderR.transform.localPosition = speechCornerBR.transform.localPosition;
		bodyScale = Vector3.one;
		bodyScale.z = height;
		speechBorderR.transform.localScale = bodyScale;
		
		speechBorderT.transform.localPosition = speechCornerTL.transform.localPosition;
		bodyScale = Vector3.one;
		bodyScale.x = width;
		speechBorderT.transform.localScale = bodyScale;
		
		speechBorderL.transform.localPosition = speechCornerTL.transform.localPosition;
		bodyScale = Vector3.one;
		bodyScale.z = height;
		speechBorderL.transform.localScale = bodyScale;
		
		// World distance between the bottom and top borders; it is converted to local units below
		// and scaled by 0.8 to lift the bubble above its anchor.
		float bubbleW = speechBorderB.renderer.bounds.max.y - speechBorderT.renderer.bounds.min.y;
		
		textPos = Vector3.zero;
		
		textPos.y = (bubbleW * 0.8f) / scaleFactor;
		
		myText.transform.localPosition = textPos - new Vector3(0f, 0f, 0.1f);
		speechRoot.transform.localPosition = textPos;
		
		// The pointer is first laid at 270 degrees about x, then turned 60 degrees about its own
		// y, then moved onto the TR corner and pulled 0.1 back along its facing.
		speechPointer.transform.localRotation = Quaternion.Euler(270f, 0f, 0f);
		speechPointer.transform.Rotate(0f, 60f, 0f);
		speechPointer.transform.position = speechCornerTR.transform.position;
		
		
		speechPointer.transform.position += speechPointer.transform.forward * -0.1f;
		
		// The BL corner's x is width/2, so the root, pointer and text all move right by half the
		// bubble width, for example 0.6 for width 1.2.
		float shift = speechCornerBL.transform.localPosition.x;
	
		textPos = speechRoot.transform.localPosition;
		textPos.x += shift;
		speechRoot.transform.localPosition = textPos;
		
		textPos = speechPointer.transform.localPosition;
		textPos.x += shift;
		speechPointer.transform.localPosition = textPos;
		
		textPos = myText.transform.localPosition;
		textPos.x += shift;
		myText.transform.localPosition = textPos;
		
		transform.localScale = bodyScale;
		
	}
	
	/// <summary>
	/// Plays the off animation at double speed; unlike the base TurnOff, it does not re-enable
	/// button navigation.
	/// </summary>
	internal override void TurnOff() {
		if(isActive == false) {
			return;
		}
		animation.Play(speechOffAnim);
		animation[speechOffAnim].speed = 2f;
		isActive = false;
	}
}
