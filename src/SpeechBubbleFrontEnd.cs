/*
 * Base speech bubble that stretches a body, four borders and four corners around a TextMesh and
 * shows it over a parent transform. Init must run first: it caches the child parts, renderers,
 * button navigation objects and animation names, then hides the bubble. SetSpeech lays the bubble
 * out for the given text. TurnOnTimed then shows it, starts the speaker's talk animation and may
 * block button navigation until dismissal. Update counts the timer down, stops the talking
 * partway, and dismisses on timeout or on a fresh tap, with TurnOff restoring navigation.
 */
using UnityEngine;

public class SpeechBubbleFrontEnd : ObjectBase {

	/// <summary>
	/// Transform the bubble follows; SetSpeech places the bubble at its position plus
	/// offsetPosition.
	/// </summary>
	protected Transform myParent;
	/// <summary>
	/// Text size in local units (world size divided by scaleFactor), set by SetSpeech.
	/// </summary>
	protected float width;
	protected float height;
	
	internal Vector3 offsetPosition;
	protected Renderer[] renders;
	
	internal bool isActive = false;
	
	protected TextMesh myText;
	
	protected GameObject speechPointer;
	protected GameObject speechRoot;
	protected GameObject speechBody;
	protected GameObject speechBorderB;
	protected GameObject speechBorderT;
	protected GameObject speechBorderL;
	protected GameObject speechBorderR;
	protected GameObject speechCornerBL;
	protected GameObject speechCornerBR;
	protected GameObject speechCornerTR;
	protected GameObject speechCornerTL;
	
	/// <summary>
	/// Chooses which side the pointer and bubble lean toward in SetSpeech; any other value leaves
	/// the pointer unrotated and the x offset at 0.
	/// </summary>
	public SpeechBubblePosition speechBubblePosition;
	
	internal PlayerFaceControl myFaceControl;
	
	internal Animation myAnimationNode;
	
	internal string talkAnimation;
	internal string stopTalkAnimation;
	
	/// <summary>
	/// isTimed gates Update, and timer counts down in seconds from totalTime.
	/// </summary>
	protected bool isTimed;
	protected float timer;
	protected float totalTime;
	
	protected float scaleFactor;
	
	internal bool canBeDismissed = false;
	/// <summary>
	/// Set only after a frame with no press, so a press already held when the bubble opens cannot
	/// dismiss it.
	/// </summary>
	protected bool isReadyToBeDismissed;
	protected bool mouseDown;
	
	protected bool isEditor;
	
	protected string speechOnAnim;
	protected string speechOffAnim;
	
	public bool useMediumSize = false;
	
	/// <summary>
	/// When set, talking stops at overideTalkStopTimer seconds left instead of at half of
	/// totalTime.
	/// </summary>
	internal bool overideTalkStop = false;
	internal float overideTalkStopTimer;
	public Character whichCharacter;
	
	/// <summary>
	/// When set, a tappable bubble leaves button navigation active.
	/// </summary>
	public bool noNavDisable = false;
	
	/// <summary>
	/// Every ButtonNavObject found during Init; objects created later are neither disabled nor
	/// restored.
	/// </summary>
	private ButtonNavObject[] buttonNavs;
	
	/// <summary>
	/// Needs Init to have filled renders; hides or shows every child renderer without playing any
	/// animation.
	/// </summary>
	public void SetStateOff() {
		foreach(Renderer r in renders) {
			r.enabled = false;
		}
		isActive = false;	
	}
	
	public void SetStateOn() {
		foreach(Renderer r in renders) {
			r.enabled = true;
		}
		isActive = true;	
	}

	
	internal virtual void TurnOnTimed(float timeOn, bool canBeTapped) {
		isTimed = true;
		
		timer = timeOn;
		totalTime = timeOn;
		
		if(myFaceControl) {
			myFaceControl.StartTalking();
		} if(myAnimationNode) {
			myAnimationNode.CrossFade(talkAnimation, 0.5f);
		}
		
		animation.Play(speechOnAnim);
		isActive = true;
	
		canBeDismissed = canBeTapped;
		isReadyToBeDismissed = false;
		
		// Navigation stays disabled until TurnOff re-enables all cached navs.
		if(canBeDismissed && ! noNavDisable) {
			// disable nav;
			foreach(ButtonNavObject b in buttonNavs) {
				b.TempDisable(true);	
			}
		}
		
		
	}
	
	/// <summary>
	/// Does nothing when already active, and starts no timer, so Update ignores the bubble until
	/// TurnOnTimed is called.
	/// </summary>
	internal void TurnOn() {
		if(isActive) {
			return;
		}
		
		animation.Play(speechOnAnim);
		isActive = true;
	}
	
	internal virtual void TurnOff() {
		if(isActive == false) {
			return;
		}
		animation.Play(speechOffAnim);
		isActive = false;
		
		// Re-enables every cached nav, even after a bubble that never disabled them.
		foreach(ButtonNavObject b in buttonNavs) {
			b.TempDisable(false);
		}
	}
	
	internal virtual void Init(bool iPhoneSpeechBubble, Transform parent, Vector3 offsetSize) {
		
		isEditor = IsEditor();
		
		buttonNavs = (ButtonNavObject[])UnityEngine.Object.FindObjectsOfType(typeof(ButtonNavObject));
	
		speechOnAnim = "SpeechFrontEndOn";
		speechOffAnim = "SpeechFrontEndOff";
		
		// The editor keeps the default names; on iPhone the medium names replace the iPhone ones
		// when useMediumSize is set.
		if(!isEditor && IsIphone()) {
			speechOnAnim = "SpeechFrontEndOnIphone";
			speechOffAnim = "SpeechFrontEndOffIphone";
			
			if(useMediumSize) {
				speechOnAnim = "SpeechFrontEndOnMedium";
				speechOffAnim = "SpeechFrontEndOffMedium";
			}
			
		}
		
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
		
		
		SetStateOff();	
		
		// SetSpeech resets the transform to this uniform scale before measuring the text.
		scaleFactor = transform.localScale.x;
		
		// Pitch keeps its existing value for characters other than these two.
		if(audio) {
			audio.volume = 0.5f;
			if(whichCharacter == Character.Odd) {
				audio.pitch = 1.75f;	
			} if(whichCharacter == Character.Vitelli) {
				audio.pitch = 1.25f;
			}
		}
		
	}
	
	internal virtual void SetSpeech(string whatSpeech) {
		
		transform.localScale = new Vector3(scaleFactor, scaleFactor, scaleFactor);
		
		myText.text = whatSpeech;
		
		// The bubble is repositioned only here, so it follows the parent only when SetSpeech is
		// called again.
		transform.position = myParent.position + offsetPosition;
		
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
		
		// For corners, x is +width/2 for TL and BL and y is -height/2 for TL and TR; for width 2
		// and height 1, TL sits at (1, -0.5) and BR at (-1, 0.5).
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
		
		// Each border shares a corner's origin and is stretched along x by width or along z by
		// height, matching the body's x and z scale.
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
		
		// World distance across the top and bottom borders; dividing by scaleFactor gives local
		// units, and 0.8 of that raises the bubble above the anchor.
		float bubbleW = speechBorderB.renderer.bounds.max.y - speechBorderT.renderer.bounds.min.y;
		
		textPos = Vector3.zero;
		
		textPos.y = (bubbleW * 0.8f) / scaleFactor;
		
		if(speechBubblePosition == SpeechBubblePosition.Right) {
			// Horizontal offset from the border bounds, in world units. Right uses +bubbleP with a
			// 30-degree pointer turn, and Left mirrors both.
			float bubbleP = speechBorderL.renderer.bounds.max.x - speechBorderR.renderer.bounds.min.x;
			speechPointer.transform.localRotation = Quaternion.Euler(270f, 0f, 0f);
			speechPointer.transform.Rotate(0f, 30f, 0f);
			textPos.x = bubbleP;
		} if(speechBubblePosition == SpeechBubblePosition.Left) {
			float bubbleP = speechBorderL.renderer.bounds.max.x - speechBorderR.renderer.bounds.min.x;
			speechPointer.transform.localRotation = Quaternion.Euler(270f, 0f, 0f);
			speechPointer.transform.Rotate(0f, -30f, 0f);
			textPos.x = -bubbleP;
		}
		
		// The text is offset 0.1 toward negative z from the bubble root.
		myText.transform.localPosition = textPos - new Vector3(0f, 0f, 0.1f);
		speechRoot.transform.localPosition = textPos;
		
		
	}
	
	
	
	void Update () {
	
		if(! isActive) {
			return;
		}
		
		if(! isTimed) {
			return;
		}
		
		// A frame without a press arms dismissal; a later press then dismisses the bubble and
		// skips the timer for that frame.
		if(canBeDismissed) {
			SetMouseStatus();
			if(! mouseDown) {
				isReadyToBeDismissed = true;
			}
			
			if(mouseDown && isReadyToBeDismissed) {
				DismissMe();
				return;
			}
		}
		
		// Handle Talking
		timer -= Time.deltaTime;
		// For timeOn 4, talking stops once the timer reaches 2, and StopTalking and the cross-fade
		// repeat on every later frame until dismissal.
		if(! overideTalkStop) {
			if(timer <= totalTime/2f) {
				if(myFaceControl) {
					myFaceControl.StopTalking();
				} if(myAnimationNode) {
					myAnimationNode.CrossFade(stopTalkAnimation, 0.5f);
				}
			}
		} else {
			if(timer <= overideTalkStopTimer) {
				if(myFaceControl) {
					myFaceControl.StopTalking();
				} if(myAnimationNode) {
					myAnimationNode.CrossFade(stopTalkAnimation, 0.5f);
				}
			}
		}
		
		if(timer <= 0f) {
			DismissMe();
		}
		
	}
	
	/// <summary>
	/// The virtual TurnOff runs first, so a subclass override decides the off animation and whether
	/// navigation returns; the flags cleared here then stop Update.
	/// </summary>
	internal virtual void DismissMe() {
		
		if(! isActive) {
			return;
		}
		
		TurnOff();
		
		isActive = false;
		isTimed = false;
		if(myFaceControl) {
			myFaceControl.StopTalking();
		} if(myAnimationNode) {
			myAnimationNode.CrossFade(stopTalkAnimation, 0.5f);
		}
	}
	
	/// <summary>
	/// In the editor, a held mouse button or Action/Return pressed this frame counts as a press; on
	/// a device, any touch present counts, whatever its phase.
	/// </summary>
	private void SetMouseStatus() {
		mouseDown = false;
		if(isEditor) {
			if(Input.GetMouseButton(0) || Input.GetButtonDown("Action") || Input.GetButtonDown("Return")) {
				mouseDown = true;
			}
		} else {
			if(Input.touches.Length > 0) {
				
				mouseDown = true;
			}
		}
	}
}
