/*
 * Drives the in-level heads-up display. GetObjects finds the HUD pieces in the scene, hides
 * whichever of the two HUD groups is unused, and shifts left- and right-side elements so they sit
 * against the screen edges. Init runs on each level load and fills the counters from the mission
 * manager and saved PlayerPrefs values. During play, pickup, timer, item and death calls refresh
 * text meshes and button states, and SetHudState shows or hides the HUD in either the normal or
 * the revenge-mode layout. GetObjects must run before Init, and Init before SetHudState or
 * CheckInfoStatus, since each later method uses references the earlier ones set.
 */
using UnityEngine;

public class GuiControl : ObjectBase {

	private GameOverGroup	gameOverGroup;
	
	private Renderer		playerBallIcon;
	internal ButtonGuiBall	playerBallIconButton;
	internal ButtonMines	buttonMines;
	private Material		playerBallIconOn;
	private Material		playerBallIconExplosive;
	private Material		playerBallIconExplosiveRed;
	/// <summary>
	/// Last ball state applied by SetBallIcon. Update flashes the icon only while this is
	/// Explosive, and SetBallIcon ignores requests for the state it already holds.
	/// </summary>
	private PlayerBallState	currentBallState;
	/// <summary>
	/// Countdown and phase for the explosive-icon flash; Update swaps materials each time the
	/// countdown runs out.
	/// </summary>
	private float			explosiveBallIconTimer;
	private bool			explosiveBallIconState;
	
	internal ButtonFreeze	buttonFreeze;
	private TextMesh		textFreeze;
	
	private TextMesh		textGemsCollected;
	private TextMesh		textGemsTotal;
	private TextMesh		textTokensCollected;
	private TextMesh		textTokensTotal;
	private TextMesh		textTime;
	private TextMesh		textCoinsCollected;
	private TextMesh		textMines;
	private TextMesh		textRevenge;
	private TextMesh		textRevengeTotal;
	
	private MeshRenderer	iconGems;
	internal MeshRenderer	iconCoins;
	private MeshRenderer	iconTokens;
	private MeshRenderer	iconTime;
	private MeshRenderer	iconRevenge;
	
	internal ButtonOK		buttonOK;
	private FXGemPickup		fxGemPickup;
	private GameControl		gameControl;
	private MissionManager	missionManager;
	private ButtonPause		pauseButton;
	private Renderer		blackBarIphone;
	private Renderer		blackBarIphone2;
	private TextMesh		textBallReturns;
	private TextMesh		textCloak;
	
	internal ButtonCloak	buttonCloak;
	private BlackBar		blackBar;
	
	internal bool			canUseBall;
	
	private BulletHud		bulletHud1;
	private BulletHud		bulletHud2;
	private BulletHud		bulletHud3;
	
	/// <summary>
	/// World-space x shifts computed once in GetObjects. They move left- and right-anchored HUD
	/// pieces so they line up with the screen edges at the current resolution.
	/// </summary>
	private float			xRightOffset;
	private float			xLeftOffset;
	
	/// <summary>
	/// Count of revenge enemies killed, reset to 0 by SetUpRevengeHud and raised by
	/// KilledRevengeEnemy.
	/// </summary>
	private int				totalRevengeEnemies;
	
	private ButtonInfoBubble	infoBallReturn;
	private ButtonInfoBubble	infoMines;
	private ButtonInfoBubble	infoFreeze;
	private ButtonInfoBubble	infoCloak;
	
	/// <summary>
	/// Set after the first full CheckInfoStatus pass, so its PlayerPrefs checks run at most once
	/// per instance.
	/// </summary>
	private bool				checkedInfo;
	private bool				isEditor;
	
	/// <summary>
	/// Running token count, seeded in Init from the current level's saved count and raised by
	/// PickedUpToken.
	/// </summary>
	private int					tokensCollected;
	
	internal ButtonFaceBook		buttonFaceBook;
	
    //-------------------------------------------------------------------------
    // Gets all the required references.
    //-------------------------------------------------------------------------
    internal void GetObjects(bool setIPhonePositions)
	{	
		GameObject tempObj = (GameObject)Instantiate(Resources.Load("GameOverGroup"));
		gameOverGroup = tempObj.GetComponent<GameOverGroup>();
		
		Transform tempHud;
		
		// Only one of the two HUD groups is used, and both must exist in the scene. Every active
		// transform under the other group is deactivated, including the group root, because
		// GetComponentsInChildren returns the root as well.
		if(setIPhonePositions)
		{
			tempHud = GameObject.Find("HudGroupIphone").transform;
			
			//turn off the normal HUD
			GameObject scaleHud = GameObject.Find("HudGroup");
			Transform[] allChildren = scaleHud.GetComponentsInChildren<Transform>();
			foreach (Transform child in allChildren)
			{
				child.gameObject.SetActive(false);
			}
		}
		else
		{
			tempHud = GameObject.Find("HudGroup").transform;
			
			//turn off the iphone hud
			GameObject scaleIPhoneHud = GameObject.Find("HudGroupIphone");	
			Transform[] allChildrenIHpone = scaleIPhoneHud.GetComponentsInChildren<Transform>();
			foreach (Transform child in allChildrenIHpone)
			{
				child.gameObject.SetActive(false);
			}
		}
		
		playerBallIcon = tempHud.FindChild("PlayerBallIcon").renderer;
		playerBallIconButton = playerBallIcon.GetComponent<ButtonGuiBall>();
		playerBallIconOn = Resources.Load("Materials/PlayerBallIconOn") as Material;
		playerBallIconExplosive = Resources.Load("Materials/playerBallIconExplosive") as Material;
		playerBallIconExplosiveRed = Resources.Load("Materials/playerBallIconExplosiveRed") as Material;
		// Recording On here means a later SetBallIcon call with On returns early.
		currentBallState = PlayerBallState.On;
		
		buttonMines = tempHud.FindChild("MinesIcon").GetComponent<ButtonMines>();
		textMines = buttonMines.transform.FindChild("TextNumMines").GetComponent<TextMesh>();
		
		buttonFreeze = tempHud.FindChild("FreezeIcon").GetComponent<ButtonFreeze>();
		textFreeze = buttonFreeze.transform.FindChild("TextNumFreeze").GetComponent<TextMesh>();
		
		buttonCloak = tempHud.FindChild("CloakIcon").GetComponent<ButtonCloak>();
		textCloak = buttonCloak.transform.FindChild("TextNumCloak").GetComponent<TextMesh>();		
		
		textTime = tempHud.FindChild("HudTextTime").GetComponent<TextMesh>();
		textGemsCollected = tempHud.FindChild("HudTextGemsCollected").GetComponent<TextMesh>();
		textGemsTotal = tempHud.FindChild("HudTextGemsTotal").GetComponent<TextMesh>();
		textTokensCollected = tempHud.FindChild("HudTextTokensCollected").GetComponent<TextMesh>();
		textTokensTotal = tempHud.FindChild("HudTextTokensTotal").GetComponent<TextMesh>();
		textCoinsCollected = tempHud.FindChild("HudTextCoinsCollected").GetComponent<TextMesh>();
		
		iconGems = tempHud.FindChild("HudGem").GetComponent<MeshRenderer>();
		iconTime = tempHud.FindChild("HudClock").GetComponent<MeshRenderer>();
		iconTokens = tempHud.FindChild("HudToken").GetComponent<MeshRenderer>();
		iconCoins = tempHud.FindChild("HudCoins").GetComponent<MeshRenderer>();
		
		iconRevenge = tempHud.FindChild("HudRevenge").GetComponent<MeshRenderer>();
		textRevenge = iconRevenge.transform.FindChild("HudTextRevenge").GetComponent<TextMesh>();
		textRevengeTotal = iconRevenge.transform.FindChild("HudTextRevengeTotal").GetComponent<TextMesh>();
		
		buttonOK = tempHud.FindChild("OK").GetComponent<ButtonOK>();
		
		GameObject tempObj2 = (GameObject)Instantiate(Resources.Load("FxGemPickup"));
		fxGemPickup = tempObj2.GetComponent<FXGemPickup>();
		
		pauseButton = tempHud.FindChild("PauseButton").GetComponent<ButtonPause>();
		
		explosiveBallIconTimer = 0.0f;
		
		
		int numBallReturns = PlayerPrefs.GetInt("NumReturns");
		textBallReturns = playerBallIcon.transform.FindChild("TextNumReturns").GetComponent<TextMesh>();
		
		SetBallReturnsHUD(numBallReturns);
		
		blackBar = GameObject.Find("BlackBar").GetComponent<BlackBar>();
		
		bulletHud1 = tempHud.FindChild("BulletsHud1").GetComponent<BulletHud>();
		bulletHud1.Init();
		bulletHud2 = tempHud.FindChild("BulletsHud2").GetComponent<BulletHud>();
		bulletHud2.Init();
		bulletHud3 = tempHud.FindChild("BulletsHud3").GetComponent<BulletHud>();
		bulletHud3.Init();
		
		
		
		// set to default positions first, to find the appropriate offset amount to push the hud elements' x positions
		Vector3 tempLeftPoint = Camera.main.ScreenToWorldPoint(new Vector3(0,0,pauseButton.transform.position.y - Camera.main.transform.position.y));
		Vector3 tempRightPoint = Camera.main.ScreenToWorldPoint(new Vector3(Camera.main.GetScreenWidth(),0,pauseButton.transform.position.y - Camera.main.transform.position.y));
		
		// The offset is the gap between a fixed x value and the world x of the screen's left edge
		// at the pause button's depth. Adding it moves each left-side element by that gap; for
		// example, if the left edge maps to x = 1.5, xLeftOffset is 2.00965 - 1.5 = 0.50965.
		float xLeft = 2.00965f;
		xLeftOffset = xLeft - tempLeftPoint.x;
		
		// The right edge is handled the same way with the mirrored value. The result is applied to
		// the ball icon, the item buttons, the OK button, the shoot volume and the throw zone
		// highlight.
		float xRight = -2.00965f;
		xRightOffset = xRight - tempRightPoint.x;
		
		pauseButton.transform.position += new Vector3(xLeftOffset, 0.0f, 0.0f);
		textTime.transform.position += new Vector3(xLeftOffset, 0.0f, 0.0f);
		textGemsCollected.transform.position += new Vector3(xLeftOffset, 0.0f, 0.0f);
		textGemsTotal.transform.position += new Vector3(xLeftOffset, 0.0f, 0.0f);
		textTokensCollected.transform.position += new Vector3(xLeftOffset, 0.0f, 0.0f);
		textTokensTotal.transform.position += new Vector3(xLeftOffset, 0.0f, 0.0f);
		textCoinsCollected.transform.position += new Vector3(xLeftOffset, 0.0f, 0.0f);
		iconGems.transform.position += new Vector3(xLeftOffset, 0.0f, 0.0f);
		iconTime.transform.position += new Vector3(xLeftOffset, 0.0f, 0.0f);
		iconTokens.transform.position += new Vector3(xLeftOffset, 0.0f, 0.0f);
		iconCoins.transform.position += new Vector3(xLeftOffset, 0.0f, 0.0f);
		iconRevenge.transform.position += new Vector3(xLeftOffset, 0.0f, 0.0f);
		
		playerBallIcon.transform.position += new Vector3(xRightOffset, 0.0f, 0.0f);
		
		buttonCloak.transform.position += new Vector3(xRightOffset, 0.0f,0.0f);
		buttonFreeze.transform.position += new Vector3(xRightOffset, 0.0f, 0.0f);
		buttonMines.transform.position += new Vector3(xRightOffset, 0.0f, 0.0f);
		buttonOK.transform.position += new Vector3(xRightOffset, 0.0f, 0.0f);
		
		// ShootVolume must exist, while ThrowZoneHighlight below is optional and is only moved
		// when it is found.
		GameObject virtTouch = GameObject.Find("ShootVolume");
		virtTouch.transform.position += new Vector3(xRightOffset, 0.0f, 0.0f);
		
		
		
		GameObject throwZone = GameObject.Find("ThrowZoneHighlight");
		
		if(throwZone)
		{
			throwZone.transform.position += new Vector3(xRightOffset, 0.0f, 0.0f);
		}
		
		// bullet hud doesn't need to offset by all of xLeftOffset
		bulletHud1.transform.position += new Vector3(xLeftOffset, 0, 0) - new Vector3(0.65f, 0.0f, 0.0f);
		bulletHud2.transform.position += new Vector3(xLeftOffset, 0, 0) - new Vector3(0.65f, 0.0f, 0.0f);
		bulletHud3.transform.position += new Vector3(xLeftOffset, 0, 0) - new Vector3(0.65f, 0.0f, 0.0f);
		
		blackBarIphone = GameObject.Find("iPhoneHudStrip").renderer;
		blackBarIphone2 = GameObject.Find("iPhoneHudStrip2").renderer;
		
		
		
		// Every ButtonInfoBubble in the scene is initialised before the four used here are looked
		// up and given their key labels.
		ButtonInfoBubble[] allButtonInfos = (ButtonInfoBubble[])FindObjectsOfType(typeof(ButtonInfoBubble));
		foreach(ButtonInfoBubble button in allButtonInfos)
		{
			button.Init();
		}
		
		
		string keyString;
		InputManager inputManager = Camera.main.GetComponent<GameControl>().inputManager;
		
		infoBallReturn = playerBallIcon.transform.FindChild("ButtonInfoReturn").GetComponent<ButtonInfoBubble>();
		// Unity KeyCode names for number-row keys start with "Alpha". Removing the first five
		// characters turns, for example, Alpha3 into "3" for the bubble text, and other key names
		// are shown unchanged.
		keyString = inputManager.inputKey[4].ToString();
		if(keyString.Contains("Alpha"))
			keyString = keyString.Remove(0,5);
		infoBallReturn.SetKeyString("Press " + keyString);
		
		infoMines = buttonMines.transform.FindChild("ButtonInfoMines").GetComponent<ButtonInfoBubble>();
		keyString = inputManager.inputKey[7].ToString();
		if(keyString.Contains("Alpha"))
			keyString = keyString.Remove(0,5);
		infoMines.SetKeyString("Press " + keyString);
		
		infoFreeze = buttonFreeze.transform.FindChild("ButtonInfoFreeze").GetComponent<ButtonInfoBubble>();
		keyString = inputManager.inputKey[6].ToString();
		if(keyString.Contains("Alpha"))
			keyString = keyString.Remove(0,5);
		infoFreeze.SetKeyString("Press " + keyString);
		
		infoCloak = buttonCloak.transform.FindChild("ButtonInfoCloak").GetComponent<ButtonInfoBubble>();
		keyString = inputManager.inputKey[5].ToString();
		if(keyString.Contains("Alpha"))
			keyString = keyString.Remove(0,5);
		infoCloak.SetKeyString("Press " + keyString);
		
		buttonFaceBook = GameObject.Find("ButtonFaceBook").GetComponent<ButtonFaceBook>();
		buttonFaceBook.Init();
		
		// Cached for SetHudState, which only shows the black bars when this is true.
		isEditor = IsEditor();
	}
	
	/// <summary>
	/// Pads to two digits: 3 becomes "03", while 12 stays "12".
	/// </summary>
	internal void SetBallReturnsHUD(int numReturns)
	{
		string textNum = string.Empty;
		if(numReturns < 10)
			textNum = "0";
		textNum += numReturns;
		textBallReturns.text = textNum;
	}

    internal void GetFreezeButton()
	{
	}
	
    //-------------------------------------------------------------------------
    // Inits things.  This happens on every level load
    //-------------------------------------------------------------------------
    internal void Init()
	{
		// The GameControl on the main camera and its mission manager are fetched on every level
		// load. SetHudState and CheckInfoStatus use them afterwards.
		gameControl = Camera.main.GetComponent<GameControl>();
		missionManager = gameControl.GetMissionManager();
		playerBallIconButton.Init();
		buttonMines.Init();
		buttonFreeze.Init();
		buttonCloak.Init();
		pauseButton.Init();
		
		// The shift happens before coin end positions are set below, so collected coins fly to the
		// moved icon.
		if(gameControl.isRevengeMode)
		{
			//shift the coins icon and text over a smidge
			iconCoins.transform.position -= new Vector3(0.7f, 0.0f, 0.0f);
			textCoinsCollected.transform.position -= new Vector3(0.7f, 0.0f, 0.0f);
		}
		
		
		// Each coin gets the coins icon's world position as the point it travels to.
		foreach(Coin c in missionManager.coins)
		{
			c.endPosition = iconCoins.transform.position;
		}
		
		// Gems Collected
		textGemsTotal.text = "/" + missionManager.gemsInLevel;
		textGemsCollected.text = "00";
		
		// Par Time
		textTime.text = CreateTimeStringFromFloat(missionManager.timePar, false);
		
		// tokens
		tokensCollected = gameControl.levelList.currentLevel.tokensCollected;
		string tokenText = string.Empty;
		if(tokensCollected < 10)
			tokenText = "0";
		tokenText += tokensCollected;
		textTokensCollected.text = tokenText;
		
		// tokens available
		string tokensAvailable = "/";
		if(missionManager.numTokensInLevel < 10)
			tokensAvailable += "0";
		tokensAvailable += missionManager.numTokensInLevel;
		textTokensTotal.text = tokensAvailable;
		
		// setup ball icon if we don't have a ball
		if(PlayerPrefs.GetInt("HasBall") == 0)
		{
			playerBallIconButton.GreyOut();
			canUseBall = false;
		}
		else
		{
			canUseBall = true;
		}
		
		// setup mines
		int numMinesAvailable = PlayerPrefs.GetInt("NumMines");
		textMines.text = numMinesAvailable.ToString();
		
		int numFreezeAvailable = PlayerPrefs.GetInt("NumFreezes");
		textFreeze.text = numFreezeAvailable.ToString();
		
		textCloak.text = gameControl.thePlayer.numCloaks.ToString();
	}

    //-------------------------------------------------------------------------
    // Updates the player ball hud.
    //-------------------------------------------------------------------------
    private void Update()
	{
		// basically do the flashing icon if necessary
		if(currentBallState == PlayerBallState.Explosive)
		{
			// While the ball is explosive, the icon alternates between the two explosive materials
			// every 0.2 seconds. The timer is not reset on entering this state, so if it is
			// already at or below zero the first swap happens on the next frame.
			explosiveBallIconTimer -= Time.deltaTime;
			if(explosiveBallIconTimer <= 0)
			{
				explosiveBallIconTimer = 0.2f;
				explosiveBallIconState = !explosiveBallIconState;
				
				if(explosiveBallIconState)
				{
					playerBallIcon.sharedMaterial = playerBallIconExplosive;
				}
				else
				{
					playerBallIcon.sharedMaterial = playerBallIconExplosiveRed;
				}
			}
		}
	}
	
	/// <summary>
	/// Layout for revenge mode without ball frenzy: mines and cloak follow their saved upgrades,
	/// while freeze and the ball button are always greyed.
	/// </summary>
	private void SetButtonStateGun()
	{
		// turn off/on gui stuff based on what is unlocked
		if(PlayerPrefs.GetInt("UpgradeMines") > 0)
		{
			buttonMines.Activate();
		}
		else
		{
			buttonMines.GreyOut();
		}
		
		if(PlayerPrefs.GetInt("UpgradeScrambler") > 0)
		{
			buttonCloak.Activate();
		}
		else
		{
			buttonCloak.GreyOut();
		}
		
		buttonFreeze.GreyOut();
		playerBallIconButton.GreyOut();
	}
	
	// if true, make sure the items that are unlocked get turned on
	private void SetButtonState(bool on)
	{
		// if off, turn everything off
		if(!on)
		{
			buttonMines.Deactivate();
			buttonFreeze.Deactivate();
			playerBallIconButton.Deactivate();
			buttonCloak.Deactivate();
			return;
		}
		
		// turn off/on gui stuff based on what is unlocked
		if(PlayerPrefs.GetInt("UpgradeMines") > 0)
		{
			buttonMines.Activate();
		}
		else
		{
			buttonMines.GreyOut();
		}
		
		if(PlayerPrefs.GetInt("UpgradeFreeze") > 0)
		{
			buttonFreeze.Activate();
		}
		else
		{
			buttonFreeze.GreyOut();
		}
		
		// The ball button depends on canUseBall from Init rather than on an upgrade key.
		if(!canUseBall)
		{
			playerBallIconButton.GreyOut();
		}
		else
		{
			playerBallIconButton.Activate();
		}
		
		if(PlayerPrefs.GetInt("UpgradeScrambler") > 0)
		{
			buttonCloak.Activate();
		}
		else
		{
			buttonCloak.GreyOut();
		}
	}
	
	// Turns the pause button off while paused and back on when unpaused
	internal void Pause(bool isPaused)
	{
		if(!isPaused)
		{
			pauseButton.Activate();
		}
		else
		{
			pauseButton.Deactivate();
		}
	}
	
    //-------------------------------------------------------------------------
    // Hud can be turned on and off in levels when certain events happen.  For
    // example, the final cut scene.
    //-------------------------------------------------------------------------
    internal void SetHudState(bool on)
	{	
		// Coins, the OK button, the pause button, player input volumes and black bars are handled
		// the same way in both modes. The OK button is deactivated in either direction.
		textCoinsCollected.renderer.enabled = on;
		iconCoins.renderer.enabled = on;
		buttonOK.Deactivate();
		
		if(on)
		{
			pauseButton.Activate();
			gameControl.thePlayer.shootVolumeControl.SetState(true);
			gameControl.thePlayer.touchZone.HudOn();
		}
		else
		{
			pauseButton.Deactivate();
			gameControl.thePlayer.touchZone.SetState(false);
			gameControl.thePlayer.shootVolumeControl.SetState(false);
		}
		
		// The iPhone strips can only show in the editor; elsewhere they stay hidden.
		if(isEditor)
		{
			blackBarIphone.enabled = on;
			blackBarIphone2.enabled = on;
		}
		else
		{
			blackBarIphone.enabled = false;
			blackBarIphone2.enabled = false;
		}
		
		// Normal levels show the gem, token, time and item counters, and hide the revenge counter
		// and all bullet HUDs.
		if(!gameControl.isRevengeMode)
		{
			iconTokens.enabled = on;
			textTokensCollected.renderer.enabled = on;
			textTokensTotal.renderer.enabled = on;
			textGemsCollected.renderer.enabled = on;
			textGemsTotal.renderer.enabled = on;
			textTime.renderer.enabled = on;
			
			textBallReturns.renderer.enabled = on;
			textFreeze.renderer.enabled = on;
			textMines.renderer.enabled = on;
			textCloak.renderer.enabled = on;
			
			iconGems.enabled = on;
			iconTime.enabled = on;
			playerBallIcon.enabled = on;
			
			// revenge levels only
			iconRevenge.enabled = false;
			textRevenge.renderer.enabled = false;
			textRevengeTotal.renderer.enabled = false;
			
			bulletHud1.SetState(false);
			bulletHud2.SetState(false);
			bulletHud3.SetState(false);
			
			SetButtonState(on);
		}
		else
		{
			// Revenge levels hide the gem, token and time counters and show the revenge kill
			// counter instead.
			textTokensCollected.renderer.enabled = false;
			textTokensTotal.renderer.enabled = false;
			iconTokens.enabled = false;
			textGemsCollected.renderer.enabled = false;
			textGemsTotal.renderer.enabled = false;
			textTime.renderer.enabled = false;
			
			iconGems.enabled = false;
			iconTime.enabled = false;
			
			
			iconRevenge.enabled = on;
			textRevenge.renderer.enabled = on;
			textRevengeTotal.renderer.enabled = on;
			
			// don't want to turn on the gui items in revenge levels if we don't have some
			if(!missionManager.ballFrenzy)
			{
				if(!on)
				{
					SetButtonState(false);
				}
				else
				{
					SetButtonStateGun();
				}
			}
			else
			{
				SetButtonState(on);
			}
			
			// The number of clips shown follows the saved UpgradeClips value: clip 1 follows on,
			// clip 2 needs more than 1, and clip 3 needs more than 2. For example, a value of 2
			// shows clips 1 and 2. In ball frenzy all three are set off, which replaces the
			// SetState(on) given to the first.
			int numClips = PlayerPrefs.GetInt("UpgradeClips");
			bulletHud1.SetState(on);
			if(!missionManager.ballFrenzy)
			{
				if(numClips > 1)
				{
					bulletHud2.SetState(on);
				}
				else
				{
					bulletHud2.SetState(false);
				}
				
				if(numClips > 2)
				{
					bulletHud3.SetState(on);
				}
				else
				{
					bulletHud3.SetState(false);
				}
			}
			else
			{
				bulletHud1.SetState(false);
				bulletHud2.SetState(false);
				bulletHud3.SetState(false);
			}
		}

		// Info bubbles are hidden on every call; only CheckInfoStatus shows them.
		infoBallReturn.SetState(false);
		infoCloak.SetState(false);
		infoFreeze.SetState(false);
		infoMines.SetState(false);
	}
	
	//-------------------------------------------------------------------------
	// Gem is collected.  Fly it to the hud, and refresh the text meshes
	//-------------------------------------------------------------------------
	internal void PickedUpGem(Vector3 gemPosition, int numGems)
	{
		// The pickup effect flies from the gem's world position to the gem icon. The gem count
		// comes from the caller, unlike tokens, which are counted here.
		fxGemPickup.Activate(gemPosition, iconGems.transform.position, true);
		textGemsCollected.text = FormatIntToString(numGems);
	}

	//-------------------------------------------------------------------------
	// Token is collected.  Fly it to the hud, and refresh the text meshes
	//-------------------------------------------------------------------------
	internal void PickedUpToken(Token whichToken)
	{
		// The token count is kept locally, starting from the value Init loaded.
		tokensCollected++;
		fxGemPickup.Activate(whichToken.transform.position, iconTokens.transform.position, false);
		textTokensCollected.text = FormatIntToString(tokensCollected);
	}
	
	//-------------------------------------------------------------------------
	// The time that we hit the ball front door is sent here.
	//-------------------------------------------------------------------------
	internal void SetNewTime(float theTime)
	{
		// Negative times are ignored, so the display keeps its previous value.
		if(theTime < 0)
			return;
		textTime.text = CreateTimeStringFromFloat(theTime, false);
	}
	
	//-------------------------------------------------------------------------
	// All bets are off...you are dead and everything is boring.  Turn everything
	// off and present the death GUI to the destitute player.
	//-------------------------------------------------------------------------
	internal void Death(int deathType, EnemyType enemyType)
	{
		// Hiding the HUD first also turns off the pause button and player input before the
		// game-over group appears.
		SetHudState(false);
		gameOverGroup.TurnOn(1.0f, deathType, enemyType);
	}
	
	internal void DeathOff()
	{
		gameOverGroup.TurnOff(0);
	}

	//-------------------------------------------------------------------------
	// Depends what state the ball is in.  It could be normal (on), explosive,
	// or cloaked (off).
	//-------------------------------------------------------------------------
	internal void SetBallIcon(PlayerBallState whichState, bool playAnim)
	{
		// Repeating the current state does nothing, so no flash plays. Only On and Explosive swap
		// the material; any other state is just recorded, which stops Update's flashing and leaves
		// the last material showing.
		if(whichState == currentBallState)
			return;
		
		if(whichState == PlayerBallState.On)
		{
			playerBallIcon.sharedMaterial = playerBallIconOn;
		}
		if(whichState == PlayerBallState.Explosive)
		{
			playerBallIcon.sharedMaterial = playerBallIconExplosive;
		}
		
		if(playAnim)
		{
			playerBallIconButton.FlashMe();
		}
		
		
		currentBallState = whichState;
	}
	
	//-------------------------------------------------------------------------
	// Creates a nice time string from the values
	//-------------------------------------------------------------------------
	private string CreateTimeStringFromFloat(float theTime, bool addZeroToMinutes)
	{
		string createdString = string.Empty;
		// Whole minutes and leftover whole seconds are both truncated. For example, 125.7 gives 2
		// minutes and 5 seconds, shown as "2:05", or "02:05" with addZeroToMinutes.
		int whichMinutes = (int)(theTime / 60.0f);
		int whichSeconds = (int)(theTime - whichMinutes*60);
		
		if(whichMinutes < 10 && addZeroToMinutes)
		{
			createdString += "0";
		}
		createdString += whichMinutes + ":";
		
		if(whichSeconds < 10)
		{
			createdString += "0";
		}
		createdString += whichSeconds;
		
		return createdString;
	}
	
	internal void PickedUpCoin(int newNumCoins)
	{
		string coinString = string.Empty;
		// Pads to three digits: 7 gives "007", 42 gives "042" and 150 gives "150". For values
		// under 10 the second check overwrites the first.
		if(newNumCoins < 100)
			coinString = "0";
		if(newNumCoins < 10)
			coinString = "00";
		coinString += newNumCoins;
		textCoinsCollected.text = coinString;
	}
	
	internal void SetUpRevengeHud(int totalEnemies)
	{
		// Resets the kill count and shows a slash plus the padded total; for example, 12 enemies
		// shows "/12" next to "00".
		totalRevengeEnemies = 0;
		textRevengeTotal.text = "/" + FormatIntToString(totalEnemies);
		textRevenge.text = "00";
	}
	
	internal void KilledRevengeEnemy()
	{
		totalRevengeEnemies++;
		textRevenge.text = FormatIntToString(totalRevengeEnemies);
	}
	
	internal void SetMines(int numMines)
	{
		textMines.text = numMines.ToString();
	}
	
	internal void DisableMines()
	{
		buttonMines.GreyOut();
		textMines.renderer.enabled = true;
	}
	
	internal void DisableFreeze()
	{
		buttonFreeze.GreyOut();
		textFreeze.renderer.enabled = true;
	}
	
	internal void SetFreeze(int numFreeze)
	{
		textFreeze.text = numFreeze.ToString();
		buttonFreeze.FlashMe();
	}
	
	internal void SetFreezeButtonIndicator()
	{
		buttonFreeze.SetStandardMaterial();
	}
	
	internal void SetCloak(int numCloak)
	{
		textCloak.text = numCloak.ToString();
		buttonCloak.FlashMe();
	}
	
	internal void DisableCloak()
	{
		buttonCloak.GreyOut();
	}
	
	internal void SetBlackBar(bool on)
	{
		if(on)
		{
			blackBar.TurnOn();
		}
		else
		{
			blackBar.TurnOff();
		}
	}
	
	internal void SetBullets(int whichClip, float numberOfBullets)
	{
		// Clips are numbered 1 to 3, and any other value changes nothing.
		if(whichClip == 1)
			bulletHud1.UpdateBulletNumber(numberOfBullets);
		if(whichClip == 2)
			bulletHud2.UpdateBulletNumber(numberOfBullets);
		if(whichClip == 3)
			bulletHud3.UpdateBulletNumber(numberOfBullets);
	}

	
	private string FormatIntToString(int whichNumber)
	{
		// Values above 9 are returned as they are, and others get a leading zero: 5 gives "05",
		// while 10 gives "10".
		if(whichNumber > 9)
		{
			return whichNumber.ToString();
		}
		else
		{
			return "0" + whichNumber;
		}
	}
	
	internal void CheckInfoStatus()
	{
		// The checks run once per instance. While the player is dead the method returns without
		// setting checkedInfo, so the next call tries again.
		if(checkedInfo)
			return;
		
		if(gameControl.thePlayer && gameControl.thePlayer.isDead)
			return;
		
		// ball infobox
		if(PlayerPrefs.GetInt("InfoBall") == 0 && PlayerPrefs.GetInt("NumReturns") > 0)
		{
			PlayerPrefs.SetInt("InfoBall", 1);
			infoBallReturn.Activate();
		}
		// cloak infobox
		if(PlayerPrefs.GetInt("InfoCloak") == 0 && PlayerPrefs.GetInt("NumCloaks") > 0)
		{
			PlayerPrefs.SetInt("InfoCloak", 1);
			infoCloak.Activate();
		}
		// freeze infobox
		if(PlayerPrefs.GetInt("InfoFreeze") == 0 && PlayerPrefs.GetInt("NumFreezes") > 0)
		{
			PlayerPrefs.SetInt("InfoFreeze", 1);
			infoFreeze.Activate();
		}
		// mines infobox
		if(PlayerPrefs.GetInt("InfoMines") == 0 && PlayerPrefs.GetInt("NumMines") > 0)
		{
			PlayerPrefs.SetInt("InfoMines", 1);
			infoMines.Activate();
		}
		
		checkedInfo = true;
	}
}
