/*
 * Runs a scrolling level-select map. On Awake it loads save and prize data, binds the 40 path
 * segments and the level markers, aligns HUD pieces to the screen's right edge, and queues any
 * newly unlocked normal, frenzy and bonus levels for animated reveals. Each frame, Update runs one
 * mode in priority order: bonus reveals, frenzy reveals, normal reveals, a camera glide, the
 * unlock prompt, then either controller-driven selection or mouse/touch drag-and-tap. The camera
 * rig is this object's transform, and every write to it is clamped to the x/z extents set in
 * Awake. Choosing a level always goes through SetNewLevel, which swaps currentLevel, moves the
 * player marker, refreshes the info panel and saves the choice to PlayerPrefs.
 */
using System;
using System.Collections;
using UnityEngine;

public class LevelSelectControl : ObjectBase {
	
	bool isEditor;
	bool mouseDown;
	/// <summary>
	/// Holds the previous frame's press state. A release is detected when mouseDown is false and
	/// this is still true.
	/// </summary>
	bool mouseDown0;
	bool isActive;
	/// <summary>
	/// Becomes true once a press has travelled past the drag threshold, so the press is treated as
	/// a drag rather than a tap. It is reset on release.
	/// </summary>
	bool hasMovedWorld;
	/// <summary>
	/// Camera bounds. The "Down" values are upper bounds taken from the starting position in Awake,
	/// and the "Up" values are fixed lower bounds. Every clamp keeps x and z within [Up, Down].
	/// </summary>
	float xExtentDown;
	float xExtentUp;
	float zExtentDown;
	float zExtentUp;
	LevelList levelList;
	/// <summary>
	/// currentLevel is the selected marker. currentLevel0 is the candidate found by a click or
	/// raycast, and SetNewLevel consumes it.
	/// </summary>
	internal LevelSelectObject currentLevel;
	LevelSelectObject currentLevel0;
	LevelSelectObject[] levelSelectObjects;
	LevelSelectPlayer levelSelectPlayer;
	Vector3 mouseClickStartPosition;
	Vector3 mouseClickEndPosition;
	Vector3 mousePosition;
	Vector3 mousePosition0;
	Vector3 mouseWorldPosition;
	/// <summary>
	/// Set while the pointer is over a button. It blocks dragging and tap selection until the
	/// pointer is released.
	/// </summary>
	internal bool disableWorldMove;
	
	
	ButtonLevelSelectContinue 	buttonLevelSelectContinue;
	ButtonLevelSelectContinue buttonLevelSelectFrenzy;
	ButtonViewPrizes buttonViewPrizes;
	ButtonOptionsDone buttonDone;
	ButtonLoadLevel buttonBonus;
	
	/// <summary>
	/// Camera glide state. lerpToPositionLerp runs from 0 to 1. The speed of 5 per second makes
	/// each glide last about 0.2 s.
	/// </summary>
	bool 			lerpToPosition;
	float 			lerpToPositionLerp;
	float 			lerpToPositionSpeed;
	Vector3 		lerpToPositionStart;
	Vector3 		lerpToPositionEnd;
	
		
	TextMesh 		textLevelTitle;
	TextMesh 		textLevelSection;
	TextMesh 		textLevelParTime;
	TextMesh 		textLevelBestTime;
		
	TextMesh 		textLevelTokens;
	TextMesh		textFrenzyLine1;
	TextMesh 		textFrenzyLine2;
	TextMesh 		textBonusInfo;
	
	/// <summary>
	/// Set in Awake when not in the editor and the device model string does not contain "pad".
	/// </summary>
	internal bool setIPhonePositions;
	
	Transform mainMenuRoot;
	
	/// <summary>
	/// Indexed by level number 0–39. Awake fills it from children named LevelPath00 to LevelPath39.
	/// </summary>
	LevelSelectPath[] pathObjects;
	// nav sprites
	Renderer starToken;
	Renderer starTime;
	Renderer starFrenzy;
	Renderer starBonus;
	Renderer starFrenzyBackdrop;
	
	internal AudioControl audioControl;
	
	ButtonBase[] sceneButtons;
	
	bool showFrenzyUnlocks;
	bool showFrenzyInit;
	
	/// <summary>
	/// Frenzy reveal queue: the list, the cursor into it and the level number being shown.
	/// </summary>
	ArrayList frenzyLevelsUnlocked;
	int frenzyLevelsUnlockedArrayPos;
	int currentFrenzyLevelUnlocking;
	/// <summary>
	/// Starts at 0.5 so the first frenzy reveal waits half a second. It is only counted down, never
	/// reset, so later entries do not wait again.
	/// </summary>
	float frenzyBeginDelay = 0.5f;
	float frenzyRevealDelay;
	
	bool showLevelUnlocks;
	bool showLevelInit;
	
	ArrayList newLevelsUnlocked;
	int newLevelsUnlockedArrayPos;
	int currentLevelUnlocking;
	
	
	
	
	
	bool showBonusUnlocks;
	ArrayList bonusLevelsUnlocked;
	int bonusLevelsUnlockedArrayPos;
	int currentBonusLevelUnlocking;
	float bonusWaitTimer;
	float bonusBeginTimer;
	bool bonusShowLevelInit;
	

	
	Transform menuPrizes;
	Transform menuBonus;

	
	TextMesh prizesTotal;
	
	LevelSelectMenu levelSelectMenu;

	/// <summary>
	/// Bonus markers indexed by level number minus 40. For example, level 42 goes in slot 2.
	/// </summary>
	LevelSelectObject[] levelSelectBonus;
	
	internal	AchievementsControl achievementsControl;
	
	FrontEndAnimationControl frontEndAnimation;
	
	LevelUnlockBanner bannerFrenzy;
	LevelUnlockBanner bannerBonus;
	FXEmitTrigger bannerParticles;
	
	
	LevelSelectObject clickedLockedLevel;
	bool promptingForUnlock;
	
	LevelSelectPurchaseControl levelSelectPurchaseControl;
	
	
	/// <summary>
	/// Makes next/previous edge-triggered: both axes must return to zero before another step is
	/// taken.
	/// </summary>
	bool requireControlButtonReset;
	bool controlSelectLevel;
	/// <summary>
	/// After controller selection ends, the stick must return to zero before controller mode can
	/// start again.
	/// </summary>
	bool requireControlReset;
	ButtonNavObject[] buttonNavObject;
	LevelSelectFinger levelSelectFinger;
	Renderer[] controllerSelectFinish;
	
	/// <summary>
	/// 45 entries. Indices 0–39 are normal markers found by scene name, and 40–44 are bonus
	/// markers. The next/previous search uses a level number directly as the index.
	/// </summary>
	LevelSelectObject[] levelListOrdered;
	


	
	void Awake () {
		levelList = GetComponent<LevelList>();
		RenderSettings.fog = true;
		isActive = true;
		
		isEditor = IsEditor();
		
		// The device model is only checked outside the editor. Any model name without "pad" sets
		// setIPhonePositions.
		if(!isEditor){
			string devicename = SystemInfo.deviceModel; 
			print("Which Model IOS device: " + devicename);
			devicename = devicename.ToLowerInvariant();
			if(!devicename.Contains("pad"))
			{
				setIPhonePositions = true;
			}
		}
		
		levelSelectMenu = GameObject.Find("MenuBackdrop").GetComponent<LevelSelectMenu>();
		levelSelectMenu.Init();
		
		
		lerpToPosition = false;
		lerpToPositionLerp = 0;
		lerpToPositionSpeed = 5;
		
		mouseDown = false;
		mouseDown0 = false;
		
		hasMovedWorld = false;
		
		// The starting position becomes the upper camera bound on each axis.
		xExtentDown = 		transform.position.x;
		xExtentUp = -4.1f;
		zExtentDown = transform.position.z;
		zExtentUp = -0.1f;
		
		
		// Save data must be loaded before new prizes are checked. Each newly found prize is
		// registered before InitPrizeData runs.
		levelList.InitSaveData();
		levelList.CheckNewPrizes();
		
		if(levelList.newPrizeList.Count > 0){
			for (int i = 0; i < levelList.newPrizeList.Count; i++) {
				levelList.RegisterPrizeAwarded((int)levelList.newPrizeList[i]);
			}
		}
		
		levelList.InitPrizeData();
		
		PlayerPrefs.SetInt("IsRevengeMode", 0);
		
		prizesTotal = GameObject.Find("TextPrizesTotal").GetComponent<TextMesh>();
		prizesTotal.text = levelList.numPrizesUnlocked + "/60";
		
		Transform pathTransform = GameObject.Find("LevelSelectEnvironment").transform;
		
		pathObjects = new LevelSelectPath[40];
		
		string name;
		// Builds two-digit names. For example, i=7 gives "LevelPath07" and i=12 gives
		// "LevelPath12".
		for (int i = 0; i < 40; i++) {
			name = "LevelPath";
			if(i < 10) name += "0";
			name += i.ToString();
			pathObjects[i] = pathTransform.FindChild(name).GetComponent<LevelSelectPath>();
		}

		
		// Bonus markers are stored by levelNumber - 40 and skip path setup. Every other marker
		// claims a path slot counting down from 39, in the order FindObjectsOfType returns them.
		levelSelectObjects = (LevelSelectObject[])FindObjectsOfType(typeof(LevelSelectObject));
		levelSelectBonus = new LevelSelectObject[5];
		LevelSelectObject LSO;
		
		int pathCount = 40;
		for (int i = 0; i < levelSelectObjects.Length; i++) {
			LSO = levelSelectObjects[i];
			if(LSO.levelName.Contains("Bonus")){
				LSO.myLevelObject = levelList.GetLevelByName(LSO.levelName);
				levelSelectBonus[LSO.myLevelObject.levelNumber - 40] = LSO;
				LSO.Init();
				continue;
			}
			
			
			LSO.myLevelObject = levelList.GetLevelByName(LSO.levelName);
			if(LSO.myLevelObject == null){
				print("ERROR::: INVALID LEVEL NAME FOUND");
			}
			LSO.Init();
			
			// init path
			pathCount--;
			// A locked level's path is fully off. An unlocked one shows frenzy unlocked/complete
			// flags from its marker.
			if(LSO.Locked()){
				pathObjects[pathCount].SetState(false, false, false);
			}
			else{
				pathObjects[pathCount].SetState(true, LSO.UnlockedFrenzy(), LSO.CompleteFrenzy());
			}
		}
		
		// Restores the last saved level. If no marker matches, the first marker found is used
		// instead.
		LevelObject myLevelObject = levelList.GetCurrentSavedLevel();
			
		currentLevel = GetLevelSelectObject(myLevelObject);
		if(currentLevel == null){
			print("No level found to match currentlevel variable (most likely a test level");
			currentLevel = levelSelectObjects[0];
		}
		
		mainMenuRoot = 					transform.FindChild("MenuBackdrop");
		
		levelSelectPlayer = GameObject.Find("LevelSelectPlayer").GetComponent<LevelSelectPlayer>();
		levelSelectPlayer.transform.position = currentLevel.GetPlayerPosition();
		
		buttonLevelSelectContinue = GameObject.Find("ButtonLevelSelectContinue").GetComponent<ButtonLevelSelectContinue>();
		buttonLevelSelectFrenzy = GameObject.Find("ButtonLevelSelectFrenzy").GetComponent<ButtonLevelSelectContinue>();
		buttonLevelSelectContinue.Init();
		buttonLevelSelectFrenzy.Init();
		buttonDone = GameObject.Find("ButtonDone").GetComponent<ButtonOptionsDone>();
		buttonViewPrizes = GameObject.Find("ButtonViewPrizes").GetComponent<ButtonViewPrizes>();
		buttonViewPrizes.Init();
		
		buttonBonus = 				GameObject.Find("ButtonBonus").GetComponent<ButtonLoadLevel>();
		buttonBonus.Init();
		
		textLevelTitle = GameObject.Find("TextLevelTitle").GetComponent<TextMesh>();
		textLevelSection = GameObject.Find("TextLevelSection").GetComponent<TextMesh>();
		textLevelParTime = GameObject.Find("TextLevelParTime").GetComponent<TextMesh>();
		textLevelBestTime = GameObject.Find("TextLevelBestTime").GetComponent<TextMesh>();
		textLevelTokens = GameObject.Find("TextLevelTokens").GetComponent<TextMesh>();
		textFrenzyLine1 = GameObject.Find("FrenzyText1").GetComponent<TextMesh>();
		textFrenzyLine2 = GameObject.Find("FrenzyText2").GetComponent<TextMesh>();
		
		textBonusInfo = GameObject.Find("TextBonusInfo").GetComponent<TextMesh>();
		
		starToken = 		GameObject.Find("StarToken").renderer;
		starTime = 			GameObject.Find("StarTime").renderer;
		starFrenzy = 		GameObject.Find("StarFrenzy").renderer;
		starBonus = 		GameObject.Find("StarBonus").renderer;
		starFrenzyBackdrop =GameObject.Find("StarFrenzyBackdrop").renderer;
		
		Transform borderPositionCentre = GameObject.Find("BorderPositionCentre").transform;
		Transform borderPositionRight = GameObject.Find("BorderPositionRight").transform;
		menuPrizes = 		GameObject.Find("MenuPrizes").transform;
		
		menuBonus = GameObject.Find("MenuBonus").transform;
		
		// Finds the world point of the top-right screen corner at the same camera distance as
		// BorderPositionCentre.
		float dst = (borderPositionCentre.position - Camera.main.transform.position).magnitude;
		
		Vector3 v3 = Camera.main.ScreenToWorldPoint(new Vector3(Camera.main.GetScreenWidth(), Camera.main.GetScreenHeight(), dst));
		
		
		// diff is how far the right border marker sits beyond the visible edge. For example, a
		// marker at x=3 with the screen edge at x=2.5 gives diff=0.5. The main menu shifts by
		// -diff, and the other panels and the control sheet shift by +diff.
		float diff = borderPositionRight.position.x - v3.x;
		mainMenuRoot.transform.position -= new Vector3(diff, 0, 0);
		buttonDone.transform.position += new Vector3(diff, 0, 0);
		menuPrizes.position += new Vector3(diff, 0, 0);
		menuBonus.position += new Vector3(diff, 0, 0);
		
		GameObject controlSheet = GameObject.Find("ControllerInfoSheet");
		controlSheet.transform.position += new Vector3(diff, 0, 0);
		
		int totalTokens = levelList.GetTotalTokensCollected();
		int spentTokens = levelList.GetTotalTokensSpent();
		// Available tokens are collected minus spent. At zero, the bonus menu's renderers are
		// hidden and its first child button is deactivated. Otherwise the count is shown.
		int availableTokens = totalTokens - spentTokens;
		if(availableTokens == 0){
			Renderer[] renderers = menuBonus.GetComponentsInChildren<Renderer>();
			foreach (Renderer rend in renderers) {
				rend.enabled = false;
			}
			
			ButtonBase buttons = menuBonus.GetComponentInChildren<ButtonBase>();
			
			buttons.Deactivate();
			buttons.gameObject.SetActive(false);
		}
		else{
			GameObject.Find("TextBonusTotal").GetComponent<TextMesh>().text = availableTokens.ToString();
		}
		
		
		
		// The panel is filled without flashing, and the camera snaps straight to the saved level.
		SetLevelInfo(false);
		PutCameraPositionInSafeZone(currentLevel);
		
		GetAudioControl();
		
		sceneButtons = (ButtonBase[])FindObjectsOfType(typeof(ButtonBase));
		
		if(levelList.numPrizesUnlocked == 0){
			DisablePrizeHud();
		}
		
		frontEndAnimation = GetComponent<FrontEndAnimationControl>();
		frontEndAnimation.Init();
		// The HUD starts at its end positions. DisableHud resets it to start positions when a
		// reveal is queued.
		frontEndAnimation.SetAtEndPositions();
		
		
		// The camera snaps to the first newly unlocked level. The selection and player marker jump
		// to the last one, so the newest level ends up selected after the reveals.
		newLevelsUnlocked = levelList.CheckNewLevelsUnlocked();
		if(newLevelsUnlocked.Count > 0){
			
			newLevelsUnlockedArrayPos = 0;
			DisableHud();
			showLevelUnlocks = true;
			
			LevelObject theLevel = (LevelObject)newLevelsUnlocked[newLevelsUnlockedArrayPos];
			currentLevelUnlocking = theLevel.levelNumber;
			
			PutCameraPositionInSafeZone(levelSelectObjects[levelSelectObjects.Length - 1 - currentLevelUnlocking]);
			
			LevelObject newCurrentLevel = (LevelObject)newLevelsUnlocked[newLevelsUnlocked.Count - 1];
			currentLevel = GetLevelSelectObject(newCurrentLevel);
			levelSelectPlayer.transform.position = currentLevel.GetPlayerPosition();
			SetLevelInfo(false);
		}
		
		// Each later queue snaps the camera again. Because bonus is snapped last, then frenzy,
		// then normal, the final snap always matches the first reveal Update plays.
		frenzyLevelsUnlocked = levelList.CheckNewFrenzyUnlocked();
		if(frenzyLevelsUnlocked.Count > 0){
			frenzyLevelsUnlockedArrayPos = 0;
			DisableHud();
			showFrenzyUnlocks = true;
			
			LevelObject theLevel = (LevelObject)frenzyLevelsUnlocked[frenzyLevelsUnlockedArrayPos];
			currentFrenzyLevelUnlocking = theLevel.levelNumber;
			PutCameraPositionInSafeZone(levelSelectObjects[levelSelectObjects.Length - 1 - currentFrenzyLevelUnlocking]);
		}
		
		// BonusToken1..5 map to bonus slots 0..4. Tokens for bonus levels that are unlocked and
		// complete get the finished material.
		for (int i = 0; i < 5; i++) {
			LevelSelectPath bonusPath = GameObject.Find("BonusToken" + (i + 1)).GetComponent<LevelSelectPath>();
			if(!levelSelectBonus[i].myLevelObject.isLocked && levelSelectBonus[i].myLevelObject.isComplete){
				bonusPath.SetFinishedMaterial();		
			}
		}
		
	
		
		// The bonus reveal starts after 0.5 s. star1 is hidden on every queued bonus marker so
		// each reveal can switch it back on.
		bonusLevelsUnlocked = levelList.CheckNewBonusUnlocked();
		if(bonusLevelsUnlocked.Count > 0){
			bonusLevelsUnlockedArrayPos = 0;
			DisableHud();
			showBonusUnlocks = true;
			
			LevelObject theLevel = (LevelObject)bonusLevelsUnlocked[0];
			currentBonusLevelUnlocking = theLevel.levelNumber - 40;
			
			PutCameraPositionInSafeZone(levelSelectBonus[currentBonusLevelUnlocking]);
			
			bonusBeginTimer = 0.5f;
			bonusWaitTimer = 0;
			
			for (int i = 0; i < bonusLevelsUnlocked.Count; i++) {
				LevelObject aLevel = (LevelObject)bonusLevelsUnlocked[i];
				int index = aLevel.levelNumber - 40;
				
				levelSelectBonus[index].star1.enabled = false;
			}
			
		}
		
		// Reuses an existing Achievements object, or creates one and names it so that later Find
		// calls locate it.
		GameObject achieve = GameObject.Find("Achievements");
		if(!achieve){
			achieve = Instantiate(Resources.Load("Achievements")) as GameObject;
			achieve.name = "Achievements";
			print("Created Achievement Object");
		}
		achievementsControl = achieve.GetComponent<AchievementsControl>();
		
		bannerBonus = GameObject.Find("LevelUnlockBannerBonus").GetComponent<LevelUnlockBanner>();
		bannerFrenzy = GameObject.Find("LevelUnlockBannerFrenzy").GetComponent<LevelUnlockBanner>();
		bannerParticles = GameObject.Find("ConfettiBase").GetComponent<FXEmitTrigger>();
	
		levelSelectPurchaseControl = GetComponent<LevelSelectPurchaseControl>();
		
		buttonNavObject = (ButtonNavObject[])FindObjectsOfType(typeof(ButtonNavObject));
		levelSelectFinger = GameObject.Find("LevelSelectFinger").GetComponent<LevelSelectFinger>();
		
		// The controller-mode finish indicators stay hidden until controller selection starts.
		controllerSelectFinish = GameObject.Find("ControllerSelectFinish").GetComponentsInChildren<Renderer>();
		foreach (Renderer rend in controllerSelectFinish) {
			rend.enabled = false;
		}
		
		CreateLevelListOrdered();
	}
	
	/// <summary>
	/// Runs after every Awake, so achievementsControl is already assigned.
	/// </summary>
	void Start(){
		achievementsControl.CheckAchievements();
	}
	
	
	/// <summary>
	/// Finds or creates the audio object once. Init and the ambience, music and applause calls run
	/// only on that first call, and later calls return the cached component. Awake calls this so
	/// that PlaySound always has a target.
	/// </summary>
	internal AudioControl GetAudioControl(){
		if(audioControl){
			return audioControl;
		}
		
		GameObject aObject = GameObject.Find("AudioControl");
		if(!aObject)
		{
			aObject = (GameObject)Instantiate(Resources.Load("AudioControl"));
			aObject.name = "AudioControl";
		}

		audioControl = aObject.GetComponent<AudioControl>();
		audioControl.Init();
		
		audioControl.PlayAmbience();
		audioControl.PlayMusic(false);
		audioControl.PlayApplause(true);
		
		return audioControl;
	}
	
	/// <summary>
	/// Moves the camera immediately, with no glide, clamped to the extents.
	/// </summary>
	void PutCameraPositionInSafeZone(LevelSelectObject whichLevel){
		Vector3 pos = GetLevelCameraPosition(whichLevel);
	
		if(pos.x < xExtentUp)
			pos.x = xExtentUp;
		if(pos.x > xExtentDown)
			pos.x = xExtentDown;
		if(pos.z < zExtentUp)
			pos.z = zExtentUp;
		if(pos.z > zExtentDown)
			pos.z = zExtentDown;
		
		transform.position = pos;
	}
	
	/// <summary>
	/// Starts a glide toward the current level. The target is not clamped here, but
	/// MoveCameraIntoPosition clamps every step.
	/// </summary>
	void CheckSafeZone(){
		lerpToPositionEnd = GetLevelCameraPosition(currentLevel);
		
		lerpToPositionStart = transform.position;
		lerpToPosition = true;
		lerpToPositionLerp = 0;
	}
	
	
	/// <summary>
	/// Casts the screen centre at depth 1.38 to find the point the camera looks at. diff is that
	/// point's z offset from the rig. Subtracting diff from the level's z puts the player under the
	/// screen centre. Example: diff 2 and player z 5 give rig z 3. x is offset by -0.3, and y is
	/// unchanged.
	/// </summary>
	Vector3 GetLevelCameraPosition(LevelSelectObject whichLevel){
		Vector3 v3 = Camera.main.ScreenToWorldPoint(new Vector3(Camera.main.GetScreenWidth()/2, Camera.main.GetScreenHeight()/2, 1.38f));
		float diff = v3.z - transform.position.z;
	
		Vector3 levelPos = whichLevel.GetPlayerPosition();
		Vector3 pos = transform.position;
	
		pos.x = levelPos.x - 0.3f;
		pos.z = levelPos.z - diff;
		
		return pos;
		
	}
	
	
	/// <summary>
	/// For each queued bonus: an initial 0.5 s delay (first entry only), a one-time setup, then a 1
	/// s wait while the camera glides. After that star1 is restored and the queue advances.
	/// </summary>
	void UpdateBonusUnlocks(){
		
		
		
		if(bonusBeginTimer > 0){
			bonusBeginTimer -= Time.deltaTime;
			return;
		}
		
		// The setup runs once per entry: it selects the marker, starts the glide, unlocks the
		// matching BonusToken (slot + 1), plays the sound and shows the banner and confetti.
		if(!bonusShowLevelInit){
			bonusShowLevelInit = true;
			
			LevelObject theLevel = (LevelObject)bonusLevelsUnlocked[bonusLevelsUnlockedArrayPos];
			currentBonusLevelUnlocking = theLevel.levelNumber - 40;
			print (currentBonusLevelUnlocking);
			lerpToPositionEnd = GetLevelCameraPosition(levelSelectBonus[currentBonusLevelUnlocking]);
		
			levelSelectBonus[currentBonusLevelUnlocking].ClickedMe();
		
			lerpToPosition = true;
			lerpToPositionLerp = 0;
			lerpToPositionStart = transform.position;
			
			bonusWaitTimer = 1;
			
			GameObject.Find("BonusToken" + (currentBonusLevelUnlocking + 1)).GetComponent<LevelSelectPath>().UnlockBonusToken();
			audioControl.PlaySound(AudioAsset.bonusUnlock);
			
			bannerParticles.Activate();
			bannerBonus.Activate();
		}
		
		if(lerpToPosition){
			MoveCameraIntoPosition();
		}
		
		if(bonusWaitTimer > 0){
			bonusWaitTimer -= Time.deltaTime;
			return;
		}
		
		levelSelectBonus[currentBonusLevelUnlocking].star1.enabled = true;
		
		bonusLevelsUnlockedArrayPos++;
		// When the queue ends, the banners stop. If frenzy or normal reveals are still pending,
		// the camera and HUD are left for them. Otherwise the camera glides back to the current
		// level and the HUD returns.
		if(bonusLevelsUnlockedArrayPos >= bonusLevelsUnlocked.Count){
			showBonusUnlocks = false;
			bannerBonus.Deactivate();
			
			bannerParticles.Deactivate();
			
			if(!showLevelUnlocks && !showFrenzyUnlocks){
				// move position back to normal
				lerpToPositionEnd = GetLevelCameraPosition(currentLevel);
				lerpToPosition = true;
				lerpToPositionLerp = 0;
				lerpToPositionStart = transform.position;
			
				EnableHud();
			}
		}
		else{
			bonusShowLevelInit = false;
		}
	}
	
	/// <summary>
	/// Same structure as the bonus reveal, with a 0.5 s initial delay and a 1 s hold per entry. It
	/// only runs after bonus reveals finish, because Update gives bonus priority.
	/// </summary>
	void UpdateFrenzyUnlocks(){
		
		if(frenzyBeginDelay > 0){
			frenzyBeginDelay -= Time.deltaTime;
			return; 
		}
		
		if(!showFrenzyInit){
			showFrenzyInit = true;
			
			LevelObject theLevel = (LevelObject)frenzyLevelsUnlocked[frenzyLevelsUnlockedArrayPos];
			currentFrenzyLevelUnlocking = theLevel.levelNumber;
			// Marker lookups use Length - 1 - levelNumber, which mirrors the level number into
			// levelSelectObjects.
			pathObjects[currentFrenzyLevelUnlocking].ActivateRevengeToken();
			
			levelSelectObjects[levelSelectObjects.Length - 1 - currentFrenzyLevelUnlocking].ClickedMe();
		
			lerpToPositionEnd = GetLevelCameraPosition(levelSelectObjects[levelSelectObjects.Length - 1 - currentFrenzyLevelUnlocking]);
		
			lerpToPosition = true;
			lerpToPositionLerp = 0;
			lerpToPositionStart = transform.position;
			
			frenzyRevealDelay = 1;
			
			audioControl.PlaySound(AudioAsset.bonusUnlock);
			bannerParticles.Activate();
			bannerFrenzy.Activate();
		}
		
		if(lerpToPosition){
			MoveCameraIntoPosition();
		}
		
		if(frenzyRevealDelay > 0){
			frenzyRevealDelay -= Time.deltaTime;
			return;
		}
		
		frenzyLevelsUnlockedArrayPos++;
		if(frenzyLevelsUnlockedArrayPos == frenzyLevelsUnlocked.Count){
			showFrenzyUnlocks = false;
			bannerFrenzy.Deactivate();
			bannerParticles.Deactivate();
			
			// Only normal reveals can still be pending here, so only that flag is checked before
			// returning the camera and HUD.
			if(!showLevelUnlocks){
				lerpToPositionEnd = GetLevelCameraPosition(currentLevel);
				lerpToPosition = true;
				lerpToPositionLerp = 0;
				lerpToPositionStart = transform.position;
			
				EnableHud();
			}
		}
		else{
			showFrenzyInit = false;
		}
	}
	
	/// <summary>
	/// Has no timer. Each entry waits until the path's isActive turns false after FlashOn, then
	/// restores the marker's star and advances.
	/// </summary>
	void UpdateUnlockLevels(){
		
		if(!showLevelInit){
			showLevelInit = true;
			
			LevelObject theLevel = (LevelObject)newLevelsUnlocked[newLevelsUnlockedArrayPos];
			currentLevelUnlocking = theLevel.levelNumber;
			pathObjects[currentLevelUnlocking].FlashOn();
			levelSelectObjects[levelSelectObjects.Length - 1 - currentLevelUnlocking].star1.enabled = false;
			
			lerpToPositionEnd = GetLevelCameraPosition(levelSelectObjects[levelSelectObjects.Length - 1 - currentLevelUnlocking]);
		
			lerpToPosition = true;
			lerpToPositionLerp = 0;
			lerpToPositionStart = transform.position;
		}
		
		if(lerpToPosition){
			MoveCameraIntoPosition();
		}
		
		if(!pathObjects[currentLevelUnlocking].isActive){
			levelSelectObjects[levelSelectObjects.Length - 1 - currentLevelUnlocking].star1.enabled = true;
			
			newLevelsUnlockedArrayPos++;
			// After the last entry, the HUD returns and the level chosen in Awake (the last
			// unlocked) is selected and saved. The camera stays where the last reveal left it.
			if(newLevelsUnlockedArrayPos == newLevelsUnlocked.Count){
				showLevelUnlocks = false;
				EnableHud();
				audioControl.PlaySound(AudioAsset.switchLevels);
				
				currentLevel.ClickedMe();
				PlayerPrefs.SetInt("CurrentLevel", currentLevel.myLevelObject.levelNumber);
			}
			else{
				showLevelInit = false;
			}
		}
	}
	
	/// <summary>
	/// Moves linearly from a fixed start to the target. At 60 fps each frame adds about 0.083, so
	/// the glide reaches 1 and stops after about 12 frames.
	/// </summary>
	void MoveCameraIntoPosition(){
		lerpToPositionLerp += Time.deltaTime * lerpToPositionSpeed;
		if(lerpToPositionLerp >= 1){
			lerpToPositionLerp = 1;
			lerpToPosition = false;
		}
		
		Vector3 pos = Vector3.Lerp(lerpToPositionStart, lerpToPositionEnd, lerpToPositionLerp);
		
		if(pos.x < xExtentUp)
			pos.x = xExtentUp;
		if(pos.x > xExtentDown)
			pos.x = xExtentDown;
		if(pos.z < zExtentUp)
			pos.z = zExtentUp;
		if(pos.z > zExtentDown)
			pos.z = zExtentDown;
	
		transform.position = pos;
	}
	
	/// <summary>
	/// The order decides priority. Each active mode returns early, so a lower mode never runs in
	/// the same frame.
	/// </summary>
	void Update () {
		
		if(!isActive){
			return;
		}
		
		
		if(showBonusUnlocks){
			UpdateBonusUnlocks();
			return;
		}
		
		if(showFrenzyUnlocks){
			UpdateFrenzyUnlocks();
			return;
		}
		
		if(showLevelUnlocks){
			UpdateUnlockLevels();
			return;
		}
		
		if(lerpToPosition){
			MoveCameraIntoPosition();
			return;
		}
		
		if(promptingForUnlock){
			return;
		}
		
		// mouse over buttons rolledOver
		
		if(buttonLevelSelectContinue.rolledOver){
			disableWorldMove = true;
			return;
		}
		if(buttonLevelSelectFrenzy.rolledOver){
			disableWorldMove = true;
			return;
		}
		if(buttonDone.rolledOver){
			disableWorldMove = true;
			return;
		}
		if(buttonViewPrizes.rolledOver){
			disableWorldMove = true;
			return;
		}
		if(buttonBonus.rolledOver)
		{
			disableWorldMove = true;
			return;
		}
		
		
		// Any non-zero stick input enters controller mode, unless a reset is required. Entering
		// deactivates nav buttons, shows the finish indicators, and shows the finger snapped onto
		// the current level.
		Vector2 xAxisVector = new Vector2(Input.GetAxis("ControlMouseX"), Input.GetAxis("ControlMouseY"));
		
		if(xAxisVector.x == 0 && xAxisVector.y == 0)
		{
			requireControlReset = false;
		}
		
		if(!requireControlReset && !controlSelectLevel){
			if(xAxisVector.x != 0 || xAxisVector.y != 0){
				controlSelectLevel = true;
				foreach (ButtonNavObject button in buttonNavObject) {
					button.isActive = false;
				}
				foreach (Renderer rend in controllerSelectFinish) {
					rend.enabled = true;
				}
				
				levelSelectFinger.SetActive(true);
				
				if(currentLevel){
					levelSelectFinger.SnapToLevel(currentLevel.transform.position);
				}
			}
		}
		
		// Controller mode replaces mouse and touch handling for the frame.
		if(controlSelectLevel)
		{
			UpdateControllerLevelSelect(xAxisVector);
			return;
		}
		
		// Mouse/touch stuff
		
		mouseDown = IsMouseDown();
		
		if(mouseDown)
		{
			// Candidates are cleared on every pressed frame and set again by the raycast below. On
			// release they still hold the last pressed frame's hit.
			currentLevel0 = null;
			clickedLockedLevel = null;
			
			mousePosition = GetMousePosition();
			mouseWorldPosition = CreateWorldSpaceVector(mousePosition);
			
			// This uses the previous frame's position. On the first frame of a press, the start
			// position equals the current one, so diff is 0 and no drag delta is applied.
			Vector3 lastWorldPosition = CreateWorldSpaceVector(mousePosition0);
			
			if(!mouseDown0)
			{
				mousePosition0 = mousePosition;
				mouseClickStartPosition = mousePosition;
			}
			
			
			// The squared world distance from the press start must exceed 0.1 (about 0.32 units)
			// to count as a drag. Once set, it stays set until release.
			float diff = (CreateWorldSpaceVector(mouseClickStartPosition) - mouseWorldPosition).sqrMagnitude;
			if( diff > 0.1f)
			{
				hasMovedWorld = true;
			}
			
			if(hasMovedWorld && !disableWorldMove)
			{
				frontEndAnimation.PlayForwards();
			}
			
			if(!disableWorldMove && hasMovedWorld)
			{
				// The camera moves against the finger at 0.6 of the world delta. For example, a
				// finger moving +1 on x moves the camera -0.6.
				float xMovement = lastWorldPosition.x - mouseWorldPosition.x;
				float zMovement = lastWorldPosition.z - mouseWorldPosition.z;
				Vector3 pos = transform.position;
	
				pos.x += xMovement * 0.6f;
				pos.z += zMovement * 0.6f;
	
			
				if(pos.x < xExtentUp)
					pos.x = xExtentUp;
				if(pos.x > xExtentDown)
					pos.x = xExtentDown;
				if(pos.z < zExtentUp)
					pos.z = zExtentUp;
				if(pos.z > zExtentDown)
					pos.z = zExtentDown;
	
				transform.position = pos;
			}
			
			// loop to see whats been clicked on
			Ray ray = Camera.main.ScreenPointToRay(mousePosition);
			RaycastHit[] aHit = Physics.RaycastAll(ray, 20);
			foreach (RaycastHit hit in aHit) {
				if(hit.collider.CompareTag("LevelSelectObject")){
					currentLevel0 = hit.collider.GetComponent<LevelSelectObject>();
					if(!currentLevel0.isBonus){
						if(currentLevel0.myLevelObject.isLocked){
							clickedLockedLevel = currentLevel0;
							currentLevel0 = null;
						}
					}
				}
				if(hit.collider.CompareTag("Button")){
					disableWorldMove = true;
				}
			}
			
			
			
		} // mouse down
		
		// A tap is a release with no drag and no button. It selects a different unlocked level, or
		// offers to unlock a locked one.
		if(!disableWorldMove && !mouseDown && mouseDown0 && !hasMovedWorld)
		{
			if(currentLevel0){
				if(currentLevel0 != currentLevel)
				{
					SetNewLevel(true);
				}
			}else if(clickedLockedLevel)
			{
				PromptToUnlock(clickedLockedLevel, LevelPurchaseType.level);
			}
		}
		
		
		// Next and previous buttons step through levelListOrdered, moving the camera, then fix the
		// nav highlight in case the frenzy button is now hidden.
		float xAxis = Input.GetAxis("ThrowBall");
		float leftXAxis = Input.GetAxis("Previous");
		
		if(xAxis == 0 && leftXAxis == 0){
			requireControlButtonReset = false;	
		}
		
		if(!requireControlButtonReset){
			if(xAxis > 0){
				LevelSelectObject theLevel = FindNextLevel();
				if(theLevel){
					requireControlButtonReset = true;
					currentLevel0 = theLevel;
					SetNewLevel(true);
					CheckCurrentNavButton();
				}
			}
			if(leftXAxis > 0){
				LevelSelectObject theLevel = FindPreviousLevel();
				if(theLevel){
					requireControlButtonReset = true;
					currentLevel0 = theLevel;
					SetNewLevel(true);
					CheckCurrentNavButton();
				}
			}
		}

		// Release clears drag and button blocking for the next press.
		if(!mouseDown){
			hasMovedWorld = false;
			disableWorldMove = false;
		}
		
		
		
		mousePosition0 = mousePosition;
		mouseDown0 = mouseDown;
		
		

	}
	
	
	/// <summary>
	/// If the highlighted frenzy button has its renderer disabled, the highlight moves to the
	/// continue button.
	/// </summary>
	void CheckCurrentNavButton(){
		//continue button
		
		if(buttonLevelSelectFrenzy.buttonNavObject.highlighted && !buttonLevelSelectFrenzy.renderer.enabled){
			buttonLevelSelectFrenzy.buttonNavObject.Highlighted(false);
			buttonLevelSelectContinue.buttonNavObject.Highlighted(true);
		}
		
	}

	
	/// <summary>
	/// Scans upward from the next index, then wraps from 0. Bonus entries always qualify, and
	/// normal entries must be unlocked. Example: at 5, with 6 and 7 locked and 8 unlocked, it
	/// returns 8. It returns currentLevel if nothing qualifies.
	/// </summary>
	LevelSelectObject FindNextLevel(){
		
		int levelNumber = currentLevel.myLevelObject.levelNumber;
		if(levelNumber + 1 < levelListOrdered.Length){
			for (int i = levelNumber + 1; i < levelListOrdered.Length; i++) {
				if(levelListOrdered[i].isBonus){
					return levelListOrdered[i];
				}
			
				if(!levelListOrdered[i].Locked()){
					return levelListOrdered[i];
				}
			}
		}
		
		
		for (int i = 0; i < levelNumber; i++) {
			if(levelListOrdered[i].isBonus){
					return levelListOrdered[i];
			}
			
			if(!levelListOrdered[i].Locked()){
				return levelListOrdered[i];
			}
		}
		return currentLevel;
	}
	
	/// <summary>
	/// Mirror of FindNextLevel: scans down from the previous index, then wraps from the top.
	/// </summary>
	LevelSelectObject FindPreviousLevel(){
		
		int levelNumber = currentLevel.myLevelObject.levelNumber;
		if(levelNumber - 1 > -1){
			for (int i = levelNumber - 1; i > -1 ; i--) {
				if(levelListOrdered[i].isBonus){
					return levelListOrdered[i];
				}
				
				if(!levelListOrdered[i].Locked()){
					levelNumber = levelListOrdered[i].myLevelObject.levelNumber;
					return levelListOrdered[i];
				}
			}
		}
		
		for (int i = levelListOrdered.Length - 1; i > -1 ; i--) {
			if(levelListOrdered[i].isBonus){
					return levelListOrdered[i];
			}
				
			if(!levelListOrdered[i].Locked()){
				levelNumber = levelListOrdered[i].myLevelObject.levelNumber;
				return levelListOrdered[i];
			}
		}
		
		return currentLevel;
	}

	/// <summary>
	/// The finger moves by the stick and returns a vector that scrolls the camera at 2 units per
	/// second per unit of input, with x inverted. The camera does not glide to the level here.
	/// </summary>
	void UpdateControllerLevelSelect(Vector2 controllerInput){
		frontEndAnimation.PlayForwards();
		
		Vector2 xAxisVector = levelSelectFinger.MoveMe(controllerInput);
		
		Vector3 pos = transform.position;
	
		pos.x -= xAxisVector.x * 2 * Time.deltaTime;
		pos.z += xAxisVector.y * 2 * Time.deltaTime;
		
		if(pos.x < xExtentUp)
			pos.x = xExtentUp;
		if(pos.x > xExtentDown)
			pos.x = xExtentDown;
		if(pos.z < zExtentUp)
			pos.z = zExtentUp;
		if(pos.z > zExtentDown)
			pos.z = zExtentDown;
	
		transform.position = pos;
		
		// check if moved
		if(controllerInput.x == 0 && controllerInput.y == 0){
			// check if on a desired level
			Ray ray = Camera.main.ScreenPointToRay(Camera.main.WorldToScreenPoint(levelSelectFinger.transform.position));
			RaycastHit[] aHit = Physics.RaycastAll(ray, 20);
			
			foreach (RaycastHit hit in aHit) {
				if(hit.collider.CompareTag("LevelSelectObject")){
					currentLevel0 = hit.collider.GetComponent<LevelSelectObject>();
					if(!currentLevel0.isBonus){
						if(currentLevel0.myLevelObject.isLocked){
							clickedLockedLevel = currentLevel0;
							currentLevel0 = null;
						}
					}
				}
			}
			
			if(currentLevel0){
				if(currentLevel0 != currentLevel)
				{
					SetNewLevel(false);
				}
			}
		}
		
		if(Input.GetButtonDown("Return")){
			EndControllerLevelSelect();
		}
		
	}
	
	/// <summary>
	/// Glides back to the current level. Nav buttons are re-enabled but must see their input
	/// released first. requireControlReset keeps the stick from re-entering this mode at once.
	/// </summary>
	void EndControllerLevelSelect(){
		CheckSafeZone();
		controlSelectLevel = false;
		requireControlReset = true;
		foreach (ButtonNavObject button in buttonNavObject) {
			button.requireButtonReset = true;
			button.isActive = true;
			button.CheckHighlighted();
		}
		foreach (Renderer rend in controllerSelectFinish) {
			rend.enabled = false;
		}
		
		levelSelectFinger.SetActive(false);
	}
	
	/// <summary>
	/// Requires currentLevel0 to be set. The old marker is released before the switch. The panel is
	/// refreshed with flashing, nav highlights are rechecked, and the level number is saved.
	/// </summary>
	void SetNewLevel(bool moveToSafeArea){
		
		if(currentLevel ){
			currentLevel.NotActive();
		}
		
		currentLevel = currentLevel0;
		
		currentLevel.ClickedMe();
		
		
		
		levelSelectPlayer.MoveMe(currentLevel.GetPlayerPosition());
		
		
		audioControl.PlaySound(AudioAsset.switchLevels);
		
		if(moveToSafeArea){
			CheckSafeZone();
		}
		
		
		SetLevelInfo(true);
		
		foreach (ButtonNavObject button in buttonNavObject) {
			button.CheckHighlighted();
		}
		
		PlayerPrefs.SetInt("CurrentLevel", currentLevel.myLevelObject.levelNumber);
		
	}
	
	internal void PromptToUnlock(LevelSelectObject clickedLockedLevel){
		PromptToUnlock(clickedLockedLevel, LevelPurchaseType.level);
	}
	
	/// <summary>
	/// A null level ends the prompt and plays the HUD forward. Otherwise promptingForUnlock halts
	/// Update's input handling until this is called again with null.
	/// </summary>
	internal void PromptToUnlock(LevelSelectObject clickedLockedLevel, LevelPurchaseType purchaseType){
		
		
		if(!UseInAppPurchase())
		{
			return; // no unlock function in free version
		}
		
		if(clickedLockedLevel == null){
			promptingForUnlock = false;
			frontEndAnimation.PlayForwards();
			return;
		}
		
		promptingForUnlock = true;
		frontEndAnimation.PlayBackwards();
		levelSelectPurchaseControl.TurnOn(true, purchaseType);
	}
	
	/// <summary>
	/// Matches by name with a linear search and returns null when none match.
	/// </summary>
	LevelSelectObject GetLevelSelectObject(LevelObject whichLevel){
		
		foreach (LevelSelectObject lso in levelSelectObjects) {
			if(lso.levelName == whichLevel.levelname){
				return lso;
			}
		}
		
		print ("DIDNT FIND LEVELSELECT OBJECT FROM LEVEL: " + whichLevel.levelname);
		
		return null;
		
	}
	
	
	
	/// <summary>
	/// In the editor, input is the left mouse button. On a device, any touch counts.
	/// </summary>
	bool IsMouseDown(){
		
		if(isEditor){
			if(Input.GetMouseButton(0)){
				return true;
			}
		}
		else{
			if(Input.touchCount > 0){
				return true;
			}
		}
		
		
		return false;
	}
	
	/// <summary>
	/// Precondition: mouseDown is already set for this frame. Otherwise it logs and returns a zero
	/// vector. On a device, only the first touch is read.
	/// </summary>
	Vector3 GetMousePosition(){
		if(!mouseDown){
			print ("DON'T CALL WHEN MOUSEBUTTON IS UP");
			return Vector3.zero * -1;
		}
		
		if(isEditor){
			return Input.mousePosition;
		}
		else{
			return Input.touches[0].position;
		}
	}	
		
	void SetLevelInfo(bool animateText){
		
		// Level numbers are stored 0-based, so stored 39 becomes 40 and stays normal, while stored
		// 40 becomes 41 and uses the bonus panel.
		int levelNumber = currentLevel.myLevelObject.levelNumber + 1;
		
		if(levelNumber > 40){
			SetLevelInfoBonus(animateText);
		}else{
			SetLevelInfoNormal(animateText);
		}
		
		
	}
	
	void SetLevelInfoBonus(bool animateText){
		textLevelTitle.text = "BONUS";
		// Example: stored level 42 shows "Bonus Level 3". A bonus level's completion is read from
		// its frenzyComplete flag.
		textLevelSection.text = "Bonus Level " + (currentLevel.myLevelObject.levelNumber + 1 - 40);
		levelSelectMenu.SetBonusMode();
		
		buttonLevelSelectFrenzy.Deactivate();
		
		
		starBonus.enabled = false;
		
		
		// A locked bonus keeps continue unclickable and shows its unlock requirement instead.
		if(currentLevel.myLevelObject.isLocked){
			buttonLevelSelectContinue.SetUnClickable();
			textBonusInfo.text = GetBonusInfoText();
			return;
		}
		
		// continue must be active
		buttonLevelSelectContinue.SetClickable();
		buttonLevelSelectContinue.Activate();
		
		if(animateText){
			buttonLevelSelectContinue.FlashMe();
		}
			
		if(currentLevel.myLevelObject.frenzyComplete){
			textBonusInfo.text = "BONUS COMPLETE!";
			starBonus.enabled = true;
			
		}else{
			textBonusInfo.text = "BONUS UNLOCKED!";
		}
	}
	
	void SetLevelInfoNormal(bool animateText){
		int levelNumber = currentLevel.myLevelObject.levelNumber + 1;
		
		levelSelectMenu.SetNormalMode();
		
		// 1-based sections: 1–9 are HEDGE, 10–20 MEDIEVAL, 21–30 URBAN and 31–40 TECH.
		string s = "HEDGE";
		if(levelNumber > 9){
			s = "MEDIEVAL";
		}
		if(levelNumber > 20){
			s = "URBAN";
		}
		if(levelNumber > 30){
			s = "TECH";
		}
		textLevelTitle.text = s;
		s = "Section " + levelNumber;
		textLevelSection.text = s;
	
		buttonLevelSelectContinue.SetClickable();
		buttonLevelSelectContinue.Activate();
		
		if(animateText){
			buttonLevelSelectContinue.FlashMe();
		}
	
		// Both counts are padded to two digits. For example, 7 of 12 shows "07/12" and 3 of 5
		// shows "03/05".
		int tokensCollected = currentLevel.myLevelObject.tokensCollected;
		string tokenString = string.Empty;
		if(tokensCollected < 10)
			tokenString = "0";
		tokenString += tokensCollected;
		
		
		if(currentLevel.myLevelObject.numTokens < 10)
			tokenString += "/0";
		else
			tokenString += "/";
		
			
		tokenString += currentLevel.myLevelObject.numTokens;
		
		textLevelTokens.text = tokenString;
		
		// A best time of -1 means no recorded run.
		if(currentLevel.myLevelObject.bestTime != -1){
			textLevelBestTime.text = CreateTimeStringFromFloat(currentLevel.myLevelObject.bestTime);		
		}else{
			textLevelBestTime.text = "NA";
		}
	
		textLevelParTime.text = CreateTimeStringFromFloat(currentLevel.myLevelObject.parTime);
	
	
		if(currentLevel.CompleteTokens()){
			starToken.enabled = true;
		}else{
			starToken.enabled = false;
		}
		
		if(currentLevel.CompleteTime()){
			starTime.enabled = true;
		}else{
			starTime.enabled = false;
		}
		
		// A hasFrenzy of -1 means the level has no frenzy mode. Any other value is the prize count
		// that unlocks it. The panel then shows one of three states: complete, locked with that
		// requirement, or unlocked.
		if(currentLevel.myLevelObject.hasFrenzy == -1){
			textFrenzyLine1.text = "NA";
			textFrenzyLine2.text = string.Empty;
			
			buttonLevelSelectFrenzy.Deactivate();
			
			starFrenzyBackdrop.enabled = false;
			starFrenzy.enabled = false;
		}else{
			
			buttonLevelSelectFrenzy.SetClickable();
			buttonLevelSelectFrenzy.Activate();
		
			if(animateText){
				buttonLevelSelectFrenzy.FlashMe();
			}
		
			if(currentLevel.myLevelObject.frenzyComplete){
				textFrenzyLine1.text = "COMPLETE!";
				textFrenzyLine2.text = string.Empty;
				starFrenzyBackdrop.enabled = true;
				starFrenzy.enabled = true;
			}else if(!currentLevel.UnlockedFrenzy()){
				buttonLevelSelectFrenzy.SetUnClickable();
				textFrenzyLine1.text = "UNLOCKED AT";
				textFrenzyLine2.text = currentLevel.myLevelObject.hasFrenzy + " PRIZES";
				starFrenzyBackdrop.enabled = false;
				starFrenzy.enabled = false;
			}else{
				textFrenzyLine1.text = "UNLOCKED!";
				textFrenzyLine2.text = string.Empty;
				starFrenzyBackdrop.enabled = true;
				starFrenzy.enabled = false;
			}
		}
	}
	
	/// <summary>
	/// Seconds are truncated. For example, 125.7 gives "02:05". Minutes are padded to at least two
	/// digits.
	/// </summary>
	string CreateTimeStringFromFloat(float theTime){
		string timeStr = string.Empty;
		int timeMinute = (int)(theTime / 60);
		int timeSecond = (int)(theTime - (timeMinute * 60));
		
		if(timeMinute < 10){
				timeStr += "0";
		}
		timeStr += timeMinute + ":";
		if(timeSecond < 10){
			timeStr += "0";
		}
		timeStr += timeSecond;
		
		return timeStr;
		
	}

	/// <summary>
	/// Stops Update and disables every button collected in Awake.
	/// </summary>
	internal void Deactivate(){
		isActive = false;
		foreach (ButtonBase B in sceneButtons) {
			B.Disable();
		}
	}
	
	/// <summary>
	/// Snaps the HUD animation to its start positions and hides the Done button and player marker
	/// while reveals play.
	/// </summary>
	void DisableHud(){
		FrontEndAnimationControl lerpControl = GetComponent<FrontEndAnimationControl>();
			
		lerpControl.SetAtStartPositions();
		
		buttonDone.Deactivate();
		
		levelSelectPlayer.Deactivate();
	}
	
	/// <summary>
	/// Plays the HUD back in and restores the Done button, with a flash, and the player marker.
	/// </summary>
	void EnableHud(){
		FrontEndAnimationControl lerpControl = GetComponent<FrontEndAnimationControl>();
		
		lerpControl.PlayForwards();
		buttonDone.Activate();
		buttonDone.FlashMe();
		levelSelectPlayer.Activate();
	}
	
	void DisablePrizeHud(){
		menuPrizes.renderer.enabled = false;
		prizesTotal.renderer.enabled = false;
		
		buttonViewPrizes.Deactivate();
	}
	
	
	/// <summary>
	/// Records the unlock, then reloads the LevelSelect scene through the wipe so Awake rebuilds
	/// all state.
	/// </summary>
	internal void PurchasedUnlock(){
		
		levelList.PurchasedUnlockLevels();
		
		TransitionWipe theWipe = Camera.main.GetComponentInChildren<TransitionWipe>();
		theWipe.LoadLevel("LevelSelect");
		
	}
	
	internal void PurchaseCancelled(){
		levelSelectPurchaseControl.PurchaseCancelled();
	}
	
	internal void PurchaseFailed(){
		levelSelectPurchaseControl.PurchaseError();
	}
	
	internal void PlayButtonSound(){
		audioControl.PlaySound(AudioAsset.buttonClick);
	}
	
	/// <summary>
	/// Uses the bonus slot (level number minus 40) to pick the text. Slot 0 needs half of all
	/// tokens, slot 2 all tokens, slots 1 and 3 need 20 and 40 par times, and slot 4 needs 50
	/// prizes. Example: 200 total tokens with 80 collected gives "Get 20 more". Any other slot
	/// returns an empty string.
	/// </summary>
	string GetBonusInfoText(){
		string bonusMessage = string.Empty;
		int levelNumber = currentLevel.myLevelObject.levelNumber - 40;
		if( levelNumber== 0)
		{
			int bonusTokenTarget = levelList.totalTokens / 2;
			bonusTokenTarget -= levelList.GetTotalTokensCollected();
			bonusMessage = "Get " + bonusTokenTarget + " more Tokens to \nunlock this Bonus level!";
	
		} 
		if( levelNumber == 1)
		{
			int bonusParTimeTarget = 20 - levelList.numParTimes;
			bonusMessage = "Get par-time in " + bonusParTimeTarget + "\nmore levels to unlock \nthis bonus level.";
	
		} 
		if( levelNumber == 2)
		{
			
			int bonusTokenTarget = levelList.totalTokens;
			bonusTokenTarget -= levelList.GetTotalTokensCollected();
			bonusMessage = "Get " + bonusTokenTarget + " more Tokens to \nunlock this Bonus level!";
	
		} 
		if(levelNumber == 3)
		{
			int bonusParTimeTarget = 40 - levelList.numParTimes;
			bonusMessage = "Get par-time in " + bonusParTimeTarget + "\nmore levels to unlock \nthis bonus level.";
		} 
		
		if(levelNumber == 4)
		{
			int bonusPrizeTarget = 50 - levelList.numPrizesUnlocked;
			bonusMessage = "Win " + bonusPrizeTarget + " more prizes to\nunlock this Bonus level!";
			
		}
		return bonusMessage;
	}
	
	
	
	/// <summary>
	/// Projects a screen point onto the plane 5 units in front of the main camera. Drag deltas are
	/// measured there.
	/// </summary>
	Vector3 CreateWorldSpaceVector(Vector3 screenSpaceVector){
		return Camera.main.ScreenToWorldPoint(new Vector3(screenSpaceVector.x, screenSpaceVector.y, 5)
				);
	}
	
	/// <summary>
	/// Fills 0–39 from LevelSelectObject0..39 and 40–44 from LevelSelectBonus1..5, so each level
	/// number maps to its index.
	/// </summary>
	void CreateLevelListOrdered(){
		levelListOrdered = new LevelSelectObject[45];
		
		for (int i = 0; i < 40; i++) {
			levelListOrdered[i] = GameObject.Find("LevelSelectObject" + i).GetComponent<LevelSelectObject>();
		}
		
		for (int i = 0; i < 5; i++) {
			levelListOrdered[i + 40] = GameObject.Find("LevelSelectBonus" + (i + 1)).GetComponent<LevelSelectObject>();
		}
		
	}
		
	
	
}
