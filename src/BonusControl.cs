/*
 * Runs the bonus-wheel scene as a per-frame state machine: Init reads saved counts and finds scene
 * objects, Activate chooses the tutorial or the host intro, and Update hands each frame to the
 * handler for the current BonusAction. While waiting, a downward swipe or controller push calls
 * InitializeWheelSpin. That method spends a token, moves currentPrize forward a random number of
 * slots and sets a rotation target. UpdateWheelSpin turns the wheel toward that target, and
 * FinishedSpin pays the prize in that slot through the Won* helpers. After a short pause the scene
 * waits for another spin or, with no tokens left, plays the outro. ExitBonusMode then saves coins,
 * tokens and speech positions and loads the next scene.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BonusControl : ObjectBase 
{
	/// <summary>
	/// This frame's press state, set by SetMouseStatus.
	/// </summary>
	private bool mouseDown;
	/// <summary>
	/// Last frame's press state, copied at the end of Update, so mouseDown &amp;&amp; !mouseDown0
	/// is true only on the frame a press begins.
	/// </summary>
	private bool mouseDown0;
	/// <summary>
	/// Chooses mouse input instead of touch input in SetMouseStatus and GetMousePosition.
	/// </summary>
	private bool isEditor;
	
	private AudioControl audioControl;
	
	/// <summary>
	/// Where the current press began, recorded on its first frame; the swipe distance is measured
	/// from here.
	/// </summary>
	private Vector3 mouseStartPosition;
	private Vector3 mousePosition;
	
	/// <summary>
	/// Spin rotations in Euler degrees; spins change only x, and currentRotation carries over so
	/// each spin starts where the last one stopped.
	/// </summary>
	private Vector3 startRotation;
	private Vector3 finalRotation;
	private Vector3 currentRotation;
	private Transform wheel;
	
	/// <summary>
	/// Cleared when a spin finishes and set again only on a frame with no press held, so a finger
	/// still down after a swipe cannot start another spin.
	/// </summary>
	private bool canBeginSpinning;
	/// <summary>
	/// Progress of the current spin from 0 to 1; spinSpeed is how much of it passes per second.
	/// </summary>
	private float spinLerp;
	private float spinSpeed;
	/// <summary>
	/// 360 / 16 = 22.5 degrees per slot, one for each entry of prizeList.
	/// </summary>
	private float spinIncrements;
	/// <summary>
	/// Slot contents in wheel order; currentPrize indexes it and stays in 0..15.
	/// </summary>
	private PrizeType[] prizeList;
	private int currentPrize;
	
	private Vector3 hostLookAudience;
	private Vector3 hostLookWheel;
	private Animation theHost;
	private HeadLookController hostLookController;
	
	private Animation thePlayer;
	
	/// <summary>
	/// Counts down the pause after a spin. It starts from postSpinTime, and WonBurgler sets it to
	/// postSpinTimeLong.
	/// </summary>
	private float postSpinTimer;
	private float postSpinTime;
	private float postSpinTimeLong;
	
	
	private BonusAction currentAction;
	
	private SpeechBubbleFrontEnd hostSpeechBubble;
	
	private SpeechBubbleFrontEnd playerSpeechBubble;
	private string[] playerSpinSpeech;
	/// <summary>
	/// Speech positions cycle through their arrays, are read from PlayerPrefs and written back in
	/// ExitBonusMode, so lines continue across sessions.
	/// </summary>
	private int playerSpinSpeechPos;
	private string[] playerBurglerSpeech;
	private int playerBurglerSpeechPos;
	
	private string[] hostReactionsGood;
	private string[] hostReactionsBad;
	private int hostReactionsGoodSpeechPos;
	private int hostReactionsBadSpeechPos;
	
	private int hostIntroSpeechPos;
	private int hostOutroSpeechPos;
	
	private LevelList levelList;
	/// <summary>
	/// totalTokens minus totalTokensSpent gives the spins available when the scene loads.
	/// </summary>
	private int totalTokensSpent;
	private int totalTokens;
	private int numSpinsThisSession;
	private TextMesh textTokens;
	/// <summary>
	/// Actual coin balance, changed as soon as a prize is paid.
	/// </summary>
	private int numCoins;
	/// <summary>
	/// Balance at load, so ExitBonusMode can work out the net gain.
	/// </summary>
	private int numCoins0;
	/// <summary>
	/// Number shown on screen, moved one step at a time by AddCoin and RemoveCoin rather than set
	/// from numCoins.
	/// </summary>
	private int numDisplayCoins;
	private TextMesh textCoins;
	private PrizesCoinsAnim prizesCoinsAnim;
	private FXFade tokenShockwave;
	
	private Animation hostess;
	
	private Animation wheelAnimation;
	
	private bool bonusRoundOver;
	
	private SequenceBonusTutorial bonusTutorial;
	
	private ButtonBonusDone buttonBonusDone;
	
	private enum BonusAction
	{
		waitingForPlayer,
		spinningWheel,
		postSpinPause,
		playTutorial,
		playIntro,
		playOutro,
		loadingNextLevel
	}
	
	private enum PrizeType
	{
		coins,
		nothing,
		burgler,
		newLife,
		random1,
		random2,
		ballreturn,
		freeze,
		cloak,
		mine
	}
	
	private BonusPrizesCamera bonusPrizesCamera;
	
	private bool playingIntro;
	private TransitionWipe fadePlane;
	private bool isActive;
	
	private AudioSource spinWheelSound;
	
	/// <summary>
	/// Each upgrade level caps the matching owned count: a power-up is only added while owned is
	/// below its upgrade level.
	/// </summary>
	private int minesUpgrades;
	private int minesOwned;
	
	private int ballsUpgrades;
	private int ballsOwned;
	
	private int cloaksUpgrades;
	private int cloaksOwned;
	
	private int freezesUpgrades;
	private int freezesOwned;
	
	/// <summary>
	/// Contents of the random1 and random2 slots, rolled again at the start of every spin.
	/// </summary>
	private PrizeTypeList randomPrize1;
	private PrizeTypeList randomPrize2;
	
	private BonusWheel bonusWheel;
	private BonusWheelPowerup bonusWheelPowerup;
	private FXFade bonusWheelPowerupShockwave;
	
	/// <summary>
	/// Persisted count of the first two spins ever made, whose landing slots are fixed.
	/// </summary>
	private int firstSpins;
	
	/// <summary>
	/// Set when a controller push starts a spin and cleared only once the axis reads 0, so a held
	/// stick starts one spin, not one per frame.
	/// </summary>
	private bool requireControllerReset;
	
	// Use this for initialization
	void Awake() 
	{
		// Init fills every field, so it must run before the first Update.
		Init();
	}
	
	internal void Init()
	{		
		isEditor = IsEditor();
		
		// PlayerPrefs.GetInt returns 0 for a key never saved, so a new player starts with no
		// upgrades and no power-ups.
		freezesUpgrades = PlayerPrefs.GetInt("UpgradeFreeze");
		minesUpgrades = PlayerPrefs.GetInt("UpgradeMines");
		cloaksUpgrades = PlayerPrefs.GetInt("UpgradeScrambler");
		ballsUpgrades = PlayerPrefs.GetInt("UpgradeReturns");
		
		freezesOwned = PlayerPrefs.GetInt("NumFreezes");
		minesOwned = PlayerPrefs.GetInt("NumMines");
		cloaksOwned = PlayerPrefs.GetInt("NumCloaks");
		ballsOwned = PlayerPrefs.GetInt("NumReturns");
		
		if (!isEditor)
		{			
			string deviceModel = SystemInfo.deviceModel;
			
			deviceModel = deviceModel.ToLowerInvariant();
		}
			
		fadePlane = GetComponentInChildren<TransitionWipe>();
		levelList = GetComponent<LevelList>();
		
		// GetSavedData reads coins and token totals from levelList, so its save data has to be set
		// up first.
		levelList.InitSaveData();
			    
	    GetSavedData();
		GetAudioControl();		
		    
	    textCoins = GameObject.Find("BonusCoins").GetComponent<TextMesh>();
	    textCoins.text = FormatIntToString(numCoins);
	    
	    prizesCoinsAnim = GameObject.Find("PrizesCoinsAnim").GetComponent<PrizesCoinsAnim>();
	    prizesCoinsAnim.Init();
	    
	    
	    
		// For example, 12 tokens collected and 9 already spent leave 3 spins this session.
		numSpinsThisSession = totalTokens - totalTokensSpent;
		textTokens = GameObject.Find("BonusTokens").GetComponent<TextMesh>();
		// FormatIntToString pads single digits, so 3 shows as "03".
		textTokens.text = FormatIntToString(numSpinsThisSession);
		tokenShockwave = GameObject.Find("TokenShockwave").GetComponent<FXFade>();
		
		print("TEXT: " + textTokens.text);
		
		
		
		finalRotation = Vector3.zero;
		
		spinIncrements = 22.5f;
		wheel = GameObject.Find("BonusWheel").transform;
		bonusWheel = wheel.GetComponent<BonusWheel>();
		
		thePlayer = GameObject.Find("PlayerStart").GetComponentInChildren<Animation>();
		PlayerFaceControl pFace = thePlayer.GetComponentInChildren<PlayerFaceControl>();
		
		playerSpeechBubble = GameObject.Find("SpeechBubblePlayer").GetComponent<SpeechBubbleFrontEnd>();		
		playerSpeechBubble.Init(false, thePlayer.transform, new Vector3(0, 0.7f, -0.2f));
		playerSpeechBubble.myFaceControl = pFace;
		SetUpPlayerSpeech();
		
		playerSpinSpeechPos = PlayerPrefs.GetInt("PlayerSpinSpeechPos");
		
		// Sixteen slots, matching spinIncrements. Six of them pay coins and two pay nothing. The
		// burgler, ballreturn, freeze, newLife, cloak and mine slots are fixed, and random1 and
		// random2 take whatever SetupRandomSlots rolled.
		prizeList = new PrizeType[16]{
			PrizeType.burgler,
			PrizeType.coins,
			PrizeType.ballreturn,
			PrizeType.coins,
			PrizeType.random1,
			PrizeType.coins,
			PrizeType.freeze,
			PrizeType.newLife,
			PrizeType.nothing,
			PrizeType.coins,
			PrizeType.cloak,		
			PrizeType.random2,	
			PrizeType.nothing,
			PrizeType.coins,
			PrizeType.mine,
			PrizeType.coins
		};
		
		hostLookAudience = GameObject.Find("HostLookAudience").transform.position;
		hostLookWheel = GameObject.Find("HostLookWheel").transform.position;
		theHost = GameObject.Find("HostStart").GetComponentInChildren<Animation>();
		hostLookController = theHost.GetComponentInChildren<HeadLookController>();
		// The host faces the audience between spins and turns to the wheel only while it spins.
		hostLookController.target = hostLookAudience;
		
		// Pause after an ordinary spin; the long value is used after a burgler.
		postSpinTime = 0.25f;
		postSpinTimeLong = 1.5f;
		
		hostSpeechBubble = GameObject.Find("SpeechBubbleHost").GetComponent<SpeechBubbleFrontEnd>();		
		hostSpeechBubble.Init(false, theHost.transform, new Vector3(0, 0.8f, -0.2f));
		hostSpeechBubble.myFaceControl = GameObject.Find("HostStart").GetComponentInChildren<PlayerFaceControl>();
		hostSpeechBubble.myAnimationNode = theHost;
		hostSpeechBubble.talkAnimation = "Speak";
		hostSpeechBubble.stopTalkAnimation = "Stand";
		// The reaction positions read below index into the arrays built here.
		SetUpHostReactionSpeech();
		
		hostReactionsGoodSpeechPos = PlayerPrefs.GetInt("HostReactionsGoodSpeechPos");
		hostReactionsBadSpeechPos = PlayerPrefs.GetInt("HostReactionsBadSpeechPos");
		
		hostess = GameObject.Find("HostessStart").GetComponentInChildren<Animation>();
		
		wheelAnimation = GameObject.Find("BonusPrizes").animation;
		
		bonusRoundOver = false;
		
		buttonBonusDone = GameObject.Find("ButtonBonusDone").GetComponent<ButtonBonusDone>();
		buttonBonusDone.Init();
		buttonBonusDone.Deactivate();
		
		Transform positionCentre = GameObject.Find("BorderPositionCentre").transform;
		Transform positionRight = GameObject.Find("BorderPositionRight").transform;
		// Distance from the camera to the centre marker, used as the depth for converting the
		// screen corner to world space.
		float zDistance = (positionCentre.position - Camera.main.transform.position).magnitude;		
		// World point of the screen's top-right corner at that depth.
		Vector3 rightDoneEdge = Camera.main.ScreenToWorldPoint(new Vector3(Camera.main.GetScreenWidth(), Camera.main.GetScreenHeight(), zDistance));	
		
		// How far the right marker lies beyond the visible right edge. The button is moved left by
		// that amount, so it stays on screen at any aspect ratio. For example, a marker 0.5 units
		// past the edge moves the button 0.5 units left.
		float rightAdj = positionRight.position.x - rightDoneEdge.x;
		
		buttonBonusDone.transform.position -= new Vector3(rightAdj, 0, 0);		
		
		
		spinWheelSound = GetComponent<AudioSource>();
		
		bonusPrizesCamera = GetComponent<BonusPrizesCamera>();
		bonusPrizesCamera.Init();
		
		bonusPrizesCamera.Activate(BonusPrizesCamera.BonusCameraMovement.BonusBegin);
		
		
		// With no tokens the scene never activates, and the next Update sends the player back to
		// LevelSelect.
		if (numSpinsThisSession == 0)
		{
			print("********************WARNING***********************************");
			print("THIS SHOULDN'T HAVE HAPPENED - LOADED BONUS LEVEL WITH 0 TOKENS");
			
			isActive = false;
		}
		else
		{
			Activate();
		}
		
		bonusWheelPowerup = GameObject.Find("BonusWheelPowerup").GetComponent<BonusWheelPowerup>();
		bonusWheelPowerupShockwave = GameObject.Find("BonusWheelPowerupShockwave").GetComponent<FXFade>();
		
		// How many of the two fixed opening spins have already happened; InitializeWheelSpin reads
		// it.
		firstSpins = PlayerPrefs.GetInt("BonusWheelInitialSpins");
	}
	
	internal void Activate()
	{
		// The tutorial is shown once ever. The flag is saved before it plays, so leaving during
		// the tutorial does not bring it back.
		if (PlayerPrefs.GetInt("BonusTutorial") == 0)
		{
			PlayerPrefs.SetInt("BonusTutorial", 1);
			bonusTutorial = GameObject.Find("SequenceBonusTutorial").GetComponent<SequenceBonusTutorial>();			
			bonusTutorial.Activate();
			// On this path the done button stays deactivated; it is only turned on with the intro.
			currentAction = BonusAction.playTutorial;
		}
		else
		{
			currentAction = BonusAction.playIntro;
			
			// GetHostIntroSpeech advances the saved intro position, so each visit opens with the
			// next line.
			hostSpeechBubble.SetSpeech(GetHostIntroSpeech());
			hostSpeechBubble.TurnOnTimed(4f, true);
			
			buttonBonusDone.Activate();
		}	
		
		isActive = true;
	}
	
	
	// Update is called once per frame
	void Update () 
	{
		// Reached only when Init found no tokens; the scene is left at once.
		if (!isActive)
		{
			fadePlane.LoadLevel("LevelSelect");			
			return;
		}
		
		// These are separate ifs, not else-ifs, so a handler that switches state lets the next
		// state's handler run in the same frame. Starting a spin advances it one step at once, and
		// finishing a spin starts the pause countdown in that frame. Moving from tutorial or intro
		// to waiting takes effect one frame later.
		if (currentAction == BonusAction.waitingForPlayer)
		{
			UpdatePlayerInteraction();
		}
		
		if (currentAction == BonusAction.spinningWheel)
		{
			UpdateWheelSpin();
		}
		
		if (currentAction == BonusAction.postSpinPause)
		{
			UpdatePostSpinPause();
		}
		
		if (currentAction == BonusAction.playTutorial)
		{
			UpdateTutorial();
		}
		
		if (currentAction == BonusAction.playIntro)
		{
			UpdateIntro();
		}
		
		if (currentAction == BonusAction.playOutro)
		{
			UpdateOutro();
		}
		
		
		
		// Once the stick returns to rest, a new push may start another spin.
		if (Input.GetAxis("ControlMovementY") == 0)
		{
			requireControllerReset = false;
		}
		
		
		
		// Must stay the last step of Update so that press-start detection compares with the
		// previous frame.
		mouseDown0 = mouseDown;
	}
	
	private void UpdateWheelSpin()
	{
		
		// The spin is linear in time. For example, with spinSpeed 1/1.75 the wheel reaches its
		// target after 1.75 seconds.
		spinLerp += Time.deltaTime * spinSpeed;
		
		// Clamping means the last frame puts the wheel exactly on finalRotation, which the next
		// spin then uses as its start.
		if (spinLerp >= 1f)
		{
			spinLerp = 1f;
			// FinishedSpin changes the state, so UpdateWheelSpin stops being called after this
			// frame.
			FinishedSpin();
		}
		
		currentRotation = Vector3.Lerp(startRotation, finalRotation, spinLerp);
		
		wheel.localRotation = Quaternion.Euler(currentRotation);
		
		
	}
	
	private void UpdatePostSpinPause()
	{
		postSpinTimer -= Time.deltaTime;
		
		if (postSpinTimer <= 0f)
		{
			// The token count is checked after the pause, not when the spin ends, so the last
			// prize's animation and pause play before the outro.
			if (numSpinsThisSession == 0)
			{
				InitBonusRoundEnd();
			}
			else
			{
				currentAction = BonusAction.waitingForPlayer;
				hostLookController.target = hostLookAudience;
				
				// The hostess gestures toward the wheel again as a cue that the next spin can
				// start.
				hostess.CrossFade("GestureRight", 0.2f);
			}
			
		}
	}
	
	private void UpdateOutro()
	{
		// The outro lasts as long as the host's speech bubble is shown.
		if (!hostSpeechBubble.isActive)
		{
			ExitBonusMode();
		}
	}
	
	private string GetHostReaction(bool good)
	{
		// The index is advanced before it is read, so the saved position is the last line shown
		// and the next call shows the one after it. Reaching the array length wraps back to 0.
		if (good)
		{
			hostReactionsGoodSpeechPos++;
			if (hostReactionsGoodSpeechPos == hostReactionsGood.Length) hostReactionsGoodSpeechPos = 0;
			return hostReactionsGood[hostReactionsGoodSpeechPos];
		}
		
		//else if bad
		hostReactionsBadSpeechPos++;
		if (hostReactionsBadSpeechPos == hostReactionsBad.Length) hostReactionsBadSpeechPos = 0;
		return hostReactionsBad[hostReactionsBadSpeechPos];
	}
	
	private void SetupRandomSlots()
	{
		// The pool only holds power-ups the player has room for, where owned is below the upgrade
		// level. Megacoin and burgler are always in it, so the pool has 2 to 6 entries.
		List<PrizeTypeList> possiblePrizes = new List<PrizeTypeList>();		
		
		if (ballsUpgrades > ballsOwned)
		{
			possiblePrizes.Add(PrizeTypeList.ballreturn);			
		}
		if (freezesUpgrades > freezesOwned)
		{
			possiblePrizes.Add(PrizeTypeList.freeze);			
		}
		if (cloaksUpgrades > cloaksOwned)
		{
			possiblePrizes.Add(PrizeTypeList.cloak);			
		}
		if (minesUpgrades > minesOwned)
		{
			possiblePrizes.Add(PrizeTypeList.mine);			
		}		
		
		possiblePrizes.Add(PrizeTypeList.megacoin);
		possiblePrizes.Add(PrizeTypeList.burgler);
		
		// Random.Range with int arguments excludes the maximum, so every pool index can come up.
		// For example, with only mines having room the pool is mine, megacoin and burgler, each
		// with a 1 in 3 chance.
		int roller = UnityEngine.Random.Range(0, possiblePrizes.Count);
		
		
		randomPrize1 = possiblePrizes[roller];
		
		// The second slot is rolled separately and can match the first.
		roller = UnityEngine.Random.Range(0, possiblePrizes.Count);
		randomPrize2 = possiblePrizes[roller];
		
		// This runs at the start of each spin, after currentPrize is set, so FinishedSpin pays
		// what was rolled for this spin and the wheel shows it while turning.
		bonusWheel.SetMaterials(randomPrize1, randomPrize2);
	}
	
	private void FinishedSpin()
	{
		currentAction = BonusAction.postSpinPause;
		// The timer is set before the prize is paid, so WonBurgler's longer pause replaces this
		// one.
		postSpinTimer = postSpinTime;
		canBeginSpinning = false;
		
		string hostSpeech = string.Empty;
		
		// Exactly one of the following checks matches, because each slot holds a single PrizeType.
		if (prizeList[currentPrize] == PrizeType.coins)
		{
			if (UnityEngine.Random.Range(0, 2) == 0)
			{
				thePlayer.CrossFade("SpinWheelHappy1", 0.2f);
			}
			else
			{
				thePlayer.CrossFade("SpinWheelHappy2", 0.2f);
			}
			thePlayer.PlayQueued("HoldWheel");
			
			
			hostSpeech = GetHostReaction(true);
			// Plain coin slots pay 10; the newLife slot and megacoin pay 20 through WonMegaCoins.
			prizesCoinsAnim.AddCoins(10);
			numCoins += 10;
			
			audioControl.PlaySound(AudioAsset.gotToken);
		}
		
		if (prizeList[currentPrize] == PrizeType.newLife)
		{
			hostSpeech = WonMegaCoins();
		}
		
		if (prizeList[currentPrize] == PrizeType.burgler)
		{
			hostSpeech = WonBurgler();
		}
		
		if (prizeList[currentPrize] == PrizeType.nothing)
		{
			hostSpeech = WonNothing();
		}
		
		if (prizeList[currentPrize] == PrizeType.ballreturn)
		{			
			// A fixed power-up slot counts as a miss until that upgrade has been bought. Once it
			// has, WonRandomPrize plays the win even if the owned count is already at its cap, and
			// in that case the count does not rise.
			if (ballsUpgrades <= 0)
			{
				hostSpeech = WonNothing();
			}
			else
			{
				hostSpeech = WonRandomPrize(PrizeTypeList.ballreturn);
			}
		}
		
		if (prizeList[currentPrize] == PrizeType.freeze)
		{			
			if (freezesUpgrades <= 0)
			{
				hostSpeech = WonNothing();
			}
			else
			{
				hostSpeech = WonRandomPrize(PrizeTypeList.freeze);
			}
		}
		
		if (prizeList[currentPrize] == PrizeType.cloak)
		{			
			if (cloaksUpgrades <= 0)
			{
				hostSpeech = WonNothing();
			}
			else
			{
				hostSpeech = WonRandomPrize(PrizeTypeList.cloak);
			}
		}
		
		if (prizeList[currentPrize] == PrizeType.mine)
		{
			if (minesUpgrades <= 0)
			{
				hostSpeech = WonNothing();
			}
			else
			{
				hostSpeech = WonRandomPrize(PrizeTypeList.mine);
			}
		}
		
		if (prizeList[currentPrize] == PrizeType.random1)
		{					
			hostSpeech = WonRandomPrize(randomPrize1);		
		}
		
		if (prizeList[currentPrize] == PrizeType.random2)
		{			
			hostSpeech = WonRandomPrize(randomPrize2);			
		}
		
		// There's still spins left
		if (numSpinsThisSession > 0)
		{
			hostSpeechBubble.SetSpeech(hostSpeech);
			hostSpeechBubble.TurnOnTimed(2f, false);
		}
		
		wheelAnimation.Play();
		
		if (numSpinsThisSession == 0)
		{
			postSpinTime = postSpinTimeLong;
		}
		
		// The spin sound started in InitializeWheelSpin is stopped when the wheel comes to rest.
		spinWheelSound.Stop();
	}
	
	private string WonNothing()
	{
		if (UnityEngine.Random.Range(0, 2) == 0)
		{
			thePlayer.CrossFade("SpinWheelSad1", 0.2f);
		}
		else
		{
			thePlayer.CrossFade("SpinWheelSad2", 0.2f);
		}
		thePlayer.PlayQueued("HoldWheel");
		
		audioControl.PlaySound(AudioAsset.spinFail);
		// Every miss, whether an empty slot or a power-up not yet unlocked, gets a bad host
		// reaction.
		return GetHostReaction(false);
	}
	
	private string WonRandomPrize(PrizeTypeList whichPrize)
	{
		// Megacoin and burgler can only arrive here from a random slot, and they pay out like
		// their fixed slots.
		if (whichPrize == PrizeTypeList.megacoin)
		{
			return WonMegaCoins();
		}
		
		
		if (whichPrize == PrizeTypeList.burgler) return WonBurgler();
		
		if (UnityEngine.Random.Range(0, 2) == 0)
		{
			thePlayer.CrossFade("SpinWheelHappy1", 0.2f);
		}
		else
		{
			thePlayer.CrossFade("SpinWheelHappy2", 0.2f);
		}
		thePlayer.PlayQueued("HoldWheel");
		
		// Owned counts rise only below their upgrade cap and are saved to PlayerPrefs straight
		// away. Coins, by contrast, are only saved in ExitBonusMode.
		if (whichPrize == PrizeTypeList.mine)
		{
			if (minesOwned < minesUpgrades)
			{
				minesOwned++;
				PlayerPrefs.SetInt("NumMines", minesOwned);
			}
		}
		else if (whichPrize == PrizeTypeList.cloak)
		{
			if (cloaksOwned < cloaksUpgrades)
			{
				cloaksOwned++;
				PlayerPrefs.SetInt("NumCloaks", cloaksOwned);
			}
		}	
		else if (whichPrize == PrizeTypeList.freeze)
		{
			if (freezesOwned < freezesUpgrades)
			{
				freezesOwned++;
				PlayerPrefs.SetInt("NumFreezes", freezesOwned);
			}
		}
		else if (whichPrize == PrizeTypeList.ballreturn)
		{
			if (ballsOwned < ballsUpgrades)
			{
				ballsOwned++;
				PlayerPrefs.SetInt("NumReturns", ballsOwned);
			}		
		}
		
		audioControl.PlaySound(AudioAsset.purchaseUpgrade);
		
		// The pop-up and shockwave play even when the count was already at its cap.
		bonusWheelPowerup.Activate(whichPrize);		
		bonusWheelPowerupShockwave.Activate();
		
		return GetHostReaction(true);
	}
	
	
	private string WonMegaCoins()
	{
		if (UnityEngine.Random.Range(0, 2) == 0)
		{
			thePlayer.CrossFade("SpinWheelHappy1", 0.2f);
		}
		else
		{
			thePlayer.CrossFade("SpinWheelHappy2", 0.2f);
		}
		thePlayer.PlayQueued("HoldWheel");
		
		// 20 coins, twice a plain coin slot.
		prizesCoinsAnim.AddCoins(20);
		audioControl.PlaySound(AudioAsset.gotToken);
		
		numCoins += 20;
		return GetHostReaction(true);
	}
	
	private string WonBurgler()
	{
		if (UnityEngine.Random.Range(0, 2) == 0)
		{
			thePlayer.CrossFade("SpinWheelSad1", 0.2f);
		}
		else
		{
			thePlayer.CrossFade("SpinWheelSad2", 0.2f);
		}
		thePlayer.PlayQueued("HoldWheel");
			
		// Sets the timer FinishedSpin just started, giving the longer 1.5 second pause.
		postSpinTimer = postSpinTimeLong;
		
		// The burgler takes up to 10 coins and never leaves a negative balance: 25 becomes 15, 7
		// becomes 0, and 0 stays 0.
		if (numCoins > 0)
		{
			if (numCoins - 10 < 0)
			{
				prizesCoinsAnim.LostCoins(numCoins);
				numCoins = 0;
			}
			else
			{
				prizesCoinsAnim.LostCoins(10);
				numCoins -= 10;
			}
		}
		
		// The index is read before it is advanced, so the saved position is the next line to show,
		// unlike the host reactions.
		playerSpeechBubble.SetSpeech(playerBurglerSpeech[playerBurglerSpeechPos]);
		playerSpeechBubble.TurnOnTimed(2f, false);
		playerBurglerSpeechPos++;
		if (playerBurglerSpeechPos == playerBurglerSpeech.Length) playerBurglerSpeechPos = 0;
		
		audioControl.PlaySound(AudioAsset.spinBurgler);
		
		return GetHostReaction(false);
	}
	
	
	private void InitBonusRoundEnd()
	{
		// The guard makes sure the outro starts only once.
		if (bonusRoundOver) return;
		
		bonusRoundOver = true;
		
		thePlayer.CrossFade("Dance2", 0.5f);
		
		hostLookController.target = hostLookAudience;
		
		hostSpeechBubble.SetSpeech(GetHostOutroSpeech());
		hostSpeechBubble.TurnOnTimed(4f, true);
		
		// From here UpdateOutro waits for the speech bubble to close, then calls ExitBonusMode.
		currentAction = BonusAction.playOutro;
	}
	
	
	
	private void InitializeWheelSpin()
	{
		currentAction = BonusAction.spinningWheel;		
		
		// The number of slots to move forward, 0 to 15, since the int maximum is excluded.
		int numSpins = UnityEngine.Random.Range(0, 16);
		// The first two spins a player ever makes are fixed. The first moves 3 slots and the
		// second 0 slots, and the count is saved so this happens only once.
		if (firstSpins < 2)
		{
			firstSpins++;
			PlayerPrefs.SetInt("BonusWheelInitialSpins", firstSpins);
			
			if (firstSpins == 1)
			{
				numSpins = 3;
			}
			if (firstSpins == 2)
			{
				numSpins = 0;
			}
		}
		// Both numbers are at most 15, so one subtraction wraps the sum back into range: 13 + 5 =
		// 18 becomes 2.
		currentPrize += numSpins;
		if (currentPrize > 15) currentPrize -= 16;		
		
		if (currentRotation.x >= 360) currentRotation.x -= 360;
		startRotation = currentRotation;
		finalRotation = currentRotation;
		// Two full turns plus 22.5 degrees per slot. For example, 3 slots give 720 + 67.5 = 787.5
		// degrees, so the wheel's final angle matches the slot in currentPrize.
		finalRotation.x += 720 + (spinIncrements * numSpins);
		
		spinLerp = 0f;
		// The spin lasts the reciprocal of this speed, between 1.5 and 2 seconds.
		spinSpeed = 1f / UnityEngine.Random.Range(1.5f, 2f);
		
		thePlayer.CrossFade("SpinWheel", 0.1f);
		
		
		// Player spin lines use read-then-advance, so the saved position is the next line to show.
		playerSpeechBubble.SetSpeech(playerSpinSpeech[playerSpinSpeechPos]);
		playerSpeechBubble.TurnOnTimed(2f, false);
		playerSpinSpeechPos++;
		if (playerSpinSpeechPos == playerSpinSpeech.Length) playerSpinSpeechPos = 0;
		
		hostLookController.target = hostLookWheel;
		
		hostess.CrossFade("GestureLeft", 0.2f);
		
		// The token is spent as the spin starts. totalTokensSpent goes to levelList in
		// ExitBonusMode.
		numSpinsThisSession--;
		totalTokensSpent++;
		textTokens.text = FormatIntToString(numSpinsThisSession);
		tokenShockwave.Activate();
		
		
		spinWheelSound.Play();
		
		SetupRandomSlots();
	}
	
	private void UpdatePlayerInteraction()
	{
		// With no spins left, input is ignored while the last pause runs down to the outro.
		if (numSpinsThisSession == 0) return;
		
		SetMouseStatus();
		
		if (!mouseDown)
		{
			// Releasing the press re-arms spinning after a finished spin.
			canBeginSpinning = true;
		}
		
		if (!canBeginSpinning) return;
		
		if (mouseDown && !mouseDown0)
		{
			mouseStartPosition = GetMousePosition();
		}
		
		if (mouseDown)
		{
			mousePosition = GetMousePosition();
			
			// Screen y grows upward, so a negative difference means a downward drag. More than 80
			// pixels down from where the press began starts a spin.
			float yDif = mousePosition.y - mouseStartPosition.y;
			
			if (yDif < -80f)
			{
				InitializeWheelSpin();
				return;
			}
		}
		// Controller path: pushing the axis past 0.5 spins once, then waits for the axis to return
		// to 0 before it can spin again.
		if (!requireControllerReset)
		{
			if (Input.GetAxis("ControlMovementY") > 0.5f)
			{
				requireControllerReset = true;
				InitializeWheelSpin();
				return;
			}
		}
		
	}
	
	private void UpdateTutorial()
	{
		// Control passes to the player once the tutorial sequence reports it has finished.
		if (bonusTutorial.isFinished)
		{
			currentAction = BonusAction.waitingForPlayer;
		}
	}
	
	private void UpdateIntro()
	{
		// The intro ends when the host's timed speech closes, or earlier if the player pushes the
		// controller axis.
		if (!hostSpeechBubble.isActive)
		{
			currentAction = BonusAction.waitingForPlayer;
		}
		if (Input.GetAxis("ControlMovementY") > 0.5f)
		{
			hostSpeechBubble.DismissMe();
			currentAction = BonusAction.waitingForPlayer;
		}
	}
	
	internal AudioControl GetAudioControl()
	{
		// Cached after the first call, so the lookup and the music start below run only once per
		// instance.
		if (audioControl != null) return audioControl;
		
		GameObject objAudioControl = GameObject.Find("AudioControl");
		
		if (objAudioControl == null)
		{
			// When the scene has no AudioControl, one is made from the Resources prefab and given
			// the same name, so later lookups find it.
			objAudioControl = (GameObject)Instantiate(Resources.Load("AudioControl"));
			objAudioControl.name = "AudioControl";
		}
			
		audioControl = objAudioControl.GetComponent<AudioControl>();
		audioControl.Init();
		audioControl.PlayAmbience();
		audioControl.PlayMusic(false);
		audioControl.PlayApplause(true);
		
		return audioControl;
	}
	
	private void SetMouseStatus()
	{
		mouseDown = false;
		
		if (isEditor)
		{
			// In the editor the left mouse button counts as the press.
			mouseDown = Input.GetMouseButton(0);
		}
		else
		{
			// On a device, any number of touches counts as one press.
			if (Input.touches.Length > 0) mouseDown = true;
		}
	}
	
	private Vector3 GetMousePosition()
	{
		// This will generate errors, don't run it when mouseButton is up...
		if (!mouseDown)
		{
			print("DON'T CALL WHEN MOUSEBUTTON IS UP");
			return Vector3.zero * -1;
		}
		
		
		if (isEditor)
		{
			return Input.mousePosition;
		}
		else
		{		
			return Input.touches[0].position;			
		}
		
	}
	
	/// <summary>
	/// Called from outside as the coin animation runs. It only moves the displayed count, not
	/// numCoins.
	/// </summary>
	internal void AddCoin()
	{
		numDisplayCoins++;
		textCoins.text = FormatIntToString(numDisplayCoins);
	}
	
	internal void RemoveCoin()
	{
		numDisplayCoins--;
		textCoins.text = FormatIntToString(numDisplayCoins);
	}
	
	private string FormatIntToString(int whichNumber)
	{
		// Pads to two digits: 7 becomes "07" and 12 stays "12".
		if (whichNumber > 9)
			return whichNumber.ToString();
		else
			return "0" + whichNumber;
	}
	
	internal void ExitBonusMode()
	{
		// Saves every speech position so the next visit continues each cycle where this one
		// stopped.
		PlayerPrefs.SetInt("PlayerBurglerSpeechPos", playerBurglerSpeechPos);
		PlayerPrefs.SetInt("PlayerSpinSpeechPos", playerSpinSpeechPos);
		
		PlayerPrefs.SetInt("HostReactionsBadSpeechPos", hostReactionsBadSpeechPos);
		PlayerPrefs.SetInt("HostReactionsGoodSpeechPos", hostReactionsGoodSpeechPos);
		
		PlayerPrefs.SetInt("HostIntroSpeechPos", hostIntroSpeechPos);
		PlayerPrefs.SetInt("HostOutroSpeechPos", hostOutroSpeechPos);
		
		levelList.SetNumCoins(numCoins);
		levelList.SetNumTokensSpent(totalTokensSpent);
		
		// Net coins gained this visit, which can be negative after burgler losses. It is added to
		// the running CollectedCoins total.
		int numCoinsGot = numCoins - numCoins0;
		
		int numCoinsCollected = PlayerPrefs.GetInt("CollectedCoins");
		
		numCoinsCollected += numCoinsGot;
		print("Total Coins Collected: " + numCoinsCollected);
		
		PlayerPrefs.SetInt("CollectedCoins", numCoinsCollected);
		
		buttonBonusDone.Deactivate();
		
		// No Update handler matches this state, so the scene sits idle while the next level loads.
		currentAction = BonusAction.loadingNextLevel;
		
		// The SSTime scene is shown once, the first time the player leaves here after levelList
		// reports any par times.
		if (levelList.numParTimes > 0 && PlayerPrefs.GetInt("ShownTimeSS") == 0)
		{
			PlayerPrefs.SetInt("ShownTimeSS", 1);
			fadePlane.LoadLevel("SSTime");
			return;
		}
		
		fadePlane.LoadLevel("LevelSelect");
	}
	
	internal void GetSavedData()
	{
		playerBurglerSpeechPos = PlayerPrefs.GetInt("PlayerBurglerSpeechPos");
		playerSpinSpeechPos = PlayerPrefs.GetInt("PlayerSpinSpeechPos");
		hostReactionsBadSpeechPos = PlayerPrefs.GetInt("HostReactionsBadSpeechPos");
		hostReactionsGoodSpeechPos = PlayerPrefs.GetInt("HostReactionsGoodSpeechPos");
		
		hostIntroSpeechPos = PlayerPrefs.GetInt("HostIntroSpeechPos");
		hostOutroSpeechPos = PlayerPrefs.GetInt("HostOutroSpeechPos");

		numCoins = levelList.GetNumCoins();
		// Snapshot used by ExitBonusMode to work out the coins gained.
		numCoins0 = numCoins;
		numDisplayCoins = numCoins;
		
		// Token totals come from levelList, and Init subtracts them to get this session's spins.
		totalTokens = levelList.GetTotalTokensCollected();
		totalTokensSpent = levelList.GetTotalTokensSpent();
	}
	
	private void SetUpPlayerSpeech()
	{
		// 61 spin lines and 17 burgler lines; the saved positions cycle through these lengths.
		playerSpinSpeech = new string[61];
		playerSpinSpeech[0] = "GO FOR COINS!";
		playerSpinSpeech[1] = "COINS!";
		playerSpinSpeech[2] = "COME ON COINS!";
		playerSpinSpeech[3] = "BIG COINS!";
		playerSpinSpeech[4] = "COIN! COIN! COIN!";
		playerSpinSpeech[5] = "NO BURGLARS!";
		playerSpinSpeech[6] = "GIVE ME THAT SWEET COIN!";
		playerSpinSpeech[7] = "BABY NEEDS NEW SHOES!";
		playerSpinSpeech[8] = "NO BURGLAR, NO BURGLAR!";
		playerSpinSpeech[9] = "PAPA WANTS NEW GOLFCLUBS!";
		playerSpinSpeech[10] = "Coins, COINS!";
		playerSpinSpeech[11] = "COIN TASTIC!";
		playerSpinSpeech[12] = "COINS FOR CHUCK!";
		playerSpinSpeech[13] = "COINY COINY COIN!";
		playerSpinSpeech[14] = "GRANDPA NEEDS THE CANDY!";
		playerSpinSpeech[15] = "BACK OFF BURGLARS!";
		playerSpinSpeech[16] = "COIN coin COIN!";
		playerSpinSpeech[17] = "BRING THE COINS!";
		playerSpinSpeech[18] = "COINS TO CHUCK!";
		playerSpinSpeech[19] = "NO BURGLAR!";
		playerSpinSpeech[20] = "COINS!";
		playerSpinSpeech[21] = "BRING IT IN!";
		playerSpinSpeech[22] = "MAMA WANTS A FOOT RUB!";
		playerSpinSpeech[23] = "COINS!";
		playerSpinSpeech[24] = "BACK OFF BURGLAR!";
		playerSpinSpeech[25] = "COINS OR NO COINS? COINS!";
		playerSpinSpeech[26] = "COME ON COINS!";
		playerSpinSpeech[27] = "WHEEL OF COINS!";
		playerSpinSpeech[28] = "Coins, COINS!";
		playerSpinSpeech[29] = "THE PRICE IS COINS!";
		playerSpinSpeech[30] = "NO BURGLAR!";
		playerSpinSpeech[31] = "go... COINS!";
		playerSpinSpeech[32] = "COINS!";
		playerSpinSpeech[33] = "COIN! COIN! COIN!";
		playerSpinSpeech[34] = "I'VE SEEN THINGS YOU \nPEOPLE WOULDN'T BELIEVE!";
		playerSpinSpeech[35] = "COIN! COIN! COIN!";
		playerSpinSpeech[36] = "NO BURGLARS!";
		playerSpinSpeech[37] = "GIVE ME THAT SWEET COIN!";
		playerSpinSpeech[38] = "IT'S COIN TIME!";
		playerSpinSpeech[39] = "GOTTA SPEND COIN \nTO MAKE COINS!";
		playerSpinSpeech[40] = "YOU'RE THE MAN NOW DOG!";
		playerSpinSpeech[41] = "NO BURGLAR, NO BURGLAR!";
		playerSpinSpeech[42] = "COINS! COINS!";
		playerSpinSpeech[43] = "NO BURGLAR!";
		playerSpinSpeech[44] = "I WANTS THE COINS!";
		playerSpinSpeech[45] = "COINS!";
		playerSpinSpeech[46] = "COINS!";
		playerSpinSpeech[47] = "THEY'RE DIGGING \nIN THE WRONG PLACE!";
		playerSpinSpeech[48] = "COINS!";
		playerSpinSpeech[49] = "COIN! COIN! COIN!";
		playerSpinSpeech[50] = "NO BURGLARS!";
		playerSpinSpeech[51] = "COIN coin COINS!";
		playerSpinSpeech[52] = "GIVE ME THE COIN!";
		playerSpinSpeech[53] = "FLIP A COIN!";
		playerSpinSpeech[54] = "HEAD IT'S COINS, TAILS IT'S ALSO...\nCOINS!";
		playerSpinSpeech[55] = "INTO THE GARBAGE \nCHUTE FLYBOY!";
		playerSpinSpeech[56] = "COINS and... COINS!";
		playerSpinSpeech[57] = "NO BURGLAR!";
		playerSpinSpeech[58] = "NO BURLGERS!";
		playerSpinSpeech[59] = "COINS!";
		playerSpinSpeech[60] = "COME ON, IT'S COIN TIME!";



		playerBurglerSpeech = new string[17];
		playerBurglerSpeech[0] = "DAMN YOU BURGLAR!!";
		playerBurglerSpeech[1] = "STOP! STOP!";
		playerBurglerSpeech[2] = "NOT AGAIN!";
		playerBurglerSpeech[3] = "STUPID BURGLAR!";
		playerBurglerSpeech[4] = "GET OUT OF IT BURGLAR!";
		playerBurglerSpeech[5] = "HEY! NO!";
		playerBurglerSpeech[6] = "BURGLAR AGAIN?!!";
		playerBurglerSpeech[7] = "COINS NOT BURGLARS!";
		playerBurglerSpeech[8] = "NO, WAIT!!";
		playerBurglerSpeech[9] = "I HATE THIS GUY!";
		playerBurglerSpeech[10] = "YOU SUCK BURGLAR!";
		playerBurglerSpeech[11] = "WHY?!!";
		playerBurglerSpeech[12] = "NO FAIR!";
		playerBurglerSpeech[13] = "HEY STOP!";
		playerBurglerSpeech[14] = "NO, COINS!";
		playerBurglerSpeech[15] = "YOU IDIOT BURGLAR!";
		playerBurglerSpeech[16] = "I HATE THIS \nSTUPID BURGLAR!";
	}
	
	private void SetUpHostReactionSpeech()
	{
		// 40 good and 34 bad reactions, indexed by the positions GetHostReaction advances.
		hostReactionsGood = new string[40];
		hostReactionsGood[0] = "Nice!";
		hostReactionsGood[1] = "Sweet!";
		hostReactionsGood[2] = "Excellent!";
		hostReactionsGood[3] = "Good Spin!";
		hostReactionsGood[4] = "Great job!";
		hostReactionsGood[5] = "Top spin!";
		hostReactionsGood[6] = "That'll help!";
		hostReactionsGood[7] = "Ah, nice one!";
		hostReactionsGood[8] = "Good job!";
		hostReactionsGood[9] = "Sweet spin!";
		hostReactionsGood[10] = "Killer Miller!";
		hostReactionsGood[11] = "Outstanding!";
		hostReactionsGood[12] = "Great!";
		hostReactionsGood[13] = "Awesome!";
		hostReactionsGood[14] = "That'll be handy!";
		hostReactionsGood[15] = "Yes!";
		hostReactionsGood[16] = "Good stuff!";
		hostReactionsGood[17] = "Yep - that'll do!";
		hostReactionsGood[18] = "That's the way!";
		hostReactionsGood[19] = "Shine Get!";
		hostReactionsGood[20] = "Gotta be happy with that!";
		hostReactionsGood[21] = "That's the ticket!";
		hostReactionsGood[22] = "Doing great!";
		hostReactionsGood[23] = "Handy!";
		hostReactionsGood[24] = "Yes, nice!";
		hostReactionsGood[25] = "Yep!";
		hostReactionsGood[26] = "Groovy!";
		hostReactionsGood[27] = "Keep that up!";
		hostReactionsGood[28] = "Nice!";
		hostReactionsGood[29] = "Good!";
		hostReactionsGood[30] = "Sensational spin!";
		hostReactionsGood[31] = "I'm so proud!";
		hostReactionsGood[32] = "Great spinning!";
		hostReactionsGood[33] = "Spin City!";
		hostReactionsGood[34] = "Killing it!";
		hostReactionsGood[35] = "Yes, excellent!";
		hostReactionsGood[36] = "Fantastic!";
		hostReactionsGood[37] = "First Rate!";
		hostReactionsGood[38] = "Sensational!";
		hostReactionsGood[39] = "Superb!";
		
		hostReactionsBad = new string[34];
		hostReactionsBad[0] = "Too bad!";
		hostReactionsBad[1] = "Whoops!";
		hostReactionsBad[2] = "Oh well!";
		hostReactionsBad[3] = "Next Time!";
		hostReactionsBad[4] = "No!";
		hostReactionsBad[5] = "Damn!";
		hostReactionsBad[6] = "Sorry!";
		hostReactionsBad[7] = "Aw!";
		hostReactionsBad[8] = "Oh, bad spin!";
		hostReactionsBad[9] = "Upsetting!";
		hostReactionsBad[10] = "Shame!";
		hostReactionsBad[11] = "Don't worry!";
		hostReactionsBad[12] = "Oh no!";
		hostReactionsBad[13] = "Ew, whoops!";
		hostReactionsBad[14] = "Oops!";
		hostReactionsBad[15] = "Nope, sorry!";
		hostReactionsBad[16] = "Ah, no.";
		hostReactionsBad[17] = "That's no help.";
		hostReactionsBad[18] = "Sorry, no.";
		hostReactionsBad[19] = "Not this time!";
		hostReactionsBad[20] = "Errg...";
		hostReactionsBad[21] = "Nope, next time!";
		hostReactionsBad[22] = "You'll get it!";
		hostReactionsBad[23] = "Not happy!";
		hostReactionsBad[24] = "Not that one!";
		hostReactionsBad[25] = "Close!";
		hostReactionsBad[26] = "One more and \nyou'd have had it.";
		hostReactionsBad[27] = "Whoops!";
		hostReactionsBad[28] = "Oh! So close.";
		hostReactionsBad[29] = "Ahhh...";
		hostReactionsBad[30] = "Next spin will be \nthe one.";
		hostReactionsBad[31] = "Rats!";
		hostReactionsBad[32] = "Nup.";
		hostReactionsBad[33] = "Sorry, not to be!";
	}
	
	private string GetHostIntroSpeech()
	{
		// The array is rebuilt on every call. The position is advanced before it is read, and any
		// value at or past the length wraps to 0.
		string[] intro = new string[16];
		intro[0] = "It's bonus time again!";
		intro[1] = "Bonus time!";
		intro[2] = "Let's play the bonus round!";
		intro[3] = "Ready to spin again?";
		intro[4] = "Time to earn some\n extra coins!";
		intro[5] = "Let's spin up some coins!";
		intro[6] = "Some bonus coins \nwould be handy!";
		intro[7] = "Let's spend some Tokens!";
		intro[8] = "Spend some tokens \nto get coins!";
		intro[9] = "Feel like a spin \nof the bonus wheel?";
		intro[10] = "I don't know about you, \nbut I think it's bonus time!";
		intro[11] = "Bonus ahoy!";
		intro[12] = "Whip the Wheel for \nsome bonus coins!";
		intro[13] = "It feels like bonus time!";
		intro[14] = "Spin up a few bonus coins!";
		intro[15] = "Let's win some extra coins!";
		
		hostIntroSpeechPos++;
		if (hostIntroSpeechPos >= intro.Length) hostIntroSpeechPos = 0;
		
		return intro[hostIntroSpeechPos];
	}
	
	private string GetHostOutroSpeech()
	{
		// Same advance-then-read cycle as the intro, over 14 lines.
		string[] outro = new string[14];
		outro[0] = "That's it for this \nbonus round!";
		outro[1] = "That's the end of \nthe bonus round!";
		outro[2] = "No more Tokens, \nlet's move on!";
		outro[3] = "That's it! Nice job!";
		outro[4] = "Great spinning, let's \nget back to the game!";
		outro[5] = "That's it for now!";
		outro[6] = "Good job, let's get \nback to the maze!";
		outro[7] = "Nice! Let's get back to it!";
		outro[8] = "That'll do for now!\nThe Maze awaits!";
		outro[9] = "Ok enough spinning, \nlet's get maze-ing";
		outro[10] = "Sweet! Now: Maze Time!";
		outro[11] = "Let's get back to \nthe real prizes!";
		outro[12] = "That's it! Let's move on.";
		outro[13] = "That'll do it! \nBack to the maze!";
		
		hostOutroSpeechPos++;
		if (hostOutroSpeechPos >= outro.Length) hostOutroSpeechPos = 0;
		
		return outro[hostOutroSpeechPos];
		
	}
}
