/*
 * Runs a level's exit. The exit collider stays off until Init. After that it acts as a trigger
 * while the player holds the ball and as a solid blocker while they do not. When the player enters
 * the trigger, Update calls InitializeExit once. That call moves the main camera to a staged view,
 * stops gameplay, shows the exit scene and menu, and saves progress and analytics through
 * SaveLevelData. Each later Update walks the character from PlayerStart to PlayerFinish and then
 * starts a dance. Awake caches the scene points, renderers, menu and exit plates that Init and the
 * exit sequence rely on.
 */
using UnityEngine;
using System.Collections.Generic;



//----------------------------------------------------------------------------
// ObjectiveExit
//
// This script controls the behaviour of the exit of a level. Put it on the object that has the blue laser with the exit trigger.
//---------------------------------------------------------------------------- 
public class ObjectiveExit : Objective
{
	/// <summary>
	/// Optional. When set, Init opens it and fires the exit plates, lightning and switch display,
	/// and Awake looks up its effect child.
	/// </summary>
	public MazeDoor myDoor;
	/// <summary>
	/// True while the player lacks the ball. The collider is then solid instead of a trigger.
	/// </summary>
	private bool isDisabled; // when should this be enabled? when the hasBall bool might be set false.
	
	private PlayerBall playerBall;
	/// <summary>
	/// Set by OnTriggerEnter. While it is true, Update runs the exit sequence.
	/// </summary>
	private bool isExiting;
	/// <summary>
	/// Guards InitializeExit so the camera move, saves and analytics happen once rather than every
	/// frame.
	/// </summary>
	private bool initializedExit;
	
	public ExitDummy myExitDummy; // should be workd
	public FinishedLevelGroup exitMenuGroup; // should be workd
	/// <summary>
	/// These points are read from myExitDummy's children in Awake.
	/// </summary>
	private Vector3 cameraPosition;
	private Vector3 cameraTarget;
	private Vector3 playerStart;
	private Vector3 playerFinish;
	/// <summary>
	/// Becomes true when the walk reaches playerFinish. The walk then stops and the dance starts.
	/// </summary>
	private bool playerInPosition;
	private Vector3 playerDirection;
	
	/// <summary>
	/// Renderers of the exit scene. They are hidden in Awake and shown when the exit starts.
	/// </summary>
	private Renderer[] backgroundObjects;
	private ExitMenu exitMenu;
	private ParticleEmitter[] starParticles;
	private FXFade mazeDoorFX;
	private Animation exitDoor;
	private LevelList levelList;
	private string levelName;
	private LevelObject currentLevel;
	private LevelObject nextLevel;
	
	/// <summary>
	/// Paired by index with preferenceFlag and written to PlayerPrefs when the exit starts, so
	/// preferenceFlag needs at least as many entries as preferenceName.
	/// </summary>
	public string[] preferenceName;
	public int[] preferenceFlag;
	
	private ExitPlate[] exitPlates;
	private Color exitFXColor;
	/// <summary>
	/// The character that walks and dances in the exit scene.
	/// </summary>
	private GameObject jones;
	
	private void OnDrawGizmos()
	{
		// Needs a BoxCollider on this object. Draws a yellow wire box sized from the collider's
		// world bounds, plus the exit icon.
		BoxCollider c = GetComponent< BoxCollider>();	
		Bounds b= c.bounds;
		float w= Mathf.Abs( b.min.x - b.max.x);
		float h= Mathf.Abs( b.min.y - b.max.y);
		float d= Mathf.Abs( b.min.z - b.max.z);
		Vector3 v= new Vector3(w,h,d);
		Gizmos.color= new Color(1f,1f,0.1f);
		Gizmos.DrawWireCube(c.bounds.center + c.center,v);
		Gizmos.DrawIcon(transform.position, "Exit.png");
	}
	void Awake()
	{
		// GameControl sits on the main camera, so moving gameControl.transform later moves the
		// view.
		gameControl =  Camera.main.GetComponent< GameControl>();
		missionManager = gameControl.GetMissionManager();	
		
		// The character is taken from the ExitDummy found by type, while the camera and path
		// points come from the inspector-set myExitDummy.
		ExitDummy exitDummy = (ExitDummy) FindObjectOfType(typeof(ExitDummy));
		
		jones = exitDummy.transform.FindChild("Jones").gameObject;
		
		// Kept off until Init so the exit cannot be reached before this objective starts.
		collider.enabled = false;
		isDisabled = false;
		
		cameraPosition = myExitDummy.transform.FindChild("CameraPosition").position;
		cameraTarget = myExitDummy.transform.FindChild("CameraTarget").position;
		playerStart = myExitDummy.transform.FindChild("PlayerStart").position;
		playerFinish = myExitDummy.transform.FindChild("PlayerFinish").position;
		// Both walk points are pinned to the same height so the walk direction stays horizontal.
		playerStart.y = 0.01f;
		playerFinish.y = 0.01f;
		
		backgroundObjects = myExitDummy.GetComponentsInChildren< Renderer>();
		List<Component> components= new List<Component>(myExitDummy.GetComponentsInChildren( typeof(Renderer)));
		List<Renderer> renderers = components.ConvertAll<Renderer>( delegate(Component c) { return (Renderer)c; } );
		backgroundObjects = renderers.ToArray();
		// The exit scene stays invisible during play and is shown in InitializeExit.
		foreach(Renderer r in backgroundObjects) {
			r.enabled = false;
		}
		exitDoor = myExitDummy.transform.FindChild("FadeDoorExit").animation;
		exitDoor.Play("MazeDoor_open");
		
		exitMenu = exitMenuGroup.transform.FindChild("ExitMenu").GetComponent< ExitMenu>();
		exitMenu.Init();
		
		// Star particles stay off until the exit starts.
		starParticles = exitMenuGroup.GetComponentsInChildren< ParticleEmitter>();
		foreach(ParticleEmitter p in starParticles) {
			p.emit = false;
		}
		
		playerInPosition = false;
		// Unit vector used for both the per-frame step and the facing. Example: start (0, 0.01, 0)
		// and finish (0, 0.01, 2) give (0, 0, 1).
		playerDirection = playerFinish - playerStart;
		playerDirection.Normalize();
		
		// mazeDoorFX is only looked up when myDoor is set, and Init only uses it inside the same
		// check.
		if(myDoor) {
			mazeDoorFX = myDoor.transform.FindChild("MazeDoorFX").GetComponent< FXFade>();
		} 		
		
		exitPlates = (ExitPlate[]) FindObjectsOfType(typeof(ExitPlate));
		
		exitFXColor = new Color(0.639215695858002f, 1.0f, 0.639215695858002f);
	}
	
	void Start()
	{
		// Awake has already initialized the menu, so it is hidden here until the exit starts.
		exitMenu.SetState(false);
	}
	
	internal override void Init()
	{
		audioControl.PlaySound(AudioAsset.finishedLevel);
		base.Init();
		
		playerBall = thePlayer.playerBall;
		
		if(myDoor) {
			myDoor.Open();
			foreach(ExitPlate e in exitPlates) {
				e.Activate();
				missionManager.TurnOnFXLight(exitFXColor, 2.0f, 2.0f, e.transform.position);
			}
			mazeDoorFX.Activate();
			missionManager.FlashLightning();
			
			gameControl.switchesActive.Activate(SwitchesActiveMode.Exit);
		}
		
		// Without the ball the collider turns solid, so touching it raises collisions instead of
		// the exit trigger. Update flips this back once the ball is held.
		if(!thePlayer.GetHasBall()) {
			isDisabled = true;
			collider.isTrigger = false;
		}
		// Enabled only now, after its trigger or solid mode is chosen.
		collider.enabled = true;

		isExiting = false;
		levelList = gameControl.levelList;
		// Cached for SaveLevelData and the exit menu, which run later.
		currentLevel = levelList.GetCurrentLevel();
		levelName = currentLevel.levelname;
		nextLevel = levelList.GetNextLevel();
		missionManager.SetSpawnerTime(1f);
	}
	private void SaveLevelData()
	{
		// Read once and used in both analytics branches.
		int numDeaths= PlayerPrefs.GetInt("NumDeathsThisLevel");
		if (!gameControl.isRevengeMode) {
			Dictionary<string, string> flurryParams = new Dictionary<string, string>(); 
			flurryParams.Add("Level Number", levelList.currentLevel.levelNumber.ToString());
			flurryParams.Add("Tokens Collected", missionManager.numTokensCollected.ToString());
			flurryParams.Add("Coins Collected", missionManager.numCoinsCollected.ToString());
			flurryParams.Add("Time Taken", missionManager.timeTaken.ToString());
			flurryParams.Add("Death Count", numDeaths.ToString());
			
			if(missionManager.timeTaken <= missionManager.timePar){
				flurryParams.Add("Below Par-Time,", "True");
			}else{
				flurryParams.Add("Below Par-Time,", "False");
			}
			if (thePlayer.fixedDPad) {
				flurryParams.Add("Control Style", "Fixed");
			} else {
				flurryParams.Add("Control Style", "Gesture");
			}
			if(gameControl.audioControl.soundOn) {
				flurryParams.Add("Disabled Sound", "False");
			} else {
				flurryParams.Add("Disabled Sound", "True");
			}
			if(thePlayer.touchZone.isDisabled) {
				flurryParams.Add("Disabled Touch Zone", "True");
			} else {
				flurryParams.Add("Disabled Touch Zone", "False");
			}
			// isComplete is read before this method writes the _complete flag, so a first clear is
			// logged as first time.
			if (currentLevel.isComplete) {
				FlurryBinding.logEventWithParameters("Finished Level - Replay", flurryParams, false);
			} else {
				FlurryBinding.logEventWithParameters("Finished Level - First Time", flurryParams, false);
			}
			FlurryBinding.logEventWithParameters("Finished Level: " + levelList.currentLevel.levelname, flurryParams, false);
		} else { //isRevengemode
			Dictionary<string, string> flurryParams = new Dictionary<string, string>(); 
			// IndexOf returns -1 when the current level is not in frenzyList.
			int index= levelList.frenzyList.IndexOf(levelList.currentLevel);
			flurryParams.Add("Level Number", index.ToString());
			if (currentLevel.frenzyComplete) {
				flurryParams.Add("Was a Replay", "True");
			} else {
				flurryParams.Add("Was a Replay", "false");
			}
			if (thePlayer.fixedDPad) {
				flurryParams.Add("Control Style", "Fixed");
			} else {
				flurryParams.Add("Control Style", "Gesture");
			}
			flurryParams.Add("Death Count", numDeaths.ToString());
			flurryParams.Add("Number of Prizes Won", levelList.numPrizesUnlocked.ToString());
			FlurryBinding.logEventWithParameters("Finished Revenge", flurryParams, false);
			FlurryBinding.logEventWithParameters("Finished Revenge: " + levelList.currentLevel.levelname, flurryParams, false);						
		}

		// Social posts are skipped entirely when there is no socialControl.
		if(gameControl.socialControl != null) {
			if (!gameControl.isRevengeMode) {
				print("POSTING Facebook Won Level");
				gameControl.socialControl.PostLevelWonGraph(levelList.currentLevel.levelNumber);
			}
			if (gameControl.isRevengeMode) {
				int indexOfFrenzy = levelList.frenzyList.IndexOf(levelList.currentLevel);
				if (indexOfFrenzy != -1 ) {
					print("POSTING Facebook FRENZY - IndexOF: " + indexOfFrenzy);
					indexOfFrenzy++; //If you won it, then you have won frenzy of the next number.
					gameControl.socialControl.PostFrenzyGraph(indexOfFrenzy);
				}
			}
			if (!gameControl.isRevengeMode) {
				int bestTime = currentLevel.bestTime;
				// -1 marks that no best time is stored. It is replaced with this run's time so
				// that the tie test below passes on a first clear.
				if(bestTime == -1) {
					bestTime = missionManager.timeTaken;
				}
				// A par-time post only happens when this run ties or beats the stored best, and
				// this run's time, the new best, is within par.
				if( bestTime >= missionManager.timeTaken ) {
					bestTime = missionManager.timeTaken;
					if(bestTime <= missionManager.timePar) {
							print("POSTING Facebook PAR TIME!");
							gameControl.socialControl.PostTimeGraph(levelList.currentLevel.levelNumber, bestTime, missionManager.timePar);
					}
				}
			}
		}

		if(!gameControl.isRevengeMode) {
			// Marks the level complete and unlocked. Revenge mode instead sets only the frenzy
			// flag.
			PlayerPrefs.SetInt(levelName + "_complete", 1);
			PlayerPrefs.SetInt(levelName + "_locked", 0);
		} else {
			PlayerPrefs.SetInt(levelName + "_frenzyComplete", 1);
		}
		
		// The next level is unlocked in both modes. The check is skipped when there is no next
		// level.
		if( nextLevel != null) {
			PlayerPrefs.SetInt(nextLevel.levelname + "_locked", 0);
		}
		
		if(!gameControl.isRevengeMode) {
			//Check Best Time
			int bestTime = currentLevel.bestTime;
			if(bestTime == -1) {
				bestTime = missionManager.timeTaken;
			}
			// Example: a stored best of 45 and this run at 40 gives 45 >= 40, so 40 is written. A
			// stored best of 30 is left unchanged.
			if( bestTime >= missionManager.timeTaken ) {
				PlayerPrefs.SetInt (levelName + "_bestTime", missionManager.timeTaken);
			}
		}

		levelList.SavePowerups();
		levelList.SetLevelObjectData(levelList.GetCurrentLevel());
		// whichTokens is overwritten. The totals below are read, added to and written back, and a
		// missing key reads as 0.
		PlayerPrefs.SetInt(levelName +"_whichTokens", missionManager.whichTokensCollected);
		int num= PlayerPrefs.GetInt(levelName +"_tokensCollected");
		num += missionManager.numTokensCollected;
		PlayerPrefs.SetInt(levelName +"_tokensCollected", num);
		int coins = PlayerPrefs.GetInt("NumCoins");
		coins += missionManager.numCoinsCollected;
		PlayerPrefs.SetInt("NumCoins", coins);

		int tokens = PlayerPrefs.GetInt("CollectedCoins");
		// Adds the level's token count, not the collected count, to the CollectedCoins total.
		tokens += missionManager.numTokensInLevel;
		PlayerPrefs.SetInt("CollectedCoins", tokens);
	}
	private void InitializeExit()
	{		
		// Set first so that Update never calls this again.
		initializedExit = true;
		
		// Points the camera from cameraPosition toward cameraTarget.
		gameControl.transform.position = cameraPosition; 
		Vector3 lookVec = cameraTarget - cameraPosition;
		gameControl.transform.rotation = Quaternion.LookRotation(lookVec);
		
		// Insert state for success animation
		gameControl.guiControl.SetHudState(false);
		// Stops the timer, enemies, pausing and player control before the exit scene plays.
		missionManager.recordTime = false;
		missionManager.DeactivateAllEnemies();
		print("YES Pause");
		gameControl.noPause= true;
		thePlayer.isActive = false;
				
		//Until there is a Gun Anims, there is not reason to have two sets.
		if(!gameControl.isRevengeMode) {
			jones.animation.Play("walking");
		} else if (missionManager.ballFrenzy ) {
			jones.animation.Play("walking");
		} else {
			jones.animation["walkinggun"].speed = 1.5f;
			jones.animation.Play("walkinggun");
		}
		
		jones.transform.position = playerStart;
		jones.transform.rotation = Quaternion.LookRotation(playerDirection);
		
		VersionControl vC;
		// In the editor, renderers with a VersionControl are shown through it, and others are
		// enabled directly.
		foreach(Renderer r in backgroundObjects) {
			if (IsEditor()) {
				vC = r.GetComponent< VersionControl>();
				if(vC) {
					vC.SetRenderActive(true);
				} else {
					r.enabled = true;
				}
			} else { //Setup for iOS, no VC.
				r.enabled = true;
			}
		}
		
		// The menu is activated before SaveLevelData, so it shows the currentLevel data cached in
		// Init.
		exitMenu.SetState(true);
		exitMenu.Activate(currentLevel);
		SaveLevelData();			
		gameControl.guiControl.buttonFaceBook.CheckIfShouldBeActive();
		gameControl.guiControl.buttonFaceBook.mouseUpFlag = true;
		
		foreach(ParticleEmitter p in starParticles) {
			p.emit = true;
		}
		
		//UPDATE - simple Hide gun, instead of hiding gun tip.
		PlayerGun gun = jones.GetComponentInChildren< PlayerGun>();
		// The gun stays visible only in revenge mode without ball frenzy, which matches the gun
		// walk and gun dance.
		if (!gameControl.isRevengeMode) {
			gun.renderer.enabled = false;
		} else if (missionManager.ballFrenzy ) {
			gun.renderer.enabled = false;
		}
		
		for(int i = 0; i < preferenceName.Length; i ++) {
			PlayerPrefs.SetInt(preferenceName[i], preferenceFlag[i]);
		}
		
		audioControl.MusicLoud();
		audioControl.PlayApplause(true);
	}
	private void UpdatePlayerPosition()
	{
		if(!playerInPosition) {
			// Moves 0.025 units per frame.
			jones.transform.position += playerDirection * 0.025f;
			// A sqrMagnitude below 0.01 means within 0.1 units, and the position then snaps to
			// playerFinish. Example: a 2-unit path gets there after 77 frames.
			if((jones.transform.position - playerFinish).sqrMagnitude < 0.01f) {
				jones.transform.position = playerFinish;
				Vector3 lookAt = cameraPosition;
				lookAt.y = 0.2f;
				lookAt -= jones.transform.position;
				
				playerInPosition = true;
				PlayAnimation();
			}
		}
	}
	void Update()
	{
		// Nothing runs until the objective is active.
		if(!isActive) return;
		
		// Keeps the collider mode in step with ball possession while the objective runs.
		if(isDisabled) {
			if(thePlayer.GetHasBall()) {
				isDisabled = false;
				collider.isTrigger = true;
			}
		} else if (!thePlayer.GetHasBall()) {
			isDisabled = true;
			collider.isTrigger = false;
		} 
		
		// The exit sequence is set up on the first frame after the trigger and then advances the
		// walk each frame.
		if(isExiting) {
			if(!initializedExit) {
				InitializeExit();
			}
			UpdatePlayerPosition();
		}
	}
	
	void OnCollisionEnter(Collision collision)
	{
		// The warning shows only for layer 11 colliders touching the solid exit.
		if(collision.collider.gameObject.layer == 11) {
			playerBall.ShowMeWarning(true);
		}
	}
	
	void OnCollisionExit(Collision collision)
	{
		if(collision.collider.gameObject.layer == 11) {
			playerBall.ShowMeWarning(false);
		}
	}
	void OnTriggerEnter(Collider collider)
	{
		// Only the Player-tagged collider starts the exit.
		if(collider.CompareTag("Player") ) {
			thePlayer.InitializeExitState();
			isExiting = true;
		}
	}
	
	private void PlayAnimation()
	{
		thePlayer.isActive = false;
		// Matches the walk choice: the gun dance is used only in revenge mode outside ball frenzy.
		if(!gameControl.isRevengeMode ) {
			jones.animation["Dance1"].speed = 1.1f;
			jones.animation.CrossFade("Dance1", 0.5f);
		} else if (!missionManager.ballFrenzy  ) {
			jones.animation.CrossFade("DanceGun1", 0.2f);
		} else {
			jones.animation.CrossFade("Dance1", 0.5f);
		}
	}
}
