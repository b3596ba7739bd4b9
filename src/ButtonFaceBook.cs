/*
 * Facebook options button: clicking it opens an IMGUI panel for signing in and turning on progress
 * posting. While the panel is open, every other active button is hidden and remembered so it can
 * be restored later. CustomInit finds or creates the shared SocialControl object, snapshots all
 * ButtonBase objects and builds a GUI matrix for a 1600-wide 16:9 layout. ShowMe and HideMe start
 * a slide between basePosition and offPosition, and Update advances it each frame. OnGUI draws
 * only while drawFacebook is true; TurnOptionsOn sets it and TurnOptionsOff clears it.
 */
using UnityEngine;
using System.Collections.Generic;

using P31RestKit.MiniJSON;

public class ButtonFaceBook : ButtonBase {
	/// <summary>
	/// Local positions the button slides between; offPosition sits yOffset below basePosition, and
	/// both are captured in CustomInit after the offset shift.
	/// </summary>
	protected Vector3 basePosition, offPosition;
	protected Vector3 positionFrom,positionTo;
	protected float hideLerp,hideSpeed=5f;
	
	/// <summary>
	/// isTurningOn becomes true only after a sliding ShowMe, and HideMe requires it, so only a
	/// button shown with the slide can slide away.
	/// </summary>
	protected bool  isMoving, isTurningOn;
	protected SocialControl socialControl;
	public bool instantOn;
	
	public float yOffset = 0.075f;
	/// <summary>
	/// True while the panel is open; Update skips the viability check during that time.
	/// </summary>
	internal bool drawFacebook;
	
	/// <summary>
	/// Snapshot taken in CustomInit; buttons created afterwards are never hidden by TurnOptionsOn.
	/// </summary>
	protected ButtonBase[] buttonBase;
	protected List<ButtonBase> activeButton;
	public GUISkin facebookSkin;
	
	protected Matrix4x4 tMatrix;
	
	public Texture2D facebookLogo;
	public GUIStyle greenButton,greyButton;
	
	public Material buttonFacebookBlank;
	private Material buttonMaterial;
	
	protected AudioSource buttonClick,buttonPurchased;
	
	public bool noOffset, checkForViability;
	
	internal override void CustomInit () {

		// Runs before basePosition is read, so the shifted position becomes the slide's resting
		// point.
		SetUpButtonOffset();
		
		basePosition = transform.localPosition;
		offPosition = basePosition - new Vector3(0, yOffset, 0);
		buttonMaterial = renderer.sharedMaterial;
		
		GameObject socialControlObject = GameObject.Find("SocialControl");
		if(!socialControlObject){
			// Renamed because Instantiate appends "(Clone)", and later lookups by the plain name
			// would not find it.
			socialControlObject = Instantiate(Resources.Load("SocialControl")) as GameObject;
			socialControlObject.name = "SocialControl";
		}
		socialControl = socialControlObject.GetComponent<SocialControl>();
		
		buttonBase = FindObjectsOfType(typeof(ButtonBase)) as ButtonBase[];
		
		// GUI scaling
		float guiTargetAspect = 16.0f / 9.0f;
		float windowAspect = (float)Screen.width / (float)Screen.height;
		// Example on 1024x768: windowAspect 1.333, scaleHeight 1.333, correction (1365.3 - 1024) /
		// 2 = 170.7, so the layout is scaled by 0.853 to 1365 pixels wide and shifted left 170.7
		// to stay centred. On a 16:9 screen scaleHeight is 1 and correction is 0.
		float scaleHeight = guiTargetAspect / windowAspect;
		
		float correction = ((Screen.width * scaleHeight) - Screen.width);
		if(correction !=0){
			correction /= 2f;
		}
		
		Vector3 pos = new Vector3(-correction, 0f, 0f);
		Quaternion quat = Quaternion.Euler(0, 0, 0);
		Vector3 theScale = new Vector3((Screen.width / 1600.0f) * scaleHeight, (Screen.width / 1600.0f) * scaleHeight, 1.0f);
		tMatrix = Matrix4x4.TRS(pos, quat, theScale);
		
		AudioSource[] myAudio =  GetComponents<AudioSource>();
		
		foreach(AudioSource thisAudio in myAudio){
			// Sources are matched by clip name; if no clip matches, the field stays null.
			if(thisAudio.clip.name == "ButtonClick"){
				buttonClick = thisAudio;
			}
			
			if(thisAudio.clip.name == "PurchaseUpgrade"){
				buttonPurchased = thisAudio;
			}
		}
		
		
		if(socialControl.isLoggedIn && socialControl.isPosting){
			renderer.sharedMaterial = buttonFacebookBlank;
		}
		else{
				renderer.sharedMaterial = buttonMaterial;
		}
		
		Deactivate();
	}
	
	
	internal override void ClickedButton () {		
		if(CheckMouseUpFlag()){
			return;
		}
		
		TurnOptionsOn();
	}
	
	
	/// <summary>
	/// Moves the button sideways so the ButtonPosition child lines up with the screen's left edge,
	/// measured at the depth of the camera's height above ButtonPositionCentre. Subclasses that
	/// leave this empty keep their placed position.
	/// </summary>
	protected virtual void SetUpButtonOffset(){
		Transform a = transform.FindChild("ButtonPosition");
		Transform centre = transform.FindChild("ButtonPositionCentre");
		
		Vector3 tmp = Camera.main.ScreenToWorldPoint(new Vector3(0,0,Camera.main.transform.position.y - centre.position.y));
		float centreScreen = tmp.x;
		float offsetx =  centreScreen - a.position.x;
		transform.position += new Vector3(offsetx,0,0);
	}
	
	
	void Update () {
		
		// With checkForViability set, visibility follows the login and posting state every frame,
		// except while the panel is open.
		if(checkForViability && !drawFacebook){
			CheckIfShouldBeActive();
		}
		
		SetButtonStatus();
		
		if(isMoving){
			// The clamp lands hideLerp exactly on 1, which the equality test needs to end the
			// slide; at hideSpeed 5 a slide takes 0.2 seconds.
			hideLerp = Mathf.Clamp(Time.deltaTime * hideSpeed + hideLerp, 0, 1);
			transform.localPosition = Vector3.Lerp(positionFrom,positionTo, hideLerp);
			
			if(hideLerp == 1){
					isMoving = false;
			}
		}
	}
	
	
	internal void HideMe(){
		if(!isTurningOn)
				return;
		if(neverActivate)
				return;
			
		isTurningOn = false;	
		hideLerp = 0;
		isMoving = true;
		positionFrom = basePosition;
		positionTo = offPosition;
	}
	
	internal void ShowMe(){
		
		if(isTurningOn)
				return;
		if(neverActivate)
				return;
			
		// instantOn activates and snaps to basePosition without the slide or isTurningOn.
		if(instantOn){
			Activate();
			transform.localPosition = basePosition;
			return;
		}
		
		Activate();
		
		
		
		transform.position = offPosition;
		mouseUpFlag = true;
		
		isTurningOn = true;
		hideLerp = 0;
		isMoving = true;		
		positionFrom = offPosition;
		positionTo = basePosition;
	}
	
	
	void OnGUI () {
		
		if(!drawFacebook)
				return;
				
		GUI.skin = facebookSkin;
		
		// The rectangles below use the 1600-wide layout; the box is centred on x 800, so it spans
		// 510 to 1090.
		GUI.matrix = tMatrix;
		
		// This local shadows the yOffset field and moves the panel contents down 70 units.
		int yOffset = 70;
		
		float windowWidth = 580;
		float windowHeight = 660;
		
		GUI.Box(new Rect(800- windowWidth /2,20 + yOffset,windowWidth,windowHeight), string.Empty);
		
		float ypos = 290f;
		float yinc = 190f;
		GUI.DrawTexture( new Rect(800 - facebookLogo.width/2,80 + yOffset,facebookLogo.width,facebookLogo.height), facebookLogo );
		int signInPos = 230 + yOffset;
		GUI.Label(new Rect(390,signInPos - 40 ,816,192),"Sign into Facebook!");
		if(socialControl.isLoggedIn){
			// Sign-in toggles: when logged in, a click stores UserLoggedIn 0 and calls
			// TestLoggedIn; otherwise it stores 1 and calls LogIn.
			if(GUI.Button(new Rect(600,signInPos,400,96),"SIGNED IN!",greenButton)){
				buttonClick.Play ();
				PlayerPrefs.SetInt("UserLoggedIn", 0);
				socialControl.TestLoggedIn();
				print("Attempting Logout");
			}	
		}
		else{
			
			if(GUI.Button (new Rect(600,signInPos,400,96), "SIGN IN")){
				buttonClick.Play ();
				PlayerPrefs.SetInt("UserLoggedIn", 1);
				socialControl.LogIn();
			}	
		}
		int postProgressY = 410 + yOffset ;
		
		GUI.Label(new Rect(390,postProgressY - 75 ,816,192),"Post game achievements and \nkeep a record of levels won!");
		if(socialControl.isLoggedIn){
			if(socialControl.isPosting){
				if(GUI.Button(new Rect(600,postProgressY,400,96),"ACTIVE!",greenButton)){
					buttonClick.Play ();
					PlayerPrefs.SetInt("PostToFacebook", 0);
					socialControl.TestLoggedIn();
				}	
			}
			else{
				if(GUI.Button (new Rect(600,postProgressY,400,96), "SHARE PROGRESS!")){
					buttonClick.Play ();
					PlayerPrefs.SetInt("PostToFacebook", 1);
					socialControl.SetUpPosting();
				}	
			}
		}
		else{
			if(GUI.Button (new Rect(600,postProgressY,400,96), "SIGN IN FIRST",greyButton)){
				
			}	
		}
		
		ypos += yinc;
		
		// Checks this button's own visibility first, because TurnOptionsOff restores only the
		// buttons it hid.
		if(GUI.Button(new Rect(600,530 + yOffset, 400, 96), "CONTINUE")){
			buttonClick.Play ();
			CheckIfShouldBeActive();
			TurnOptionsOff();
			
		
		}	
		
	}
	
	
	protected virtual void TurnOptionsOff(){
		
		drawFacebook = false;
		
		if(activeButton!= null){
			for(int i=0;i<activeButton.Count;i++){
				activeButton[i].mouseUpFlag = true;
				activeButton[i].Activate();
			}
		}
		
		
		
	}	
	
	
	/// <summary>
	/// Hides each active button except ButtonFaceBook instances of any subclass, recording them in
	/// a fresh list, then hides this button.
	/// </summary>
	protected virtual void TurnOptionsOn(){
		
		drawFacebook = true;
		
		activeButton = new List<ButtonBase>();
		
		foreach(ButtonBase thisButton in buttonBase){
			
			if(thisButton.isActive == true){
				if(thisButton is ButtonFaceBook){
					continue;
				}
				
				activeButton.Add(thisButton);
				thisButton.Deactivate();
			}
		}
		
		Deactivate();
	}			
		
	
	
	
	// Only activate the Facebook button if we haven't already logged and setup posting.
	internal virtual void CheckIfShouldBeActive(){
		
		bool shouldBeActive = true;
		
		if(!socialControl){
			shouldBeActive = false;
		}
		
		if(socialControl.isLoggedIn && socialControl.isPosting){
			shouldBeActive = false;
		}
		
		if(shouldBeActive){
			Activate();	
		}
		else{
			Deactivate();
		}
		
	}
	
	
	/// <summary>
	/// Does nothing for neverActivate buttons or ones already active; otherwise enables every
	/// MeshRenderer on this object and its children.
	/// </summary>
	public override void Activate (){
		
		if(neverActivate)
				return;
		
		if(isActive == true)
				return;
				
		isActive = true;
		
		
		
		MeshRenderer[] mRenders = GetComponentsInChildren<MeshRenderer>();
		foreach(MeshRenderer mRend in mRenders){
			mRend.enabled = true;
		}
	
	
	}
	
	public override void Deactivate (){
		
		if(isActive == false)
				return;
				
		isActive = false;
		
		MeshRenderer[] mRenders = GetComponentsInChildren<MeshRenderer>();
		foreach(MeshRenderer mRend in mRenders){
			mRend.enabled = false;
		}
	}
	
	
}
