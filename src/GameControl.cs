/*
 * Builds and connects a level's runtime systems when the scene starts, then handles pausing and
 * player death. Awake runs a fixed sequence: it finds scene objects or loads prefabs from
 * Resources, stores them in fields that other components read through this instance on the main
 * camera, and initialises each in turn. Revenge mode comes from a saved preference or the
 * inspector flag. It decides which mission manager is used and whether a bullet pickup is created.
 * Update turns pause input into Pause calls unless noPause is set, and Death records a per-level
 * death count before passing the death to the GUI.
 */
using UnityEngine;

public class GameControl : ObjectBase {
	
	[System.NonSerialized]
	public PathGrid pathGrid;
	/// <summary>
	/// Raised to 11 in Awake when the UpgradeFreezeTime preference is 1.
	/// </summary>
	internal float masterFrozenTime = 8;
	internal bool isEditor;
	internal bool setIPhonePositions;
	
	bool mouseDown=false;
	bool mouseDown0=false;
	[System.NonSerialized] 
	public Player thePlayer;
	Vector3 currentPathEndPosition;
	internal MissionManager missionManager;
	internal TransitionWipe fadePlane;
	internal GuiControl guiControl;
	internal LineOfSightControl lineOfSightControl;
	internal BallReturnControl ballReturnControl;
	internal LevelList levelList;
	internal Vector3 cameraDefaultPosition;
	internal Quaternion cameraDefaultRotation;
	internal bool isRevengeMode;
	BulletPickup bulletPickup;
	internal AudioControl audioControl;
	public bool forceRevengeMode;
	internal InputManager inputManager;
	internal bool isPaused;
	internal bool noPause;
	internal AchievementsControl achievementsControl;
	internal SocialControl socialControl;
	internal SwitchesActive switchesActive;
	
	void Awake() {
		
		Application.targetFrameRate = 60;
		
		TextMesh text = GameObject.Find("HudTextTime").GetComponent<TextMesh>();
		if(text.characterSize == 0.005f) {
			print(Application.loadedLevelName + " SMALL");
		}
		
		// This is only checked outside the editor, so in the editor setIPhonePositions stays false
		// when it is passed to GuiControl.GetObjects.
		isEditor = IsEditor();
		if(!isEditor) {
			setIPhonePositions = IsIphone();
		}
		
		fadePlane = GetComponentInChildren<TransitionWipe>();
		
		transform.position = new Vector3(0, 14.17f, -.47f);
		cameraDefaultPosition = transform.position;
		cameraDefaultRotation = transform.rotation;
		
		levelList = GetComponent<LevelList>();
		levelList.InitSaveData();
		
		// While this is true, Update ignores escape and Start; Death sets it to true again.
		noPause = true;
		inputManager = ((GameObject)Instantiate(Resources.Load("InputManagerController"))).GetComponent<InputManager>();
		inputManager.name = "InputManagerController";
		inputManager.Init();
		
		lineOfSightControl = Camera.main.GetComponent<LineOfSightControl>();
		lineOfSightControl.InitOccluders();
		
		pathGrid = GameObject.Find("PathGrid").GetComponent<PathGrid>();
		pathGrid.Init();
		
		lineOfSightControl.InitRenders();
		
		RandomPath[] allRand = (RandomPath[])FindObjectsOfType(typeof(RandomPath));
		foreach(RandomPath rp in allRand) {
			rp.Init();
		}
		
		// Set when the preference is exactly 1 or forceRevengeMode is ticked; it is never cleared
		// here.
		if(PlayerPrefs.GetInt("IsRevengeMode") == 1) {
			isRevengeMode = true;	
		}
		
		if(forceRevengeMode) {
			isRevengeMode = true;	
		}
		
		guiControl = GetComponent<GuiControl>();
		guiControl.GetObjects(setIPhonePositions);
		
		// The player is created and initialised before missionManager.Init receives this
		// GameControl.
		thePlayer = ((GameObject)Instantiate(Resources.Load("Player"), Vector3.zero, new Quaternion())).GetComponent<Player>();
		thePlayer.Init();
		
		GetMissionManager();
		missionManager.Init(this);
		
		// Called for its side effect: it caches audioControl and runs its setup before
		// guiControl.Init.
		GetAudioControl();
		guiControl.Init();
		
		if(missionManager.skipLevelIntro) {
			guiControl.SetHudState(true);
		} else {
			guiControl.SetHudState(false);
		}
		
		ballReturnControl = GetComponent<BallReturnControl>();
		ballReturnControl.Init();
		
		// Only created in revenge mode outside ball-frenzy missions; the pickup is given the
		// player, and the player keeps a reference to the pickup.
		if(isRevengeMode && !missionManager.ballFrenzy) {
			GameObject obj = (GameObject)Instantiate(Resources.Load("BulletPickup"));
			bulletPickup = obj.GetComponent<BulletPickup>();
			bulletPickup.Init(thePlayer);
			thePlayer.bulletPickup = bulletPickup;
		}
		
		// Find-or-create: the new instance is renamed because Instantiate appends (Clone) to the
		// name, and a later Find by the plain name would miss it.
		GameObject achievementsObject = GameObject.Find("Achievements");
		if(!achievementsObject) {	
			achievementsObject = (GameObject)Instantiate(Resources.Load("Achievements"));
			achievementsObject.name = "Achievements";
			print("Created Achievement Object");
		}
		achievementsControl = achievementsObject.GetComponent<AchievementsControl>();
		
		GameObject switchesActiveObject = (GameObject)Instantiate(Resources.Load("SwitchesActive"));
		switchesActive = switchesActiveObject.GetComponent<SwitchesActive>();
		
		if(PlayerPrefs.GetInt("UpgradeFreezeTime") == 1) {
			masterFrozenTime = 11;
		}
		
		GameObject socialControlObject = GameObject.Find("SocialControl");
		if(!socialControlObject) {
			socialControlObject = (GameObject)Instantiate(Resources.Load("SocialControl"));
			socialControlObject.name = "SocialControl";
		}
		socialControl = socialControlObject.GetComponent<SocialControl>();
		
		GameObject notificationControlObject = GameObject.Find("NotificationControl");
		if(!notificationControlObject) {
			notificationControlObject = (GameObject)Instantiate(Resources.Load("NotificationControl"));
			notificationControlObject.name = "NotificationControl";
		}
		
	}
	
	void Update () {
		
		if(!noPause) {
			if(Input.GetKeyDown("escape")) {
				Pause(false);
			}
			
			if(Input.GetButtonDown("Start")) {
				Pause(false);
			}
		}
	}
	
	/// <summary>
	/// Each call flips isPaused, so two calls restore play. The audio stop and the mouse-up flags
	/// apply on both pause and resume.
	/// </summary>
	internal void Pause(bool jumpToControls) {
		isPaused = !isPaused;
		inputManager.SetMenuState(isPaused, jumpToControls);
		thePlayer.Pause(isPaused);
		missionManager.Pause(isPaused);
		guiControl.Pause(isPaused);
		thePlayer.StopAudio();
		thePlayer.mouseUpFlag = true;
		thePlayer.rightMouseUpFlag = true;
	}
	
	/// <summary>
	/// The result is cached, so only the first call finds or creates the object and runs Init and
	/// InitNewLevel.
	/// </summary>
	internal AudioControl GetAudioControl() {
		if(audioControl) {
			return audioControl;
		}
		
		GameObject obj = GameObject.Find("AudioControl");
		if(!obj) {
			obj = (GameObject)Instantiate(Resources.Load("AudioControl"));
			obj.name = "AudioControl";
		}
		audioControl = obj.GetComponent<AudioControl>();
		audioControl.Init();
		audioControl.InitNewLevel();
		return audioControl;
	}
	
	/// <summary>
	/// Chooses by scene object name: MissionManager when the preference is 0 and forceRevengeMode
	/// is off, otherwise MissionManagerRevenge. The choice is cached afterwards.
	/// </summary>
	internal MissionManager GetMissionManager() {
		if(missionManager) {
			return missionManager;
		}
		
		if(PlayerPrefs.GetInt("IsRevengeMode") == 0 && forceRevengeMode == false) {
			missionManager = GameObject.Find("MissionManager").GetComponent<MissionManager>();
		} else {
			missionManager = GameObject.Find("MissionManagerRevenge").GetComponent<MissionManager>();
		}
		return missionManager;
	}
	
	internal void Death(int deathType, EnemyType enemyType) {
		print("YES Pause");
		noPause = true;		
		
		// Stored in PlayerPrefs, so it persists across scene loads; a stored 2 becomes 3 here.
		int numDeaths = PlayerPrefs.GetInt("NumDeathsThisLevel");
		numDeaths++;
		PlayerPrefs.SetInt("NumDeathsThisLevel", numDeaths);
		
		System.Collections.Generic.Dictionary<string, string> dictionary = new System.Collections.Generic.Dictionary<string, string>();
		dictionary.Add("Level Number", levelList.currentLevel.levelNumber.ToString());
		dictionary.Add("Death Count", numDeaths.ToString());
		FlurryBinding.logEventWithParameters("Player Died", dictionary, false);
		
		print("Number of Deaths: " + numDeaths);
		
		guiControl.Death(deathType, enemyType);
	}
}
