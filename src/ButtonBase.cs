/*
 * Turns an object with a collider into a button that reads input every frame. On devices it
 * raycasts each touch against the collider and tracks state per finger ID; in the editor it
 * follows the left mouse button. Both paths stop while the button is inactive, paused or the
 * TransitionWipe is on, and both advance the scale animation first. Clicks reach subclasses
 * through ClickedButton, while RollOver, RollOff and Highlighted swap materials. Init runs from
 * Start unless manualInitialize is set, and must come before input is read because it sets
 * isActive, the finger arrays and the audio and wipe lookups.
 */
using UnityEngine;

public class ButtonBase : ObjectBase {
	protected bool mouseDown;
	protected bool mouseDown0;
	protected bool mouseHit;
	protected bool isEditor;
	public float iPhoneScale = 1.0f;
	public Vector3 iPhoneOffset = new Vector3(0,0,0);
	public Vector3 iPhoneLocalOffset = new Vector3(0,0,0);
	internal bool isActive;
	protected TransitionWipe fadePlane;
	protected bool isInitialized;
	public Material deactivatedMaterial;
	public Material mouseDownMaterial;
	internal Material startMaterial;
	internal bool rolledOver;
	protected float scaleLerp;
	protected float scaleSpeed;
	protected bool scaleDown;
	protected bool scaleUp;
	protected bool isAnimating; 
	internal Vector3 nominalScale;	
	public Transform animationNode;
	protected TextMesh myText;
	protected bool requiresMouseUp;
	internal bool wasClicked;
	protected AudioControl audioControl;
	public bool manualInitialize;
	public bool playSounds;
	public bool immediateClick;
	bool isPaused;
	
	/// <summary>
	/// Finger IDs at or above this value are ignored, and every per-finger array has this length.
	/// </summary>
	protected int maxFingerIDs = 10;
	protected bool[] clickDownID;
	protected bool[] clickDownID0;
	/// <summary>
	/// Raised for a finger that touched outside the collider or already fired an immediate click,
	/// and cleared only when that finger lifts, so sliding onto the button never clicks it.
	/// </summary>
	protected bool[] clickDownUpFlag;
	protected bool[] clickIsClicked;
	internal bool mouseUpFlag;
	
	public bool disableIfIOS;
	public bool disableIfEditor;
	
	internal bool neverActivate;
	internal bool highLighted;
	internal bool promptForUnlock;
	
	internal ButtonNavObject buttonNavObject;
	
	public bool enableYClick;
	// Use this for initialization
	void Awake () {
		isEditor = IsEditor();
		// The iPhone scale and offsets are applied once, and only when IsEditor and IsIphone both
		// return true.
		if (isEditor && IsIphone()) {
			transform.localScale *= iPhoneScale;
			transform.position += iPhoneOffset;
			transform.localPosition += iPhoneLocalOffset;	
		}
		// neverActivate makes Update, Activate and GreyOut return early, so these buttons stay
		// hidden and ignore input even after Init sets isActive.
		if (disableIfIOS && !isEditor) {
			neverActivate = true;
			Deactivate();
		} 
		if (disableIfEditor && isEditor) {
			neverActivate = true;
			Deactivate();
		} 
		if (renderer) {
			// Kept as the resting material that RollOff and Highlighted restore.
			startMaterial = renderer.sharedMaterial;
		}
		
		buttonNavObject = gameObject.GetComponent<ButtonNavObject>();
	}
	
	// Use this for initialization
	void Start () {
		if (!manualInitialize) {	
			Init ();
		}
	}
	
	virtual internal void Init () {
		// This guard makes a manual Init followed by Start, or any repeated call, run the body
		// only once.
		if (isInitialized) {
			return;
		}
		isInitialized = true;
		isEditor = IsEditor();
		rolledOver = false;
		isActive = true;
		fadePlane = Camera.main.GetComponentInChildren<TransitionWipe>();
		
		if (!animationNode) {
			animationNode = transform;
		}
		
		nominalScale = animationNode.localScale;
		isAnimating = false;	
		scaleDown = false;
		scaleUp = false;
		scaleSpeed = 5.0f;
		scaleLerp = 0.0f;
		myText = gameObject.GetComponent<TextMesh>();
		
		// This runs before audioControl is assigned, so overrides must not play sounds here.
		CustomInit();	
		
		GameObject audioController = GameObject.Find("AudioControl");
		// Creates the shared AudioControl from Resources when none exists, and names it so the
		// next button's Find reuses it instead of making another.
		if (!audioController) {
			audioController = Instantiate(Resources.Load("AudioControl")) as GameObject; 
			audioController.name = "AudioControl";
		}
		audioControl = audioController.GetComponent<AudioControl>();	
		audioControl.Init();
		
        clickDownID = new bool[maxFingerIDs];
		clickDownID0 = new bool[maxFingerIDs];
		clickDownUpFlag = new bool[maxFingerIDs];
		clickIsClicked = new bool[maxFingerIDs];
		
	}
	
	virtual internal void CustomInit () {
		
	}
	
	// Update is called once per frame
	void Update () {
		if (neverActivate) {
			return;
		}
		SetButtonStatus();
	}
	
	internal void SetButtonStatus () {
		
		if (!isEditor) {
			SetButtonStatusIOS();			
		}
		else {
			SetButtonStatusEditor();
		}
	}
	
	internal bool CheckMouseUpFlag () {
		
		// Once mouseUpFlag is raised it stays true until every touch, or in the editor the left
		// button, is released, and the device path ignores input meanwhile.
		if (isEditor) {
			if (!Input.GetMouseButton(0)) {
				mouseUpFlag = false;					
			}		
		} else {
			if (Input.touchCount == 0) {
				mouseUpFlag = false;
			}
		}
		return mouseUpFlag;
	}
	
	internal void SetButtonStatusIOS () {
		if (!isActive) {
			return;
		}
		
		// The animation advances before the wipe and pause checks, so it keeps playing during a
		// wipe or pause.
		if (isAnimating) {
			UpdateAnimation();
		}
		
		if (fadePlane && fadePlane.isOn) {
			return;
		}
		
		if (isPaused) {
			return;
		}
		
		if (CheckMouseUpFlag()) {
			return;
		}
		
		bool touch;
		
		mouseDown = false;		
		if (Input.touchCount > 0) {
			mouseDown = true;	
		}
		Touch touchInfo;
		Ray ray;
		touch = false;
		RaycastHit hit;
		
		// Only the first five touches are read.
		int totalNumTouches = Mathf.Clamp(Input.touchCount, 0, 5);
		// These are rebuilt each frame so they hold only this frame's touches, while the previous
		// frame's array survives as clickDownID0.
		clickDownID = new bool[maxFingerIDs];
		clickIsClicked = new bool[maxFingerIDs];
		
	    for (int i = 0; i < totalNumTouches; i++) {
			touchInfo = Input.touches[i];
			if (touchInfo.fingerId >= maxFingerIDs) {
				continue;	
			}
			clickIsClicked[touchInfo.fingerId] = true;
			ray = Camera.main.ScreenPointToRay(touchInfo.position);
			if (collider.Raycast(ray, out hit, 100.0f))
			{	
				clickDownID[touchInfo.fingerId] = true;
				touch = true;
				wasClicked = true;
			} else {
				clickDownUpFlag[touchInfo.fingerId] = true;	
			}
		}
	
		
		// Without immediateClick, a finger clicks when it was on the button last frame and is gone
		// this frame with no up flag. A finger that slides off has its flag set in the loop above
		// first, so only lifting the finger over the button clicks.
		for (int i = 0; i < maxFingerIDs; i++) {
			if (!immediateClick) {
				if (clickDownID0[i] == true && clickDownID[i] == false && clickDownUpFlag[i] == false) {
					if (playSounds) {
								audioControl.PlaySound(AudioAsset.buttonClick);	
					}
					ClickedButton(i);
				}
			} else {
				// An immediate click fires on the first frame a finger hits the button, and the up
				// flag then stops it repeating while the finger stays down.
				if (clickDownID[i] == true && clickDownUpFlag[i] == false) {
					if (playSounds) {
								audioControl.PlaySound(AudioAsset.buttonClick);	
					}
					ClickedButton(i);
					clickDownUpFlag[i] = true;
				}
			}
			
			if (clickDownID[i] == true && clickDownUpFlag[i] == false && rolledOver == false) {
				if (playSounds) {
								audioControl.PlaySound(AudioAsset.buttonClick);	
					}
				RollOver(i);	
			}
		}
		
		// Lifting a finger clears its up flag, ready for that finger's next press.
		for (int i = 0; i < maxFingerIDs; i++) {
			if (clickIsClicked[i] == false) {
				clickDownUpFlag[i] = false;	
			}
		}
        
		if (!touch) {
			if (rolledOver) {
				RollOff();
			}
			wasClicked = false;
		}
       		
		// Keeping the reference is enough, because the next frame allocates new arrays before
		// writing.
		clickDownID0 = clickDownID;
	}
	
	internal void SetButtonStatusEditor () {
		if (!isActive) {
			return;
		}
		
		if (isAnimating) {
			UpdateAnimation();
		}
		
		if (fadePlane && fadePlane.isOn) {
			return;
		}
		
		if (isPaused) {
			return;
		}
		Ray ray = new Ray();
		mouseDown = Input.GetMouseButton(0);
		ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        // mouseHit is refreshed only while the button is held, so on the release frame it still
        // holds the hit from the last held frame.
        if (mouseDown) {
			mouseHit = false;
	        RaycastHit hit;
			if (collider.Raycast(ray, out hit, 100.0f)) {
				mouseHit = true;	
			}
			// A press that starts off the button sets requiresMouseUp, which blocks rollover and
			// clicks until release, so dragging onto the button does nothing.
			if (!wasClicked) {
				if (!mouseHit) {
					requiresMouseUp = true;
				}
			}
		}
		if (mouseDown && !rolledOver && mouseHit) {
			if (!requiresMouseUp) {
				wasClicked = true;
				if (playSounds) {
						audioControl.PlaySound(AudioAsset.buttonClick);	
				}
				RollOver(0);
			}
				
		}
		if (rolledOver) {
			if (!mouseDown) {
				RollOff();	
			}
			if (!mouseHit) {
				RollOff();
			}
		}
		
		// just clicked
		if (mouseDown && immediateClick && mouseHit) {
			if (!requiresMouseUp) {
				if (playSounds) {
						audioControl.PlaySound(AudioAsset.buttonClick);	
				}
				ClickedButton(0);
				requiresMouseUp = true;
			}
		}
		
		// mouse was released
		if (!mouseDown && !immediateClick) {
			if (mouseDown0) {
				if (mouseHit) {
					if (!requiresMouseUp) {
						if (playSounds) {
								audioControl.PlaySound(AudioAsset.buttonClick);	
						}
						ClickedButton(0);
					}
				}
			}
		}
		
		// The Cloak input clicks whatever the pointer is doing, but only after the wipe and pause
		// checks have passed.
		if (enableYClick) {
			if (Input.GetButtonDown("Cloak")) {
				ClickedButton(0);	
			}
		}
		mouseDown0 = mouseDown;
		// Releasing the button resets the press state for the next press.
		if (!mouseDown) {
			mouseHit = false;
			requiresMouseUp = false;
			wasClicked = false;
		}
	}
	
	virtual internal void RollOver (int buttonTouchID) {
		renderer.sharedMaterial = mouseDownMaterial;
		rolledOver = true;
	}
	virtual internal void RollOff () {
		if (buttonNavObject) {
			Highlighted(buttonNavObject.highlighted);
		} else {
			renderer.sharedMaterial = startMaterial;	
		}
		rolledOver = false;
	}
	/// <summary>
	/// Subclasses override one of the two overloads, and by default the indexed overload forwards
	/// to this one.
	/// </summary>
	virtual internal void ClickedButton () {
	}
	virtual internal void ClickedButton (int buttonTouchID) {
		ClickedButton();
			
	}
	
	/// <summary>
	/// Stops input and hides every child MeshRenderer; Activate reverses both unless neverActivate
	/// is set.
	/// </summary>
	virtual public void Deactivate () {
		isActive = false;
		MeshRenderer[] themeshrenderers=GetComponentsInChildren<MeshRenderer>();
		foreach (MeshRenderer themr in themeshrenderers) {
			themr.enabled=false;
		} 
	}
	
	virtual internal void Highlighted (bool on) {
		highLighted = on;
		if (highLighted) {
			renderer.sharedMaterial = mouseDownMaterial;	
		} else {
			renderer.sharedMaterial = startMaterial;	
		}
	}
	virtual public void Activate () {
		if (neverActivate) {
			return;
		}
		isActive = true;
		MeshRenderer[] themeshrenderers=GetComponentsInChildren<MeshRenderer>();
		foreach (MeshRenderer themr in themeshrenderers) {
			themr.enabled=true;
		} 
	}
	/// <summary>
	/// scaleDown shrinks animationNode from nominalScale to zero, then scaleUp grows it back. At
	/// scaleSpeed 5 each half takes about 0.2 seconds. This runs only from the status methods, so
	/// the animation stalls while the button is inactive.
	/// </summary>
	void UpdateAnimation () {
		if (scaleDown) {
			scaleLerp += Time.deltaTime * scaleSpeed;	
			if (scaleLerp >= 1) {
				scaleLerp = 0f;
				scaleUp = true;
				scaleDown = false;
				animationNode.localScale = new Vector3(0,0,0);
				return;
			} else {
				animationNode.localScale = Vector3.Lerp(nominalScale, new Vector3(0f, 0f, 0f), scaleLerp);
			}
		}
		
		if (scaleUp) {
			scaleLerp += Time.deltaTime * scaleSpeed;	
			if (scaleLerp >= 1) {
				scaleUp = false;
				scaleDown = false;
				animationNode.localScale = nominalScale;
				isAnimating = false;
			} else {
				animationNode.localScale = Vector3.Lerp(new Vector3(0f, 0f, 0f), nominalScale, scaleLerp);
			}	
		}
	}
	
	internal void AnimateMe () {
		isAnimating = true;
		animationNode.localScale = nominalScale;
		scaleDown = true;
		scaleLerp = 0;
	}
	
	/// <summary>
	/// This skips the shrink half and only grows the button from zero.
	/// </summary>
	internal void FlashMe () {
		if (!isActive) {
			return;	
		}
		
		if (animationNode) {
			isAnimating = true;
			animationNode.localScale = new Vector3(0, 0, 0);
			scaleUp = true;
			scaleLerp = 0;
		}
	}
	
	/// <summary>
	/// Stops input but leaves rendering and material unchanged.
	/// </summary>
	internal virtual void Disable () {
		isActive = false;
	}
	
	/// <summary>
	/// Keeps the button visible, shown with deactivatedMaterial at nominalScale.
	/// </summary>
	internal virtual void GreyOut () {
		if (neverActivate) {
			return;
		}
		isActive = false;
		renderer.enabled = true;
		renderer.sharedMaterial = deactivatedMaterial;
		animationNode.localScale = nominalScale;
	}
	
	/// <summary>
	/// Pausing blocks input only, and the animation still advances.
	/// </summary>
	internal void Pause (bool pauseOn) {
		isPaused = pauseOn;	
	}
	/// <summary>
	/// Hides child meshes without changing isActive, so an active button still reacts to input.
	/// </summary>
	virtual public void DisableRender () {
		MeshRenderer[] themeshrenderers=GetComponentsInChildren<MeshRenderer>();
		foreach (MeshRenderer themr in themeshrenderers) {
			themr.enabled=false;
		} 
	}
}
