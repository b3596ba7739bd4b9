/*
 * Runs the same front-end flow with static speech bubbles. Awake wires the scene, moves the menu
 * buttons to the screen edge and picks a long or short step list from the StartCutscene
 * preference. Update steps through that list once BeginIntro has been called. Here each speech
 * step sets the shared timer, starts the host's face talking and plays a speak clip itself. In the
 * long sequence, the WaitForSpeech after each speech stops the talking when the timer ends or the
 * user taps.
 */
using UnityEngine;

public class StartControlBackup : ObjectBase {
	private float waveTime;
	private bool hasWaved;
	
	private Animation playerStart;
	private float fidgetTimer;
	
	public float beginDelay=3f;
	
	private AudioControl audioControl;
	
	/// <summary>
	/// Signature of each step in functionList; the current step runs each frame and advances
	/// stateMachine when done.
	/// </summary>
	delegate void StateFunction();
	
	private StateFunction[] functionList;
	private int stateMachine;
	
	private SpeechBubbleStatic hostSpeech;
	private SpeechBubbleStatic playerSpeech;
	
	private bool beginIntro;
	
	private bool userCanClick;
	private bool mouseDown;
	private bool mouseDown0;
	
	private bool isEditor;
	
	private ButtonBase startButton;
	private ButtonBase optionsButton;
	private ButtonQuit quitButton;
	private ButtonFacebookStart buttonFaceBook;
	
	private Renderer buttonsShadow;
	
	/// <summary>
	/// Shared countdown in seconds: speech steps set it, and WaitForSpeech or CountTime drain it.
	/// </summary>
	private float timer;
	
	private Animation frontGate;
	
	private Animation thePlayer;
	private Animation theHost;
	
	private TransitionWipe fadePlane;
	
	private bool showStartCutscene;
	
	private PlayerFaceControl hostFaceControl;
	private PlayerFaceControl playerFaceControl;
	
	private AchievementsControl achievementsControl;
	
	private ButtonBase[] buttonBase;
	
	private CrystalControl crystalControl;
	/// <summary>
	/// When set, Update never activates the crystal.
	/// </summary>
	internal bool disableCrystal;
	private bool activatedCrystal;

	void Awake () {
		
		// Every ButtonBase is disabled during wiring and reactivated near the end of Awake.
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
		// A stored 1 selects the short sequence; LoadLevel0 writes it.
		if(PlayerPrefs.GetInt("StartCutscene")==1){
			showStartCutscene = false;
		}
		
		stateMachine = 0;
		if(showStartCutscene){
			// Each speech is followed by WaitForSpeech, so a tap can cut any line short. That wait
			// leaves 0.2 seconds for the CountTime after the stand pose.
			functionList = new StateFunction[]{
				HostIntroSpeech,	// The host says some stuff, like 'hi there'
				WaitForSpeech,	// wait for the speech to stop
				HostPlayStand,	// host goes to stand
				CountTime,		// host stands for a little bit
				
				HostSpeechMeetBob,	// host says 'meet bob'
				WaitForSpeech,	// wait for the speech to stop
				HostPlayStand,	
				CountTime,		
					
				PlayerSaysWoo, // player does wave
				WaitForSpeech,	// wait for speech end
				
				CountTime,		// host is as still as a statue for a little bit
				
				HostSpeechLetsWinPrizes,	// Host says stuff about winning prizes
				WaitForSpeech,	// wait for speech end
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
			// Short sequence; timer starts at 0, so the first step fires on the first frame after
			// BeginIntro.
			functionList = new StateFunction[]{
				PlayerEnterMazeQuick,	// player runs toward maze and opens the gate
				CountTime,			// wait a little for bob
				OpenGate,			// open the gate
				WaitAndLoadLevel0,	// wait a bit then load the next level
				LoadLevel0
			};
		}
		
		hostSpeech = GameObject.Find("HostSpeech").GetComponent<SpeechBubbleStatic>();
		hostSpeech.Init();
		hostSpeech.SetStateOff();
		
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
		
		theHost = GameObject.Find("HostStart").GetComponentInChildren<Animation>();
		hostFaceControl = theHost.GetComponentInChildren<PlayerFaceControl>();
		playerFaceControl = thePlayer.GetComponentInChildren<PlayerFaceControl>();

		theHost.Play("Stand");

		fadePlane = GetComponentInChildren<TransitionWipe>();
		
		PlayerShadow playerShadow = GameObject.Find("JonesShadow").GetComponent<PlayerShadow>();
		// The child name must match the pelvis bone in the player rig exactly.
		playerShadow.myParent = thePlayer.transform.FindChild("- PelvisBone01");
		playerShadow.lockRotation = true;
		playerShadow.unlockYPosition = true;
		
		
		Transform border1 = GameObject.Find("BorderPositionCentre").transform;
		Transform border2 = GameObject.Find("BorderPositionRight").transform;
		
		// If the right border marker is at x 5 and the screen's top-right corner projects to x 4.5
		// at the marker's depth, adjPos is 0.5. The menu buttons and shadow move 0.5 left and the
		// social button 0.5 right.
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
		// by name match it.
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
		
		// Every button, the social one included, is reactivated here.
		foreach ( ButtonBase aBase in buttonBase ){
			aBase.Activate();	
		}
		PlayerPrefs.SetInt("ShowAdditionalCredits",0);
		
		// crystal monster
		crystalControl = Camera.main.GetComponent<CrystalControl>();
				
		//fix for ios six prices dissappear bug!
		GameObject priceObj = GameObject.Find("PricesControl");
		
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

	}
	
	
	
	void Start () {
		achievementsControl.CheckAchievements();
	}
	
	
	void Update () {

		// Crystal activation waits until the fade plane is off and the intro has not begun, and is
		// tried once.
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

		
		// Nothing below runs until BeginIntro; reaching the list length stops further steps.
		if(!beginIntro)
			return;
		
		if(stateMachine == functionList.Length)
			return;
		
		// Input is sampled before the step and stored after it, so WaitForSpeech can tell a new
		// press from a held one.
		SetMouseStatus();
		
		functionList[stateMachine]();
		mouseDown0 = mouseDown;
	}
	
	/// <summary>
	/// The 5 seconds set here is how long the following WaitForSpeech keeps the bubble up unless
	/// the user taps.
	/// </summary>
	void HostIntroSpeech(){
		hostSpeech.SetText("Welcome to this weeks\nexciting edition of\nMan in a Maze!!");
  		theHost.CrossFade("Speak",0.5f);
		timer = 5;
		hostFaceControl.StartTalking();
		hostSpeech.TurnOn();
		stateMachine ++;
	}
	
	/// <summary>
	/// Ends on a fresh press or timeout, closes both bubbles, stops the host talking, and leaves
	/// 0.2 seconds for a later CountTime.
	/// </summary>
	void WaitForSpeech(){
		timer -= Time.deltaTime;
		if((mouseDown && !mouseDown0) || timer <= 0){
			hostSpeech.TurnOff();
			playerSpeech.TurnOff();
			hostFaceControl.StopTalking();
			timer = 0.2f;
			stateMachine ++;
		}
	}
	
	/// <summary>
	/// Drains whatever the previous step left in timer.
	/// </summary>
	void CountTime(){
		timer -= Time.deltaTime;
		if(timer <= 0){
			stateMachine ++;
		}
	}
	
	void HostSpeechMeetBob(){
		thePlayer.CrossFade("standingfrontend",0.5f);
		hostFaceControl.StartTalking();
        hostSpeech.SetText("Meet Chuck from\n Parkview, this weeks \nbrave contestant!!");
		theHost.CrossFade("SpeakGesture",0.5f);
		timer = 5;
		hostSpeech.TurnOn();
		stateMachine ++;
	}
	
	void HostPlayStand(){
		theHost.CrossFade("Stand", 0.5f);
		stateMachine++;
	}
	
	/// <summary>
	/// Sets 1.5 seconds for the WaitForSpeech that follows.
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
	
	/// <summary>
	/// Sets 4 seconds for the following WaitForSpeech.
	/// </summary>
	void HostSpeechLetsWinPrizes(){
		thePlayer.CrossFade("standingfrontend",0.2f);
		hostFaceControl.StartTalking();
        hostSpeech.SetText("Nice one Chuck! \nLet's win some \nprizes!!");
		hostSpeech.TurnOn();
  		theHost.CrossFade("Speak",0.5f);
		timer = 4f;
		stateMachine ++;
	}
	
	/// <summary>
	/// WaitAndLoadLevel0 drains this: 2.5 seconds in the long sequence, 1.25 in the short one.
	/// </summary>
	void OpenGate(){
		frontGate.Play();
		audioControl.PlaySound(AudioAsset.doorOpen);
		if(showStartCutscene)
			timer = 2.5f;
		else
			timer = 1.25f;
		stateMachine++;
	}
	
	/// <summary>
	/// Timer is already at or below zero on entry, so it fires at once and leaves 0.5 seconds for
	/// the CountTime before OpenGate.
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
	/// The short sequence also has the host speak. The 0.5 seconds set here feeds the CountTime
	/// before OpenGate.
	/// </summary>
	void PlayerEnterMazeQuick(){
		timer -= Time.deltaTime;
		if(timer <= 0){
			hostFaceControl.StartTalking();
        	hostSpeech.SetText("Welcome Back to \nMan in a Maze!!");
			hostSpeech.TurnOn();
  			theHost.CrossFade("Speak",0.5f);
			thePlayer.CrossFade("standingfrontendentermaze",0.2f);
			timer = 0.5f;
			stateMachine++;
		}
		
	}
	
	/// <summary>
	/// Leaves 0.75 seconds for LoadLevel0.
	/// </summary>
	void WaitAndLoadLevel0(){
		timer -= Time.deltaTime;
		if(timer <= 0){
			timer = 0.75f;
			stateMachine++;
		}
	}
	
	/// <summary>
	/// Rewrites the preferences every frame while waiting. The long sequence loads Level0 with
	/// CurrentLevel 0, and the short one loads LevelSelect.
	/// </summary>
	void LoadLevel0(){
		timer -= Time.deltaTime;
		PlayerPrefs.SetInt("CurrentEnterMission",-1);
		PlayerPrefs.SetInt("PlayRevengeMode",0);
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
	/// it.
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
	/// Starts the sequence and hides the menu buttons and shadow.
	/// </summary>
	internal void BeginIntro()
	{
		beginIntro = true;
		startButton.Deactivate();
		optionsButton.Deactivate();
		quitButton.Deactivate();
		buttonFaceBook.Deactivate();
		buttonsShadow.enabled = false;
		crystalControl.Deactivate();
	}
	
	/// <summary>
	/// In the editor the left mouse button counts; on a device any current touch counts.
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
