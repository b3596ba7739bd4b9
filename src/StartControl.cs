/*
 * Drives the front-end scene. Awake finds and wires the host, player, gate, buttons and speech
 * bubbles, shifts the menu buttons to the screen edge, and picks a long or short step list from
 * the StartCutscene preference. Until BeginIntro is called, Update only shows the host's greeting
 * after a short delay and activates the crystal once. After BeginIntro, Update calls the delegate
 * at index stateMachine every frame. Each step advances stateMachine itself, and timed steps share
 * the single timer field, so a value set by one step is the wait drained by a later step.
 */
using UnityEngine;

public class StartControl : ObjectBase {
	private float waveTime;
	private bool hasWaved;
	
	private Animation playerStart;
	private float fidgetTimer;
	
	public float beginDelay=3f;
	
	private AudioControl audioControl;
	
	/// <summary>
	/// Signature of each step in functionList; the current step runs once per frame and decides
	/// itself when to advance.
	/// </summary>
	delegate void StateFunction();
	
	/// <summary>
	/// Step list chosen in Awake; when stateMachine reaches its Length, Update stops calling steps.
	/// </summary>
	private StateFunction[] functionList;
	private int stateMachine;
	
	private SpeechBubbleFrontEnd hostSpeech;
	private SpeechBubbleStatic playerSpeech;
	
	private bool beginIntro;
	
	private bool userCanClick;
	/// <summary>
	/// Input this frame and last frame; WaitForSpeech advances only on a press edge, so a touch
	/// held across frames is not a new press.
	/// </summary>
	private bool mouseDown;
	private bool mouseDown0;
	
	private bool isEditor;
	
	private ButtonBase startButton;
	private ButtonBase optionsButton;
	private ButtonQuit quitButton;
	private ButtonFacebookStart buttonFaceBook;
	
	private Renderer buttonsShadow;
	
	/// <summary>
	/// Shared countdown in seconds: one step sets it and the next timed step drains it.
	/// </summary>
	private float timer;
	
	private Animation frontGate;
	
	private Animation thePlayer;
	private Animation theHost;
	
	private TransitionWipe fadePlane;
	
	private bool showStartCutscene;
	
	private PlayerFaceControl hostFaceControl;
	private PlayerFaceControl playerFaceControl;
	/// <summary>
	/// Seconds Update waits before showing the greeting; at 60 frames per second, 0.8 is about 48
	/// frames.
	/// </summary>
	private float timeBeforeInitialSpeech = 0.8f;
	/// <summary>
	/// Also set when BeginIntro fires first, which skips the greeting altogether.
	/// </summary>
	private bool shownInitialSpeech;
	
	private AchievementsControl achievementsControl;
	
	private ButtonBase[] buttonBase;
	
	private PrizesDog prizesDog;
	
	private NotificationControl notificationControl;
	
	private CrystalControl crystalControl;
	/// <summary>
	/// When set, Update never activates the crystal.
	/// </summary>
	internal bool disableCrystal;
	/// <summary>
	/// Keeps Update to a single activation attempt per scene.
	/// </summary>
	private bool activatedCrystal;

	void Awake () {
		
		// Every ButtonBase is disabled while the scene is wired, then reactivated near the end of
		// Awake.
		buttonBase = (ButtonBase[])FindObjectsOfType(typeof(ButtonBase));
		foreach ( ButtonBase aBase in buttonBase ){
			aBase.Disable();	
		}
		
		isEditor = IsEditor();
		if(!isEditor){
			string model = SystemInfo.deviceModel;
			model = model.ToLowerInvariant();
		}
		
		GetAudioControl();
		
		LevelList levelList = Camera.main.GetComponent<LevelList>();
		levelList.InitSaveData();
	
		
		showStartCutscene = true;
		// A stored 1 selects the short sequence; LoadLevel0 writes that value, so the long
		// sequence plays only while the preference is unset or not 1.
		if(PlayerPrefs.GetInt("StartCutscene")==1){
			showStartCutscene = false;
		}
		
		stateMachine = 0;
		if(showStartCutscene){
			// Each speech is followed by a wait for the bubble to close, a stand pose, and a
			// CountTime that drains the 0.2 seconds the wait step left in timer.
			functionList = new StateFunction[]{
				HostIntroSpeech,	// The host says some stuff, like 'hi there'
				WaitForHostSpeech,	// wait for the speech to stop
				HostPlayStand,	// host goes to stand
				CountTime,		// host stands for a little bit
				
				HostSpeechMeetBob,	// host says 'meet bob'
				WaitForHostSpeech,	// wait for the speech to stop
				HostPlayStand,	
				CountTime,		
					
				PlayerSaysWoo, // player does wave
				WaitForSpeech,	// wait for speech end
				
				CountTime,		// host is as still as a statue for a little bit
				
				HostSpeechLetsWinPrizes,	// Host says stuff about winning prizes
				WaitForHostSpeech,	// wait for the speech to stop
				HostPlayStand,	
				CountTime,		
				
				PlayerEnterMaze,	// player runs toward maze and opens the gate
				CountTime,			// wait a little for bob
				OpenGate,			// open the gate
				WaitAndLoadLevel0,	// wait a bit then load the next level
				LoadLevel0
			};
		}
		else{
			// Short sequence; timer starts at 0, so PlayerEnterMazeQuick fires on the first frame
			// after BeginIntro.
			functionList = new StateFunction[]{
				PlayerEnterMazeQuick,	// player runs toward maze and opens the gate
				CountTime,			// wait a little for bob
				OpenGate,			// open the gate
				WaitAndLoadLevel0,	// wait a bit then load the next level
				LoadLevel0
			};
		}
		
		theHost = GameObject.Find("HostStart").GetComponentInChildren<Animation>();
		hostFaceControl = theHost.GetComponentInChildren<PlayerFaceControl>();
		GameObject theHostObj = GameObject.Find("HostStart");
		
		// New movable host speech bubble
		hostSpeech = GameObject.Find("HostSpeech").GetComponent<SpeechBubbleFrontEnd>();
		// The bubble follows the host transform at this offset and is handed the host's face
		// control, animation and clip names.
		hostSpeech.Init(IsIphone(), theHostObj.transform, new Vector3(0.085f, 0.75f, -0.025f));
		hostSpeech.SetStateOff();
		hostSpeech.myFaceControl = hostFaceControl;
		hostSpeech.myAnimationNode = this.theHost;
		hostSpeech.talkAnimation = "SpeakGesture";
		hostSpeech.stopTalkAnimation = "Stand";
		hostSpeech.overideTalkStop = true;
		hostSpeech.overideTalkStopTimer = 1;
		if(!IsIphone())
		{
			// compensate for host speech bubble
			hostSpeech.offsetPosition = hostSpeech.offsetPosition + new Vector3(0, 0.06f, 0);
		}
		
		// Player speech bubble, stays static
		playerSpeech = GameObject.Find("PlayerSpeech").GetComponent<SpeechBubbleStatic>();
		playerSpeech.Init();
		playerSpeech.SetStateOff();
		
		startButton = GameObject.Find("ButtonStart").GetComponent<ButtonBase>();
		optionsButton = GameObject.Find("ButtonOptions").GetComponent<ButtonBase>();
		quitButton = GameObject.Find("ButtonQuit").GetComponent<ButtonQuit>();
		
		buttonFaceBook = GameObject.Find("ButtonFaceBook").GetComponent<ButtonFacebookStart>();
		buttonFaceBook.Init();
		
		if(GameObject.Find("ButtonQuit")!=null){
			GameObject obj = GameObject.Find("ButtonQuit");
			ButtonBase quit = obj.GetComponent<ButtonBase>();
		}
		buttonsShadow = GameObject.Find("ButtonsShadow").renderer;
		
		frontGate = GameObject.Find("FrontGate").animation;
		thePlayer = GameObject.Find("PlayerStart").GetComponentInChildren<Animation>();
		// Doubles playback speed of the clip PlayerSaysWoo cross-fades to.
		thePlayer["standingfrontendwoo"].speed = 2;
		playerFaceControl = thePlayer.GetComponentInChildren<PlayerFaceControl>();

		theHost.Play("Stand");

		fadePlane = GetComponentInChildren<TransitionWipe>();
		
		PlayerShadow playerShadow = GameObject.Find("JonesShadow").GetComponent<PlayerShadow>();
		// The child name must match the pelvis bone in the player rig exactly for the shadow to
		// find its parent.
		playerShadow.myParent = thePlayer.transform.FindChild("- PelvisBone01");
		playerShadow.lockRotation = true;
		playerShadow.unlockYPosition = true;
		
		
		Transform border1 = GameObject.Find("BorderPositionCentre").transform;
		Transform border2 = GameObject.Find("BorderPositionRight").transform;
		
		// Measures how far the right border marker sits from the screen's top-right corner
		// projected at the marker's depth. If the marker is at x 5 and the corner projects to x
		// 4.5, adjPos is 0.5, so the menu buttons and shadow move 0.5 left and the social button
		// 0.5 right.
		float distance = (border1.position - Camera.main.transform.position).magnitude;
		Vector3 screenRight = Camera.main.ScreenToWorldPoint(new Vector3(Camera.main.GetScreenWidth(),Camera.main.GetScreenHeight(),distance));
		float adjPos = border2.position.x - screenRight.x;
		
		startButton.transform.position -= new Vector3(adjPos,0,0);
		optionsButton.transform.position -= new Vector3(adjPos,0,0);
		quitButton.transform.position -= new Vector3(adjPos,0,0);
		buttonsShadow.transform.position -= new Vector3(adjPos,0,0);
		
		buttonFaceBook.transform.position += new Vector3(adjPos,0,0);
		
		// Create / Find achievements object
		GameObject achievementsObj = GameObject.Find("Achievements");
		
		// Reuses an existing object, or instantiates the prefab and renames it so later Find calls
		// by name match it instead of the "(Clone)" name.
		if(!achievementsObj)
		{
			achievementsObj = (GameObject)Instantiate(Resources.Load("Achievements"));
			achievementsObj.name = "Achievements";
			print("Created Achievement Object");
		}		
		
		achievementsControl = achievementsObj.GetComponent<AchievementsControl>();
		
		animation.Play();
		
		audioControl.PlayAmbience();
		audioControl.PlayMusic(false);
		audioControl.PlayApplause(true);
		
		// Buttons come back once wiring is done, but the social button is switched off again right
		// after.
		foreach ( ButtonBase aBase in buttonBase ){
			aBase.Activate();	
		}
		buttonFaceBook.Deactivate();
		PlayerPrefs.SetInt("ShowAdditionalCredits",0);
		
		// crystal monster
		crystalControl = Camera.main.GetComponent<CrystalControl>();
				
		//fix for ios six prices dissappear bug!
		GameObject priceObj = GameObject.Find("PricesControl");
		
		// Same find-or-create pattern, so repeated loads of this scene reuse one object of each
		// name rather than adding another.
		if(!priceObj)
		{
			priceObj = (GameObject)Instantiate(Resources.Load("PricesControl"));
			priceObj.name = "PricesControl";
		}		
		
		//fix for scenes appearing out of order in android
		//the easy part is that the android OnActivityResult is not being fired because there
		//is no activity to resume back to.
		//so we need to load in the SocialControl of facebook and twitter scripts
		GameObject socialObj = GameObject.Find("SocialControl");
		
		if(!socialObj)
		{
			socialObj = (GameObject)Instantiate(Resources.Load("SocialControl"));
			socialObj.name = "SocialControl";
		}		

		GameObject notificationObj = GameObject.Find("NotificationControl");
		
		if(!notificationObj)
		{
			notificationObj = (GameObject)Instantiate(Resources.Load("NotificationControl"));
			notificationObj.name = "NotificationControl";
		}
		
		GameObject flurryObj = GameObject.Find("FlurryControl");
		
		if(!flurryObj)
		{
			flurryObj = (GameObject)Instantiate(Resources.Load("FlurryControl"));
			flurryObj.name = "FlurryControl";
		}		
		
		prizesDog = GameObject.Find("DogSS").GetComponent<PrizesDog>();
		// The dog's head look target is this object's position.
		prizesDog.GetComponentInChildren<HeadLookController>().target = transform.position;
	}
	
	
	
	void Start () {
		achievementsControl.CheckAchievements();
	}
	
	
	void Update () {
		
		// Crystal activation waits until the fade plane is off and the intro has not begun.
		if(!disableCrystal)
		{
			if(!fadePlane.isOn)
			{
				if(!beginIntro)
				{
					if(!activatedCrystal)
					{
						activatedCrystal = true;
						if(!crystalControl.IsActive()) crystalControl.Activate();
					}
				}
			}
		}

		// shown in the initial speech
		if (beginIntro)
		{
			shownInitialSpeech = true;
		}

		// just give a bit of time before the speech starts
		if (timeBeforeInitialSpeech > 0)
		{
			timeBeforeInitialSpeech -= Time.deltaTime;
		}
		// Fires once after the delay; the greeting text depends on which sequence Awake chose.
		if (timeBeforeInitialSpeech <= 0 && !shownInitialSpeech)
		{
			if (showStartCutscene)
			{
				hostSpeech.SetSpeech("Welcome...\nTO MAN IN A MAZE!");
        	}
			else
			{
				hostSpeech.SetSpeech("Welcome back!");
			}
			// delay speech to the start of host speaking animation
			hostSpeech.TurnOnTimed(2f, true);
			shownInitialSpeech = true;
        }
		
		// Nothing below runs until BeginIntro sets beginIntro.
		if(!beginIntro)
			return;
		
		// stateMachine equals the list length after the final step, so the scene then idles.
		if(stateMachine == functionList.Length)
			return;
		
		// Input is sampled before the step runs, and last frame's value is stored right after, so
		// steps can detect a new press.
		SetMouseStatus();
		
		functionList[stateMachine]();
		mouseDown0 = mouseDown;
	}
	
	void HostIntroSpeech(){
		hostSpeech.SetSpeech("Yes folks, it's \nthat time again!");
		hostSpeech.TurnOnTimed(5f, true);
		stateMachine ++;
	}
	
	/// <summary>
	/// Advances once the host bubble reports inactive, and leaves 0.2 seconds for the CountTime two
	/// steps on.
	/// </summary>
	void WaitForHostSpeech()
	{
		if(!hostSpeech.isActive)
		{
			timer = 0.2f;
			stateMachine ++;
		}
	}
	
	/// <summary>
	/// Ends on a fresh press or when timer runs out. After PlayerSaysWoo that is 1.5 seconds, and
	/// both bubbles are closed.
	/// </summary>
	void WaitForSpeech(){
		timer -= Time.deltaTime;
		if((mouseDown && !mouseDown0) || timer <= 0){
			hostSpeech.TurnOff();
			playerSpeech.TurnOff();
			timer = 0.2f;
			stateMachine ++;
		}
	}
	
	/// <summary>
	/// Drains whatever the previous step left; 0.2 seconds at 60 frames per second advances after
	/// about 12 frames.
	/// </summary>
	void CountTime(){
		timer -= Time.deltaTime;
		if(timer <= 0){
			stateMachine ++;
		}
	}
	
	/// <summary>
	/// overideTalkStopTimer drops to 0 for this line and returns to 1 in HostSpeechLetsWinPrizes.
	/// </summary>
	void HostSpeechMeetBob(){
		thePlayer.CrossFade("standingfrontend",0.5f);
        hostSpeech.SetSpeech("Meet Chuck from\n Parkview, this weeks \nbrave contestant!!");
		hostSpeech.TurnOnTimed(5f, true);
		hostSpeech.overideTalkStopTimer = 0;
		stateMachine ++;
	}
	
	void HostPlayStand(){
		theHost.CrossFade("Stand", 0.5f);
		stateMachine++;
	}
	
	/// <summary>
	/// The 1.5 seconds set here is the limit for the WaitForSpeech that follows.
	/// </summary>
	void PlayerSaysWoo(){
		
		playerSpeech.TurnOn();
		thePlayer.CrossFade("standingfrontendwoo",0.1f);
		thePlayer.PlayQueued("standingfrontendwooidle");
		theHost.CrossFade("StandLookLeft",0.5f);
		timer = 1.5f;
		playerFaceControl.SayWoo();
		stateMachine ++;
	}
	
	void HostSpeechLetsWinPrizes(){
		thePlayer.CrossFade("standingfrontend",0.2f);
		hostSpeech.SetSpeech("Nice one Chuck! \nLet's win some \nprizes!!");
		hostSpeech.overideTalkStopTimer = 1;
		hostSpeech.TurnOnTimed(4f, true);
		stateMachine ++;
	}
	
	/// <summary>
	/// The timer set here is drained by WaitAndLoadLevel0: 2.5 seconds in the long sequence, 1.25
	/// in the short one.
	/// </summary>
	void OpenGate(){
		frontGate.Play();
		audioControl.PlaySound(AudioAsset.doorOpen);
		prizesDog.FlyAway();
		if(showStartCutscene)
			timer = 2.5f;
		else
			timer = 1.25f;
		stateMachine++;
	}
	
	/// <summary>
	/// Timer is already at or below zero when this step starts, so it fires on its first frame and
	/// leaves 0.5 seconds for the CountTime before OpenGate.
	/// </summary>
	void PlayerEnterMaze(){
		timer -= Time.deltaTime;
		if(timer <= 0){
			theHost.CrossFade("Turn",0.5f);
			thePlayer.CrossFade("standingfrontendentermaze",0.2f);
			timer = 0.5f;
			stateMachine++;
		}
		
	}
	
	/// <summary>
	/// Clears the bubble's animation node before speaking. The 0.5 seconds set here feeds the
	/// CountTime before OpenGate.
	/// </summary>
	void PlayerEnterMazeQuick(){
		timer -= Time.deltaTime;
		if(timer <= 0){
			hostSpeech.SetSpeech("Let's get going!");
			hostSpeech.myAnimationNode = null;
			hostSpeech.TurnOnTimed(3f, false);
			thePlayer.CrossFade("standingfrontendentermaze",0.2f);
			timer = 0.5f;
			stateMachine++;
		}
		
	}
	
	/// <summary>
	/// After the gate wait, leaves 0.75 seconds for LoadLevel0.
	/// </summary>
	void WaitAndLoadLevel0(){
		timer -= Time.deltaTime;
		if(timer <= 0){
			timer = 0.75f;
			stateMachine++;
		}
	}
	
	/// <summary>
	/// Rewrites the preferences every frame while waiting. The long sequence then loads Level0 with
	/// CurrentLevel 0, and the short one loads LevelSelect. Advancing past the end stops further
	/// calls.
	/// </summary>
	void LoadLevel0(){
		timer -= Time.deltaTime;
		PlayerPrefs.SetInt("CurrentEnterMission",-1);
		PlayerPrefs.SetInt("IsRevengeMode",0);
		PlayerPrefs.SetInt("StartCutscene",1);
		if(showStartCutscene){
			if(timer<=0){
				PlayerPrefs.SetInt("CurrentLevel",0);
				fadePlane.LoadLevel("Level0");
				stateMachine++;
			}
		}
		else{
			if(timer<=0){
				fadePlane.LoadLevel("LevelSelect");
				stateMachine++;
			}
		}
	}
	
	/// <summary>
	/// Returns the cached control, or finds or creates the AudioControl object and calls Init on
	/// it. Awake calls this first, so audioControl is set before the music starts.
	/// </summary>
	internal AudioControl GetAudioControl()
	{
		if(audioControl) return audioControl;

		GameObject audioControlObj = GameObject.Find("AudioControl");
		
		if(!audioControlObj)
		{
			audioControlObj = (GameObject)Instantiate(Resources.Load("AudioControl"));
			audioControlObj.name = "AudioControl";
		}
		
		
		audioControl = audioControlObj.GetComponent<AudioControl>();
		audioControl.Init();
		
		return audioControl;
	}
	
	/// <summary>
	/// Starts the sequence and hides all menu buttons and their shadow. neverActivate keeps the
	/// social button from returning.
	/// </summary>
	internal void BeginIntro()
	{
		beginIntro = true;
		startButton.Deactivate();
		optionsButton.Deactivate();
		quitButton.Deactivate();
		buttonFaceBook.Deactivate();
		buttonFaceBook.neverActivate = true;
		buttonsShadow.enabled = false;
		crystalControl.Deactivate();
	}
	
	/// <summary>
	/// In the editor only the left mouse button counts; on a device any current touch counts,
	/// whatever its phase.
	/// </summary>
	private void SetMouseStatus()
	{
		mouseDown = false;
		
		if(isEditor)
		{
			mouseDown = Input.GetMouseButton(0);
		}
		else
		{
			if (Input.touches.Length > 0) {
					mouseDown = true;	
			}
		}
	}
}
