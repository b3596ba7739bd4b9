/*
 * Base class for one mission step. MissionManager.Init calls SetInitialSettings once, then
 * ActivateMe and CompletedMe move the step through its life, and subclasses add their own Init,
 * Pause and UnPause work. Saved level progress and prefs can mark a step as skipped, so it
 * completes as soon as it is activated.
 */
using UnityEngine;

public class Objective : ObjectBase {
	

	[System.NonSerialized]
	public bool isCompleted;

	[System.NonSerialized]
	public bool isActive;

	/// <summary>
	/// MissionManager.Update counts this down in place, so the delay is used up after one run.
	/// </summary>
	public float delayBeforeMissionBegins;
		
	internal GameControl gameControl;
	internal Player thePlayer;
	internal MissionManager missionManager;

	public bool disableTimer;
	public bool disablePlayerControlAtStart;
	public bool disablePlayerControlAtEnd;

	public bool disableIfLevelComplete;
	public bool disableIfLevelStarted;

	LevelObject currentLevel;
	public bool setStartedFlagOnComplete;

	public bool dontDisableRenders;
	public bool debugSkipThisObjective;
	public bool disableAllOnAwake;

	public bool onlyActivateIfLevelComplete;

	protected AudioControl audioControl;

	internal bool skipMe;
	public string customCompleteFlag;

	internal bool forceInitAfterPause;
	

	/// <summary>
	/// Hides child renderers and turns off child colliders until activation, unless
	/// dontDisableRenders is set.
	/// </summary>
	void Awake(){
		if (dontDisableRenders == false){
			SetState(false);		
		}
	}

	internal void SetInitialSettings(){
		

		gameControl = Camera.main.GetComponent<GameControl>();
		audioControl = gameControl.GetAudioControl();
		thePlayer = gameControl.thePlayer;
		missionManager = gameControl.missionManager;


		SetSkipMe();

		// Relies on SetSkipMe having just loaded currentLevel.
		if (disableAllOnAwake && currentLevel.isComplete){
			SetState(false);
		}
		
	}

	/// <summary>
	/// Any one matching rule sets skipMe. A non-empty customCompleteFlag whose pref is 1 also
	/// skips.
	/// </summary>
	internal void SetSkipMe(){
		currentLevel = gameControl.levelList.GetCurrentLevel();
		skipMe = false;

		if (disableIfLevelComplete && currentLevel.isComplete == true){
			skipMe = true;			
		}

		if (disableIfLevelStarted && currentLevel.isStarted == true){
			skipMe = true;			
		}

		if (debugSkipThisObjective){
			skipMe = true;			
		}

		if (onlyActivateIfLevelComplete && currentLevel.isComplete == false){
			skipMe = true;
		}

		if (customCompleteFlag != string.Empty && PlayerPrefs.GetInt(customCompleteFlag) == 1){
			skipMe = true;
		}
	}

	internal virtual void ActivateMe(){

		// A skipped objective completes at once and is never shown.
		if (skipMe){
			CompletedMe();
		}
		
		if (skipMe == false){
			// Input is enabled first, then turned off again if this step starts without player
			// control.
			thePlayer.SetInput(true);
			if (disablePlayerControlAtStart){
				thePlayer.SetInput(false);
			}
			
			isActive = true;
			if (dontDisableRenders == false){			
				SetState(true);
			}			
			isCompleted = false;
			if (disableTimer){
				missionManager.recordTime = false;
			}
			else {
				missionManager.recordTime = true;
			}
			
			Init();
		}

		
		
	}
	internal virtual void Init(){ //Allows the inheriting Objectives to add its own INIT components
	
	
	}

	internal virtual void CompletedMe(){

		// Guard that makes repeat calls harmless; MissionManager relies on it.
		if (isCompleted){
			return;
		}
		
		isActive = false;
		isCompleted = true;

		thePlayer.SetInput(true);
		if (disablePlayerControlAtEnd){
			thePlayer.SetInput(false);
		}

		if (setStartedFlagOnComplete){
			PlayerPrefs.SetInt(gameControl.levelList.GetCurrentLevel().levelname + "_started", 1);
		}

		if (customCompleteFlag != string.Empty){
			PlayerPrefs.SetInt (customCompleteFlag, 1);
		}


	}

	internal virtual void Pause(){

	}

	internal virtual void UnPause(){

	}


	protected void SetState(bool on){

		MeshRenderer[] childRenderers = GetComponentsInChildren<MeshRenderer>();
		foreach (MeshRenderer mr in childRenderers){
			mr.enabled = on;
		}

		Collider[] childColliders = GetComponentsInChildren<Collider>();
		foreach (Collider c in childColliders){
			c.enabled = on;
		}
	}

}
