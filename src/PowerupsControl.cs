/*
 * Runs the power-up shop screen: it loads coin, slot and power-up counts from PlayerPrefs in
 * Awake, draws the whole screen each OnGUI pass and writes every purchase straight back to
 * PlayerPrefs. Each power-up line (Ball Returns, Freezes, Cloaks, Mines) has three things to buy:
 * slots, which are priced from a per-line array and cap how many can be held; single power-ups at
 * a flat price, which fill free slots; and a one-off upgrade. Every purchase goes through
 * CheckPurchase, which takes the coins, starts the coin and purchase flashes, or shows a warning
 * and then the shop-info dialog. Controller input moves between tabs and drives the help dialog,
 * with two GUIMap tables built in CreateMaps. Per-visit counters feed analytics events that are
 * sent when the player continues to the next level or closes the in-app purchase window.
 */
using UnityEngine;
using System.Collections.Generic;
	
public class PowerupsControl : ObjectBase {

	/// <summary>
	/// OnGUI draws nothing while this is false; it is cleared during the scene fade, while the
	/// purchase window or the wall-post panel is open, and once Back or Continue starts a level
	/// load.
	/// </summary>
	internal bool drawMenus;
	
	public GUISkin theSkin;
	
	/// <summary>
	/// Scale and offset matrix built once in Awake, so all GUI rectangles in this class are in a
	/// 1600 by 900 design space.
	/// </summary>
	private Matrix4x4 tMatrix;
	
	public GUIStyle mainStyle;	
	public GUIStyle hoboTitleStyle;
	public GUIStyle greenButtonStyle;
	public GUIStyle greenButtonStyleLeft;
	public GUIStyle helpButtonStyle;
	public GUIStyle helpMenuStyle;
	public GUIStyle helpMenuBodyStyle;
	public GUIStyle helpMenuBodyStyleCenter;
	public GUIStyle buttonStyleLarge;
	public GUIStyle buttonLeft;
	GUIStyle buttonLeftHover;
	GUIStyle button;
	GUIStyle buttonHover;
	
	public Texture2D tabsOff;
	
	/// <summary>
	/// The open tab; OnGUI also uses its integer value as the index into tabList for
	/// shoulder-button navigation.
	/// </summary>
	PowerupTab currentTab = PowerupTab.Overview;
	
	LevelList levelList;
	
	TransitionWipe fadePlane;
	
	public Texture2D tabOverview;
	public Texture2D tabBall;
	public Texture2D tabFreeze;
	public Texture2D tabCloak;
	public Texture2D tabMines;
	
	public GUIStyle buttonStyle;
	
	public Texture2D coinsTexture;
	public Texture2D coinsTextureMint;
	
	/// <summary>
	/// Flat price of one Freeze, Cloak or Mine; the cheap price on the next line is used only for
	/// Ball Returns.
	/// </summary>
	int unitPrice = 10;
	int unitPriceCheap = 5;
	
	/// <summary>
	/// Real coin balance, saved to NumCoins on each purchase; numCoinsDisplay below trails it for
	/// the counting animation.
	/// </summary>
	int numCoins = 0;

	internal PowerupsPurchaseControl purchaseControl;
	
	public Texture2D iconBall;
	public Texture2D iconFreeze;
	public Texture2D iconCloak;
	public Texture2D iconMines;
	public Texture2D swatchWhite;
	public Texture2D swatchBlack;
	public Texture2D swatchRed;
	public Texture2D swatchGreen;
	public Texture2D swatchBlue;
	
	public Texture2D bounceHudTexture;
	public Texture2D cloakUpgradeTexture;
	public Texture2D freezeUpgradeTexture;
	public Texture2D mineUpgradeTexture;
	public Texture2D facebookTexture;
	
	public Texture2D controllerLeft;
	public Texture2D controllerRight;
	public Texture2D controllerY;
	
	/// <summary>
	/// Power-ups held right now; each is kept at or below the matching slot count below, because
	/// single purchases are only offered while a slot is free.
	/// </summary>
	int numReturns;
	int numFreezes;
	int numCloaks;
	int numMines;
	
	/// <summary>
	/// Slots bought per line; each value indexes the matching price array for the next slot, and
	/// reaching the array length means the line is maxed.
	/// </summary>
	int numReturnUpgrades;
	int numFreezeUpgrades;
	int numCloakUpgrades;
	int numMinesUpgrades;
	
	/// <summary>
	/// One-off upgrades, stored as 1 in PlayerPrefs once bought.
	/// </summary>
	bool hasBounceUpgrade;
	bool hasFreezeUpgrade;
	bool hasCloakUprade;
	bool hasMineUpgrade;
	
	internal bool hasMint;
	int[] upgradeFreezePrice;
	int[] upgradeMinesPrice;
	int[] upgradeScramblerPrice;
	int[] upgradeReturnsPrice;
	int upgradeBouncePrice;
	int upgradeFreezeTimePrice;
	int upgradeCloakTimePrice;
	int upgradeMinesScoopPrice;
		
	/// <summary>
	/// Set by the first failed purchase; after that, every later failed purchase opens the
	/// shop-info dialog instead of only flashing the coin counter.
	/// </summary>
	bool displayNoMoneyWarning = false;
	
	public Texture2D testButtonTexture;
	
	AudioControl audioControl;
	
	/// <summary>
	/// While true the base window controls are drawn with GUI.enabled off; set while a help,
	/// shop-info or purchase overlay is up.
	/// </summary>
	bool disableButtons;	
	
	/// <summary>
	/// Keeps Update polling the transition wipe until the first time it reports that it is off.
	/// </summary>
	bool checkFadePlane;
	
	bool drawHelp = false;
	HelpType currentHelpType;
	
	public Texture2D[] flashTextures;
	public GUIStyle purchasedStyle;
	/// <summary>
	/// State of the purchase flash: an animation of flashTextures played over the rectangle of the
	/// item just bought.
	/// </summary>
	bool displayFlash;
	Rect flashPosition;
	int flashArrayPos;
	float flashTimer;
	
	public Texture2D[] coinFlash;
	int coinFlashArrayPos;
	float coinFlashTimer;
	bool displayCoinFlash;
	
	/// <summary>
	/// Coin value shown on screen; UpdateCoinFX steps it toward numCoins each pass so changes count
	/// up or down.
	/// </summary>
	int numCoinsDisplay;
	float numCoinsDisplayTimer = 0;
	
	float noMoneyTimer = 0;		//If you try to but something with not enough money
	
	PricesControl pricesControl;
	
	bool drawShopInfo = false;
	
	AchievementsControl achievementsControl;
	
	/// <summary>
	/// Per-visit purchase counts, reported by LoadNextLevel only when purchasedItem is set.
	/// </summary>
	bool purchasedItem;
	int sessionReturnSlots, sessionReturns;
	int sessionFreezeSlots, sessionFreezes;
	int sessionCloakSlots, sessionCloaks;
	int sessionMineSlots, sessionMines;
	int sessionReturnUpgrade, sessionFreezeUpgrade, sessionCloakUpgrade, sessionMineUpgrade;
	/// <summary>
	/// Cleared by TurnOnIAP and read by TurnOffIAP to report which in-app product, if any, was
	/// bought while the window was open.
	/// </summary>
	internal bool sessionSmallCoins, sessionMedCoins, sessionLargeCoins;
	internal bool sessionMinter;
	
	ButtonFaceBookPowerups buttonFaceBook;
	
	SocialControl socialControl;
	
	/// <summary>
	/// Runs once when the scene loads: loads saved state, builds the GUI matrix, finds or creates
	/// the shared helper objects, handles first-run setup and builds the controller maps. It must
	/// finish before the first OnGUI, which depends on tabList, the GUIMaps and the cached styles.
	/// </summary>
	void Awake(){
		
		levelList = Camera.main.GetComponent<LevelList>();
		levelList.InitSaveData();
		
		// PlayerPrefs.GetInt returns 0 for a missing key, so a new player starts with no slots, no
		// power-ups and no coins until the first-run block below.
		numFreezeUpgrades = PlayerPrefs.GetInt("UpgradeFreeze");
		numMinesUpgrades = PlayerPrefs.GetInt("UpgradeMines");
		numCloakUpgrades = PlayerPrefs.GetInt("UpgradeScrambler");
		numReturnUpgrades = PlayerPrefs.GetInt("UpgradeReturns");
		
		numFreezes = PlayerPrefs.GetInt("NumFreezes");
		numMines = PlayerPrefs.GetInt("NumMines");
		numCloaks = PlayerPrefs.GetInt("NumCloaks");
		numReturns = PlayerPrefs.GetInt("NumReturns");

		print("num: " + numReturns);
		
		// Each one-off upgrade counts as owned only when its stored value is exactly 1.
		if(PlayerPrefs.GetInt("UpgradeBounce") == 1){
			hasBounceUpgrade = true;}
		if(PlayerPrefs.GetInt("UpgradeFreezeTime") == 1){
			hasFreezeUpgrade = true;}
		if(PlayerPrefs.GetInt("UpgradeCloakTime") == 1){
			hasCloakUprade = true;}
		if(PlayerPrefs.GetInt("UpgradeMinesScoop") == 1){
			hasMineUpgrade = true;}

		if(PlayerPrefs.GetInt("CoinMinter") == 1){
			hasMint = true;}
		
		numCoins = PlayerPrefs.GetInt("NumCoins");
		numCoinsDisplay = numCoins;
		
		// The length of each array is that line's slot total: 10 Ball Return slots, 4 Freeze, 4
		// Cloak, 3 Mine. Entry n is the price of the slot bought when n slots are already owned.
		upgradeFreezePrice = new int[4]{100, 200, 200, 300};
		upgradeMinesPrice = new int[3]{200, 300, 400};
		upgradeScramblerPrice = new int[4]{100, 200, 200, 300};
		upgradeReturnsPrice = new int[10]{50, 50, 100, 100, 100, 100, 100, 100, 100, 100};
		upgradeBouncePrice = 100;
		upgradeFreezeTimePrice = 200;
		upgradeCloakTimePrice = 200;
		upgradeMinesScoopPrice = 200;
		
		fadePlane = Camera.main.GetComponentInChildren<TransitionWipe>();
		
		purchaseControl = Camera.main.GetComponent<PowerupsPurchaseControl>();
		
		// Scales the 1600-wide design to the screen width, corrected for a non-16:9 aspect. On a
		// 1024x768 screen: artWidthAdjust = 1.7778/1.3333 = 1.3333, scale = 1024/1600*1.3333 =
		// 0.8533, so the 1600x900 layout becomes 1365x768. shiftAmount = (1365-1024)/2 = 170.7,
		// and moving left by that much keeps the layout centred while the sides are cropped. On a
		// 16:9 screen the shift is 0 and the scale is width/1600.
		float aspect = 1.77777778f;
 		float iPadAspect = (float)Screen.width/(float)Screen.height;
 		float artWidthAdjust = aspect/iPadAspect;
 		float shiftAmount = ((Screen.width*artWidthAdjust) - Screen.width);
 		if(shiftAmount != 0)shiftAmount = shiftAmount/2f;		//Divide by two to offset location so it's centered
 		
 		Matrix4x4 m1 = new Matrix4x4();					
		m1.SetTRS(new Vector3(-shiftAmount,0,0), 
		Quaternion.Euler(0f, 0f, 0f), new Vector3(((float)Screen.width/1600)*artWidthAdjust, ((float)Screen.width/1600)*artWidthAdjust, 1));
		tMatrix = m1;
		displayNoMoneyWarning = false;
		
		audioControl = GetAudioControl();
		
		audioControl.PlayMusic(false);
		drawMenus = true;
		
		// Update keeps the menus hidden until the transition wipe reports that it has finished.
		checkFadePlane = true;
		
		// Finds the shared prices object by name or creates it from Resources, naming it so that
		// later scenes find it instead of making another copy; the purchase control is given the
		// same instance.
		GameObject g = GameObject.Find("PricesControl");
		if(!g){
			g = Instantiate(Resources.Load("PricesControl")) as GameObject;
			g.name = "PricesControl";
		}
		
		pricesControl = g.GetComponent<PricesControl>();
		
		purchaseControl.pricesControl = pricesControl;
		
		GameObject a = GameObject.Find("Achievements");
		if(!a){
			a = Instantiate(Resources.Load("Achievements")) as GameObject;
			a.name = "Achievements";
			print("Created Achievement Object");
		}
		achievementsControl = a.GetComponent<AchievementsControl>();
		// Recheck upgrade achievements on entry, against the counts already saved.
		achievementsControl.CheckUpgradeAchievements();
		
		////////// Social Control //////////
		buttonFaceBook = GameObject.Find("ButtonFaceBook").GetComponent<ButtonFaceBookPowerups>();
		
		//Social Control
		GameObject socialObject = GameObject.Find("SocialControl");
		if(!socialObject){
			socialObject = Instantiate(Resources.Load("SocialControl")) as GameObject;
			socialObject.name = "SocialControl";
		}
		socialControl = socialObject.GetComponent<SocialControl>();

		//Starting values
		int tempReturns = PlayerPrefs.GetInt("UpgradeReturns");
		// First visit, detected by having no Ball Return slots. The player is given one slot and
		// one Ball Return, and the overview help opens with the menus and buttons held back. The
		// fields are set directly because they were already read from PlayerPrefs above.
		if(tempReturns == 0){
			PlayerPrefs.SetInt("UpgradeReturns", 1);
			PlayerPrefs.SetInt("NumReturns", 1);
			
			currentHelpType = HelpType.Overview;
			drawHelp = true;
			drawMenus = false;
			disableButtons = true;
		
			numReturnUpgrades = 1;
			numReturns = 1;
		}
		
		// These styles come from the skin by name; the rest are assigned in the inspector.
		button = theSkin.GetStyle("Button");
		buttonHover = theSkin.GetStyle("ButtonHover");
		buttonLeftHover = theSkin.GetStyle("ButtonLeftHover");
		
		
		// CreateMaps must run before OnGUI, which reads guiMapOverView and guiMapUpgrade on every
		// pass.
		CreateMaps();
		
		tabList = new PowerupTab[5]{PowerupTab.Overview, PowerupTab.Ball, PowerupTab.Freeze, PowerupTab.Cloak, PowerupTab.Mines};
		tabListPosition = 0;
	}
	
	/// <summary>
	/// Returns the cached audio object, or finds it by name, or creates it from Resources, then
	/// calls Init once on the one it got. Awake calls this before its first sound, so the other
	/// methods can use the audioControl field directly.
	/// </summary>
	internal AudioControl GetAudioControl(){
		if(audioControl)return audioControl;
		
		GameObject g = GameObject.Find("AudioControl");
		if(!g){
			g = (GameObject)Instantiate(Resources.Load("AudioControl"));
			g.name = "AudioControl";
		}
		audioControl = g.GetComponent<AudioControl>();
		audioControl.Init();
		
		return audioControl;
	}
	
	/// <summary>
	/// Keeps the menus hidden while the wipe is running and shows them on the first frame it is
	/// off; after that Update does nothing.
	/// </summary>
	void Update(){
		if(checkFadePlane){
			if(fadePlane.isOn){
				drawMenus = false;
			}else{
				drawMenus = true;
				checkFadePlane = false;
			}
		}
	}
	
	/// <summary>
	/// Draws the screen in design coordinates and handles controller tab switching. Dialogs are
	/// drawn after the base windows so they appear on top, and the two flash effects are drawn
	/// last.
	/// </summary>
	void OnGUI () {
		
		if(!drawMenus)return;
		
		GUI.skin = theSkin;
		GUI.matrix = tMatrix;
		
		// ThrowBall steps right and Previous steps left; if both are held, Previous wins because
		// it is checked second.
		int delta = 0;
		// Resynced from currentTab each call so that tab clicks and jumps made by the Draw methods
		// are carried into controller navigation.
		tabListPosition = (int)currentTab;
		
		if(Input.GetAxis("ThrowBall") > 0){
			delta = 1;}
		if(Input.GetAxis("Previous") > 0){
			delta = -1;}
		
		// Edge trigger: one step per press. The first call that sees a held input moves and sets
		// the reset flag, later calls are ignored until the input reads 0 again. The position is
		// clamped, so pressing left on Overview stays on Overview.
		if(delta == 0){
			requireTabsButtonReset = false;
		}
		
		if(!requireTabsButtonReset){
			tabListPosition += delta;
			if(tabListPosition < 0)
				tabListPosition = 0;
			if(tabListPosition >= tabList.Length)
				tabListPosition = tabList.Length-1;
			currentTab = tabList[tabListPosition];
		}
		if(delta != 0){
			requireTabsButtonReset = true;
		}
		
		
		// Base windows first, then the shop-info and help overlays over them.
		DrawBaseWindows();
		
		if(drawShopInfo){
			DrawShopInfo();
		}
		if(drawHelp){
			DrawHelp();
		}
		
		UpdateFlash();
		UpdateCoinFX();
	}
	
	/// <summary>
	/// Plays the coin flash animation over the coin icon at one frame per 0.05 s, then hides it at
	/// the end of the array. It then animates the counter and draws it enlarged while the no-money
	/// timer is running.
	/// </summary>
	void UpdateCoinFX(){
		
		if(displayCoinFlash){
			GUI.DrawTexture(new Rect(632f, 31f, 120f, 120f), coinFlash[coinFlashArrayPos]);
			coinFlashTimer += Time.deltaTime;
			if(coinFlashTimer > 0.05f){
				coinFlashTimer = 0f;
				coinFlashArrayPos ++;
				if(coinFlashArrayPos == coinFlash.Length){
					coinFlashArrayPos = 0;
					displayCoinFlash = false;
				}
			}
		}
		
		// Steps the shown value toward the real balance every 0.01 s: by 100 while the gap is over
		// 100, then by 1. Going from 250 to 0 reads 150, 50, 49 and so on down to 0.
		if(numCoins < numCoinsDisplay){
			numCoinsDisplayTimer += Time.deltaTime;
			if(numCoinsDisplayTimer > 0.01f){
				numCoinsDisplayTimer = 0;
				if(numCoinsDisplay - numCoins > 100)numCoinsDisplay -= 100;
				else numCoinsDisplay -= 1;
			}
		}
		if(numCoins > numCoinsDisplay){
			numCoinsDisplayTimer += Time.deltaTime;
			if(numCoinsDisplayTimer > 0.01f){
				numCoinsDisplayTimer = 0;
				if(numCoins - numCoinsDisplay > 100)numCoinsDisplay += 100;
				else numCoinsDisplay += 1;
			}
		}
		
		// Shows the counter as at least three digits; the larger style stays on for the 1.5 s set
		// by ShowMoneyWarning.
		if(noMoneyTimer <= 0){
			GUI.Label(new Rect(690,65,269,52), FormatNumberLength(3, numCoinsDisplay), buttonStyle);
		}else{
			noMoneyTimer -= Time.deltaTime;
			GUI.Label(new Rect(690,65,300,72), FormatNumberLength(3, numCoinsDisplay), buttonStyleLarge);
		}
	}	
	/// <summary>
	/// Only starts the coin flash; UpdateCoinFX sets the flag back when the animation ends.
	/// </summary>
	void DisplayCoinFX(){
		displayCoinFlash = true;
	}
	
	/// <summary>
	/// Advances the purchase flash one texture every 0.1 s and stops once the index passes the last
	/// texture, without drawing on that call. Otherwise it draws the current frame as the box
	/// background at the position set by DisplayFlash.
	/// </summary>
	void UpdateFlash(){
		if(!displayFlash)return;
		
		flashTimer += Time.deltaTime;
		if(flashTimer > 0.1f){
			flashTimer = 0;
			
			flashArrayPos ++;
			if(flashArrayPos == flashTextures.Length){
				displayFlash = false;
				return;
			}
			
			purchasedStyle.normal.background = flashTextures[flashArrayPos];
		}
		
		GUI.Box(flashPosition, string.Empty, purchasedStyle);
	}
	/// <summary>
	/// Restarts the flash at frame 0 at the given rectangle, so a new purchase interrupts any flash
	/// already playing.
	/// </summary>
	void DisplayFlash(Rect position){
		displayFlash = true;
		flashPosition = position;
		flashArrayPos = 0;
		purchasedStyle.normal.background = flashTextures[0];
		flashTimer = 0;
	}
	
	/// <summary>
	/// Hides this screen and opens the in-app purchase window. The session product flags are
	/// cleared so that TurnOffIAP can tell whether anything was bought while the window was open.
	/// </summary>
	void TurnOnIAP(){
		drawMenus = false;
		disableButtons = true;
		
		sessionSmallCoins = false;
		sessionMedCoins = false;
		sessionLargeCoins= false;
		sessionMinter = false;
		
		FlurryBinding.logEvent("Opened Shop Window", false);
		
		purchaseControl.menuOn = true;
		purchaseControl.isPurchasing = false;
		purchaseControl.titleString = "Make life easier!";
	}
	
	/// <summary>
	/// Brings the shop screen back, closes the purchase window and logs an analytics event saying
	/// whether the visit ended in a purchase.
	/// </summary>
	internal void TurnOffIAP(){
		drawMenus = true;
		disableButtons = false;
		purchaseControl.menuOn = false;
		purchaseControl.isPurchasing = false;
		
		Dictionary <string, string> prefs = new Dictionary<string, string>();
		// Reports a cancelled visit only when none of the four product flags is set.
		if(sessionLargeCoins == false && sessionMedCoins == false && sessionSmallCoins == false && sessionMinter == false){
			prefs.Add("Cancelled Purchase", "True");
		}else{
			prefs.Add("Made Purchase", "True");
			
			// Later lines overwrite the Product key, so if several flags are set the last match
			// wins, with Minter ahead of Small, Medium and Large.
			if(sessionLargeCoins) prefs["Product"] = "Large Coins";
			if(sessionMedCoins) prefs["Product"] = "Medium Coins";
			if(sessionSmallCoins) prefs["Product"] = "Small Coins";
			if(sessionMinter) prefs["Product"] = "Minter";
		}
		
		
		// Every IAP event also records how many prizes the player has unlocked.
		prefs.Add("Num Prizes", levelList.numPrizesUnlocked.ToString());
		
		//Log in flurry
		FlurryBinding.logEventWithParameters("Opened IAP Window", prefs, false);
	}
	
	internal void PlayButtonSound(){
		audioControl.PlaySound(AudioAsset.buttonClick);
	}
	
	/// <summary>
	/// Adds bought coins to the balance, so the counter counts up to it. The same amount is added
	/// to the lifetime CollectedCoins total, and the purchase window is closed through TurnOffIAP.
	/// </summary>
	internal void PurchasedCoins(int numberOfCoins){
		numCoins += numberOfCoins;
		audioControl.PlaySound(AudioAsset.purchaseUpgrade);
		TurnOffIAP();
		DisplayCoinFX();
		
		int allCoins = PlayerPrefs.GetInt("CollectedCoins");
		allCoins += numberOfCoins;
		PlayerPrefs.SetInt("CollectedCoins", allCoins);
	}
	/// <summary>
	/// Turns on the minted coin icon in DrawBaseWindows and closes the purchase window.
	/// </summary>
	internal void PurchasedMinter(){
		hasMint = true;
		TurnOffIAP();
		DisplayCoinFX();
		audioControl.PlaySound(AudioAsset.purchaseUpgrade);
	}
	
	
	/// <summary>
	/// Draws the frame shared by all tabs (backgrounds, title, coin icon, tab strip, Back and
	/// Continue) and then hands off to the Draw method of the current tab.
	/// </summary>
	void DrawBaseWindows(){
		GUI.Box(new Rect(243,5,1096,171), string.Empty);	//Main background
		GUI.Box(new Rect(243,241,1096,472), string.Empty, "Window");	//Menus background
		GUI.Box(new Rect(243,718,1096,171), string.Empty);	//Main background
		
		
		//Selects the right GUI map for the window choices
		GUIMap guiMap = null;
		// Overview has its own controller map; the four power-up tabs share guiMapUpgrade, because
		// they use the same button names.
		if(currentTab == PowerupTab.Overview){
			guiMap = guiMapOverView;
		}else{
			guiMap = guiMapUpgrade;
		}
		//Now draw
		if(guiMap != null && !drawHelp && !drawShopInfo){
			guiMap.UpdateMe();
		}
		
		// currentTab0 holds the tab from the previous call, so Activate runs once per tab change.
		if(currentTab0 != currentTab){
			guiMap.Activate();
		}
		currentTab0 = currentTab;
		
		
		GUI.Label(new Rect(301, 65 ,327, 52), "POWERUPS", buttonStyle);

		if(hasMint){
			GUI.DrawTexture(new Rect(605, 54, 83, 83), coinsTextureMint);
		}else{
			GUI.DrawTexture(new Rect(605, 58, 83, 83), coinsTexture);
		}
		
		GUI.DrawTexture(new Rect(243,185,1096,56), tabsOff);
		
		// Greys out every control from here to the reset at the end while an overlay is showing.
		if(disableButtons)
			GUI.enabled = false;
		
		// Opening the purchase window returns at once, so the rest of the screen is skipped for
		// this pass.
		if(UseInAppPurchase() && GUI.Button(new Rect(1042,48,251,96), "GET COINS!")){
			PlayButtonSound();
			TurnOnIAP();
			
			return;
		}
		
		// Invisible click areas over the tab strip; the highlighted tab image is drawn below for
		// whichever tab is current.
		if(GUI.Button(new Rect(243,165,221,130), string.Empty, buttonStyle)){
			PlayButtonSound();
			currentTab = PowerupTab.Overview;
		}
		if(GUI.Button(new Rect(464,165,221,130), string.Empty, buttonStyle)){
			PlayButtonSound();
			currentTab = PowerupTab.Ball;
		}
		if(GUI.Button(new Rect(681,165,221,130), string.Empty, buttonStyle)){
			PlayButtonSound();
			currentTab = PowerupTab.Freeze;
		}
		if(GUI.Button(new Rect(900,165,221,130), string.Empty, buttonStyle)){
			PlayButtonSound();
			currentTab = PowerupTab.Cloak;
		}
		if(GUI.Button(new Rect(1120,165,221,130), string.Empty, buttonStyle)){
			PlayButtonSound();
			currentTab = PowerupTab.Mines;
		}
		
		// The if checks are separate, so a tab change made by a Draw method takes effect on the
		// next pass instead of drawing a second tab now.
		if(currentTab == PowerupTab.Overview){
			GUI.DrawTexture(new Rect(243,185,221,64), tabOverview);
			DrawOverview();
		}
		if(currentTab == PowerupTab.Ball){
			GUI.DrawTexture(new Rect(463,185,221,64), tabBall);
			DrawBall();
		}
		if(currentTab == PowerupTab.Freeze){
			GUI.DrawTexture(new Rect(681,185,221,64), tabFreeze);
			DrawFreeze();
		}
		if(currentTab == PowerupTab.Cloak){
			GUI.DrawTexture(new Rect(899,185,221,64), tabCloak);
			DrawCloak();
		}
		if(currentTab == PowerupTab.Mines){
			GUI.DrawTexture(new Rect(1118,185,221,64), tabMines);
			DrawMines();
		}
		
		
		//CONTROLLER help
		GUI.DrawTexture(new Rect(242,245, controllerLeft.width/1.2f, controllerLeft.height/1.2f), controllerLeft);
		GUI.DrawTexture(new Rect(1288,244, controllerRight.width/1.2f, controllerRight.height/1.2f), controllerRight);
		
		///////////////////BACK BUTTON///
		
		if(disableButtons){
			GUI.enabled = false;
		}
		
		// Back and Continue carry the names used in both controller maps, so the controller can
		// reach them from either map.
		if(GUIhelpers.Button(new Rect(288,756,251,96), "BACK", "Back", button, buttonHover, guiMap)){
			drawMenus = false;
			PlayButtonSound();
			fadePlane.LoadLevel("LevelSelect");
		}
		
		// The wall-post button is shown only on device and only until socialControl reports a
		// post; pressing it hides this screen and hands over to the button object.
		if(!IsEditor() && !socialControl.hasPostedToWall){
			GUI.DrawTexture(new Rect(950-facebookTexture.width/2, 55, facebookTexture.width/1.2f, facebookTexture.height/1.2f), facebookTexture);
			if(GUI.Button(new Rect(950-facebookTexture.width/2, 55, facebookTexture.width/1.2f, facebookTexture.height/1.2f),string.Empty, buttonStyle)){
				drawMenus = false;
				buttonFaceBook.drawFacebook = true;
			}
		}
		
		///////////////////Continue BUTTON///
		
		if(GUIhelpers.Button(new Rect(1048,756,251,96), "CONTINUE", "Continue", button, buttonHover, guiMap)){
			drawMenus = false;
			PlayButtonSound();
			LoadNextLevel();
		}
		
		
		// Restores GUI.enabled so the overlays drawn next in OnGUI are clickable.
		GUI.enabled = true;
	}
	
	/// <summary>
	/// Puts a 60x60 coin icon inside a price button, 250 right and 9 down from its top-left corner,
	/// next to the price text.
	/// </summary>
	void DrawCoinTexture(Rect sourcePosition){
		sourcePosition.x += 250;
		sourcePosition.y += 9;
		sourcePosition.width = 60;
		sourcePosition.height = 60;
		
		GUI.DrawTexture(sourcePosition, coinsTexture);
	}
	
	/// <summary>
	/// Summary tab: for each of the four lines it shows the slot strip, a held/slots count and one
	/// button. That button buys a single power-up when a slot is free, shows MAXED! when everything
	/// is full, or otherwise jumps to that line's tab. Clicking an icon opens its help.
	/// </summary>
	void DrawOverview(){
		
		string titleString = "UPGRADE";
		
		if(GUI.Button(new Rect(295, 319, 128, 128), iconBall, buttonStyle)){
			drawHelp = true;
			disableButtons = true;
			currentHelpType = HelpType.BallReturns;
			PlayButtonSound();
		}
		
		///////// BALL RETURNS ///////////////
		int spacesEmpty = upgradeReturnsPrice.Length - numReturnUpgrades;
		// spacesEmpty is the number of slots not yet bought. With 3 of 10 slots bought and 2 Ball
		// Returns held, the strip shows 2 green, 1 black and 7 red segments, and the label reads
		// 02/03.
		DrawUpgradeStrip(440, 332, upgradeReturnsPrice.Length, numReturns, spacesEmpty);
		GUI.Label(new Rect(440,290,200,40), "Ball Returns");
		GUI.Label(new Rect(655,290,100,40), FormatNumberLength(2, numReturns)+"/"+FormatNumberLength(2, upgradeReturnsPrice.Length - spacesEmpty));
		
		// A free slot exists, so sell one Ball Return at the cheap price.
		if(numReturns < numReturnUpgrades){

			if(GUIhelpers.Button(new Rect(425,381,330,80), "Ball Return   "+unitPriceCheap, "UpgradeReturn", buttonLeft, buttonLeftHover, guiMapOverView)){
				if(CheckPurchase(unitPriceCheap)){
					DisplayFlash(new Rect(430,322,320,60));
					PlayButtonSound();
					numReturns ++;
					PlayerPrefs.SetInt("NumReturns", numReturns);
					achievementsControl.CheckUpgradeAchievements();
					sessionReturns ++;
				}
			}
			DrawCoinTexture(new Rect(425,381,330,80));
		}else{
			// MAXED! needs both all ten Ball Returns held and the Bounce upgrade; otherwise the
			// button opens the Ball tab, where slots and the upgrade are sold.
			if(numReturns == upgradeReturnsPrice.Length && hasBounceUpgrade){
				GUIhelpers.Button(new Rect(425,381,330,80), "MAXED!", "UpgradeReturn", greenButtonStyle, buttonLeftHover, guiMapOverView);	
			}else{
				// Return right after changing tab so no more overview buttons are handled on this
				// pass.
				if(GUIhelpers.Button(new Rect(425,381,330,80), titleString, "UpgradeReturn", button, buttonHover, guiMapOverView)){
					PlayButtonSound();
					currentTab = PowerupTab.Ball;
					return;
				}
			}
		}
		
		///////// CLOAKS ///////////////
		
		
		if(GUI.Button(new Rect(295, 528, 128, 128), iconCloak, buttonStyle)){
			drawHelp = true;
			disableButtons = true;
			currentHelpType = HelpType.Cloaks;
			PlayButtonSound();
		}
		
		
		// Cloak slots use the upgradeScramblerPrice array and the UpgradeScrambler key.
		spacesEmpty = upgradeScramblerPrice.Length - numCloakUpgrades;
		DrawUpgradeStrip(440, 542, upgradeScramblerPrice.Length, numCloaks, spacesEmpty);
		GUI.Label(new Rect(440,501,200,40), "Cloaks");
		GUI.Label(new Rect(690,501,100,40), numCloaks+"/"+(upgradeScramblerPrice.Length - spacesEmpty));
		
		if(numCloaks < numCloakUpgrades){
			if(GUIhelpers.Button(new Rect(425,591,330,80), "Cloak          "+unitPrice, "UpgradeCloak", buttonLeft, buttonLeftHover, guiMapOverView)){
				if(CheckPurchase(unitPrice)){
					DisplayFlash(new Rect(430,532,320,60));
					PlayButtonSound();
					numCloaks ++;
					PlayerPrefs.SetInt("NumCloaks", numCloaks);
					achievementsControl.CheckUpgradeAchievements();
					sessionCloaks ++;
				}
			}
			DrawCoinTexture(new Rect(425,591,330,80));
		}else{
			if(numCloaks == upgradeScramblerPrice.Length && hasCloakUprade){
				GUIhelpers.Button(new Rect(425,591,330,80), "MAXED!", "UpgradeCloak", greenButtonStyle, buttonHover, guiMapOverView);
			}else{
				if(GUIhelpers.Button(new Rect(425,591,330,80), titleString, "UpgradeCloak", button, buttonHover, guiMapOverView)){
					PlayButtonSound();
					currentTab = PowerupTab.Cloak;
					return;
				}
			}
		}
		
		///////// FREEZE ///////////////
		
		if(GUI.Button(new Rect(824, 319, 128, 128), iconFreeze, buttonStyle)){
			drawHelp = true;
			disableButtons = true;
			currentHelpType = HelpType.Freezes;
			PlayButtonSound();
		}
		
		// The Freeze and Mine strips in the right column start 15 px right of x=950.
		spacesEmpty = upgradeFreezePrice.Length - numFreezeUpgrades;
		DrawUpgradeStrip(950+15, 332, upgradeFreezePrice.Length, numFreezes, spacesEmpty);
		GUI.Label(new Rect(970,290,230,40), "Freeze-o-Matics");
		GUI.Label(new Rect(1220,290,100,40), numFreezes+"/"+(upgradeFreezePrice.Length - spacesEmpty));
		
		if(numFreezes < numFreezeUpgrades){
			if(GUIhelpers.Button(new Rect(952,381,330,80), "Freeze        "+unitPrice, "UpgradeFreeze", buttonLeft, buttonLeftHover, guiMapOverView)){
				if(CheckPurchase(unitPrice)){
					DisplayFlash(new Rect(955,322,320,60));
					PlayButtonSound();
					numFreezes ++;
					PlayerPrefs.SetInt("NumFreezes", numFreezes);
					achievementsControl.CheckUpgradeAchievements();
					sessionFreezes ++;
				}
			}
			DrawCoinTexture(new Rect(952,381,330,80));
		}else{
			if(numFreezes == upgradeFreezePrice.Length && hasFreezeUpgrade){
				GUIhelpers.Button(new Rect(952,381,330,80), "MAXED!", "UpgradeFreeze", greenButtonStyle, greenButtonStyle, guiMapOverView);
			}else{
				if(GUIhelpers.Button(new Rect(952,381,330,80), titleString, "UpgradeFreeze", button, buttonHover, guiMapOverView)){
					PlayButtonSound();
					currentTab = PowerupTab.Freeze;
					return;
				}
			}
		}
		
		///////// MINES ///////////////
		if(GUI.Button(new Rect(824, 528, 128, 128), iconMines, buttonStyle)){
			drawHelp = true;
			disableButtons = true;
			currentHelpType = HelpType.Mines;
			PlayButtonSound();
		}
		
		spacesEmpty = upgradeMinesPrice.Length - numMinesUpgrades;
		DrawUpgradeStrip(950+15, 542, upgradeMinesPrice.Length, numMines, spacesEmpty);
		GUI.Label(new Rect(970,501,200,40), "Mines");
		GUI.Label(new Rect(1220,501,330,80), numMines+"/"+(upgradeMinesPrice.Length - spacesEmpty));
		
		if(numMines < numMinesUpgrades){
			if(GUIhelpers.Button(new Rect(952,591,330,80), "Mine           "+unitPrice, "UpgradeMine", buttonLeft, buttonLeftHover, guiMapOverView)){
				if(CheckPurchase(unitPrice)){
					DisplayFlash(new Rect(955,532,320,60));
					PlayButtonSound();
					numMines ++;
					PlayerPrefs.SetInt("NumMines", numMines);
					achievementsControl.CheckUpgradeAchievements();
					sessionMines ++;
				}
			}
			DrawCoinTexture(new Rect(952,591,330,80));
		}else{
			if(numMines == upgradeMinesPrice.Length && hasMineUpgrade){
				GUIhelpers.Button(new Rect(952,591,330,80), "MAXED!", "UpgradeMine", greenButtonStyle, buttonHover, guiMapOverView);
			}else{
				if(GUIhelpers.Button(new Rect(952,591,330,80), titleString, "UpgradeMine", button, buttonHover, guiMapOverView)){
					PlayButtonSound();
					currentTab = PowerupTab.Mines;
					return;
				}
			}
		}
		
		// When the controller highlight is on one of the four overview buttons, the matching help
		// topic is chosen and a Y "Help" hint is shown. Holding the Cloak input opens the help,
		// and so does clicking the hint.
		bool drawHelpText = false;
		if(guiMapOverView.activeButton.buttonName == "UpgradeReturn"){
			currentHelpType = HelpType.BallReturns;
			//below is the help buffer button
			if(Input.GetButton("Cloak")){
				drawHelpText = true;
				drawHelp = true;
			}
			drawHelpText = true;
		}
		if(guiMapOverView.activeButton.buttonName == "UpgradeCloak"){
			currentHelpType = HelpType.Cloaks;
			if(Input.GetButton("Cloak")){
				drawHelpText = true;
				drawHelp = true;
			}
			drawHelpText = true;
		}
		if(guiMapOverView.activeButton.buttonName == "UpgradeFreeze"){
			currentHelpType = HelpType.Freezes;
			if(Input.GetButton("Cloak")){
				drawHelpText = true;
				drawHelp = true;
			}
			drawHelpText = true;
		}
		if(guiMapOverView.activeButton.buttonName == "UpgradeMine"){
			currentHelpType = HelpType.Mines;
			if(Input.GetButton("Cloak")){
				drawHelpText = true;
				drawHelp = true;
			}
			drawHelpText = true;
		}
		
		if(drawHelpText){
			GUI.DrawTexture(new Rect(720, 770, controllerY.width, controllerY.height), controllerY);
			GUI.Label(new Rect(720+70, 785,200,50), "Help", hoboTitleStyle);
			if(GUI.Button(new Rect(720, 770, 150,controllerY.height), string.Empty, buttonStyle)){
				drawHelp = true;
			}
		}
		
	}
	
	/// <summary>
	/// Ball tab: the top half sells slots at rising prices, the lower half sells single Ball
	/// Returns, and the right side sells the Bounce HUD upgrade. Each block sets currentHelpType
	/// for its help button.
	/// </summary>
	void DrawBall(){
		
		int spacesEmpty = upgradeReturnsPrice.Length - numReturnUpgrades;
		bool maxedOut = false;
		if(spacesEmpty == 0)maxedOut = true;
		
		///////// Ball Return Slots ///////////////
		GUI.Label(new Rect(362, 280 ,400,40), "BALL RETURN SLOTS", hoboTitleStyle);

		
		DrawMainUpgradeStrip(338f, 327f, upgradeReturnsPrice.Length, spacesEmpty);
		
		if(!maxedOut){
			// Indexed by the slot count, which is safe only because maxedOut is false, so the
			// count is below the array length.
			int price = upgradeReturnsPrice[numReturnUpgrades];
			string buttonName = "Slot          ";
			// Two-digit prices get two extra spaces so the number lines up with the three-digit
			// prices; 50 gives "Slot" plus 12 spaces, 100 gives 10 spaces.
			if(price.ToString().Length == 2)buttonName = "Slot            ";
			if(GUIhelpers.Button(new Rect(325f, 384f, 330, 80), buttonName+price, "Slot", buttonLeft, buttonLeftHover, guiMapUpgrade)){
				if(CheckPurchase(price)){
					DisplayFlash(new Rect(328f, 317f, 402f, 62f));
					PlayButtonSound();
					numReturnUpgrades ++;
					PlayerPrefs.SetInt("UpgradeReturns", numReturnUpgrades);
					PlayerPrefs.SetInt("NumReturns", numReturnUpgrades);
					// Buying a slot fills every slot: the held count is set to the new slot count,
					// both in memory and in NumReturns.
					numReturns = numReturnUpgrades;
					achievementsControl.CheckUpgradeAchievements();
					sessionReturnSlots ++;
				}
			}
			DrawCoinTexture(new Rect(325,384,330,80));
		}else{
			GUIhelpers.Button(new Rect(325,384,330,80), "MAXED!", "Slot", greenButtonStyle, buttonHover, guiMapUpgrade);
		}
		
		if(GUI.Button(new Rect(664, 385, 75, 75), string.Empty, helpButtonStyle)){
			drawHelp = true;
			disableButtons = true;
			currentHelpType = HelpType.BallReturnSlots;
			PlayButtonSound();
		}
		
		///////// Ball Returns ///////////////
		float pageOffset = 210;
		GUI.Label(new Rect(412, 280+pageOffset ,400,40), "BALL RETURNS", hoboTitleStyle);
		
		DrawUpgradeStrip(338f, 327f+pageOffset, upgradeReturnsPrice.Length, numReturns, spacesEmpty, true);
		// A single Ball Return is offered only while one is missing; when full, the green button
		// opens the BuySlots help.
		if(numReturns < numReturnUpgrades){
			if(GUIhelpers.Button(new Rect(325,384+pageOffset,330,80), "Ball Return   "+unitPriceCheap, "Item", buttonLeft, buttonLeftHover, guiMapUpgrade)){
				if(CheckPurchase(unitPriceCheap)){
					DisplayFlash(new Rect(328f, 317f+pageOffset, 402f, 62f));
					PlayButtonSound();
					numReturns ++;
					PlayerPrefs.SetInt("NumReturns", numReturns);
					achievementsControl.CheckUpgradeAchievements();
					sessionReturns ++;
				}
			}
		}else{
			if(GUIhelpers.Button(new Rect(325,384+pageOffset,330,80), "MAXED!       "+unitPriceCheap, "Item", greenButtonStyleLeft, buttonLeftHover, guiMapUpgrade)){
				drawHelp = true;
				disableButtons = true;
				currentHelpType = HelpType.BuySlots;
				PlayButtonSound();
			}
		}
		DrawCoinTexture(new Rect(325,384+pageOffset,330,80));
		if(GUI.Button(new Rect(664, 385+pageOffset, 75, 75), string.Empty, helpButtonStyle)){
			drawHelp = true;
			disableButtons = true;
			currentHelpType = HelpType.BallReturns;
			PlayButtonSound();
		}
		
		///////// Bounce HUD ///////////////
		GUI.Label(new Rect(944, 290 ,300,40), "BOUNCE HUD", hoboTitleStyle);
		GUI.DrawTexture(new Rect(992,335,110,110), bounceHudTexture);
		GUI.Label(new Rect(836,460,550,400), "This handy upgrade will display\na bounce assistant when you're \nlining up a throw with the ball.");
		
		// The upgrade is bought once; after that it shows as a green PURCHASED! button that does
		// nothing.
		if(!hasBounceUpgrade){
			if(GUIhelpers.Button(new Rect(885,594,330,80), "Upgrade   "+upgradeBouncePrice, "Upgrade", buttonLeft, buttonLeftHover, guiMapUpgrade)){
				if(CheckPurchase(upgradeBouncePrice)){
					DisplayFlash(new Rect(875f, 584f, 350f, 100f));
					PlayButtonSound();
					hasBounceUpgrade = true;
					PlayerPrefs.SetInt("UpgradeBounce", 1);
					achievementsControl.CheckUpgradeAchievements();
					sessionReturnUpgrade ++;
				}
			}
			DrawCoinTexture(new Rect(885,594,330,80));
		}else{
			GUIhelpers.Button(new Rect(885,594,330,80), "PURCHASED!", "Upgrade", greenButtonStyle, buttonHover, guiMapUpgrade);
		}
		
		// Same help hint as the overview, keyed on the Slot and Item names of guiMapUpgrade;
		// Upgrade gets no hint.
		bool drawHelpText = false;
		if(guiMapUpgrade.activeButton.buttonName == "Slot"){
			currentHelpType = HelpType.BallReturnSlots;
			//below is the help buffer button
			if(Input.GetButton("Cloak")){
				drawHelpText = true;
				drawHelp = true;
			}
			drawHelpText = true;
		}
		if(guiMapUpgrade.activeButton.buttonName == "Item"){
			currentHelpType = HelpType.BallReturns;
			//below is the help buffer button
			if(Input.GetButton("Cloak")){
				drawHelpText = true;
				drawHelp = true;
			}
			drawHelpText = true;
		}
		
		
		if(drawHelpText){
			GUI.DrawTexture(new Rect(720, 770, controllerY.width, controllerY.height), controllerY);
			GUI.Label(new Rect(720+70, 785,200,50), "Help", hoboTitleStyle);
			if(GUI.Button(new Rect(720, 770, 150,controllerY.height), string.Empty, buttonStyle)){
				drawHelp = true;
			}
		}
	}
	
	/// <summary>
	/// Freeze tab, built the same way as DrawBall: the slot price comes from upgradeFreezePrice,
	/// singles cost unitPrice, and the upgrade stores UpgradeFreezeTime.
	/// </summary>
	void DrawFreeze(){
		
		////////////////// FREEZE SLOTS ////////////////////////
		
		int spacesEmpty = upgradeFreezePrice.Length - numFreezeUpgrades;
		bool maxedOut = false;
		if(spacesEmpty == 0)maxedOut = true;
		
		GUI.Label(new Rect(345, 280 ,400,40), "FREEZE-o-MATIC SLOTS", hoboTitleStyle);

		
		DrawMainUpgradeStrip(338f, 327f, upgradeFreezePrice.Length, spacesEmpty);
		
		if(!maxedOut){
			// The label and the charge both read the price at the current slot count; the index
			// stays in range because of the maxedOut guard.
			if(GUIhelpers.Button(new Rect(325f, 384f, 330, 80), "Slot          "+upgradeFreezePrice[numFreezeUpgrades], "Slot", buttonLeft, buttonLeftHover, guiMapUpgrade)){
				int price = upgradeFreezePrice[numFreezeUpgrades];
				if(CheckPurchase(price)){
					DisplayFlash(new Rect(328f, 317f, 402f, 62f));
					PlayButtonSound();
					numFreezeUpgrades ++;
					PlayerPrefs.SetInt("UpgradeFreeze", numFreezeUpgrades);
					PlayerPrefs.SetInt("NumFreezes", numFreezeUpgrades);
					// As with Ball Returns, a new slot also refills all Freezes.
					numFreezes = numFreezeUpgrades;
					achievementsControl.CheckUpgradeAchievements();
					sessionFreezeSlots ++;
				}
			}
			DrawCoinTexture(new Rect(325,384,330,80));
		}else{
			GUIhelpers.Button(new Rect(325,384,330,80), "MAXED!", "Slot", greenButtonStyle, buttonHover, guiMapUpgrade);
		}
		
		if(GUI.Button(new Rect(664, 385, 75, 75), string.Empty, helpButtonStyle)){
			drawHelp = true;
			disableButtons = true;
			currentHelpType = HelpType.FreezesSlots;
			PlayButtonSound();
		}
		
		
		///////////////////// Freeze-o-Matics //////////////////////
		float pageOffset = 210;
		GUI.Label(new Rect(390, 280+pageOffset ,400,40), "FREEZE-o-MATICS", hoboTitleStyle);
		
		DrawUpgradeStrip(338f, 327f+pageOffset, upgradeFreezePrice.Length, numFreezes, spacesEmpty, true);
		if(numFreezes < numFreezeUpgrades){
			if(GUIhelpers.Button(new Rect(325,384+pageOffset,330,80), "Freeze        "+unitPrice, "Item", buttonLeft, buttonLeftHover, guiMapUpgrade)){
				if(CheckPurchase(unitPrice)){
					DisplayFlash(new Rect(328f, 317f+pageOffset, 402f, 62f));
					PlayButtonSound();
					numFreezes ++;
					PlayerPrefs.SetInt("NumFreezes", numFreezes);
					achievementsControl.CheckUpgradeAchievements();
					sessionFreezes ++;
				}
			}
		}else{
			if(GUIhelpers.Button(new Rect(325,384+pageOffset,330,80), "MAXED!     "+unitPrice, "Item", greenButtonStyleLeft, buttonLeftHover, guiMapUpgrade)){
				drawHelp = true;
				disableButtons = true;
				currentHelpType = HelpType.BuySlots;
				PlayButtonSound();
			}
		}
		DrawCoinTexture(new Rect(325,384+pageOffset,330,80));
		if(GUI.Button(new Rect(664, 385+pageOffset, 75, 75), string.Empty, helpButtonStyle)){
			drawHelp = true;
			disableButtons = true;
			currentHelpType = HelpType.Freezes;
			PlayButtonSound();
		}
		
		///////// Freeze Upgrade ///////////////
		GUI.Label(new Rect(915, 290 ,300,40), "FREEZE UPGRADE", hoboTitleStyle);
		GUI.DrawTexture(new Rect(832,315,430,170), freezeUpgradeTexture);
		GUI.Label(new Rect(846,475,550,400), "Add 3 precious seconds to the \ntime an enemy is frozen!");
		
		if(!hasFreezeUpgrade){
			if(GUIhelpers.Button(new Rect(885,594,330,80), "Upgrade   "+upgradeFreezeTimePrice, "Upgrade", buttonLeft, buttonLeftHover, guiMapUpgrade)){
				if(CheckPurchase(upgradeFreezeTimePrice)){
					DisplayFlash(new Rect(875f, 584f, 350f, 100f));
					PlayButtonSound();
					hasFreezeUpgrade = true;
					PlayerPrefs.SetInt("UpgradeFreezeTime", 1);
					achievementsControl.CheckUpgradeAchievements();
					sessionFreezeUpgrade ++;
				}
			}
			DrawCoinTexture(new Rect(885,594,330,80));
		}else{
			GUIhelpers.Button(new Rect(885,594,330,80), "PURCHASED!", "Upgrade", greenButtonStyle, buttonHover, guiMapUpgrade);
		}
		
		bool drawHelpText = false;
		if(guiMapUpgrade.activeButton.buttonName == "Slot"){
			currentHelpType = HelpType.FreezesSlots;
			//below is the help buffer button
			if(Input.GetButton("Cloak")){
				drawHelpText = true;
				drawHelp = true;
			}
			drawHelpText = true;
		}
		if(guiMapUpgrade.activeButton.buttonName == "Item"){
			currentHelpType = HelpType.Freezes;
			//below is the help buffer button
			if(Input.GetButton("Cloak")){
				drawHelpText = true;
				drawHelp = true;
			}
			drawHelpText = true;
		}
		
		
		if(drawHelpText){
			GUI.DrawTexture(new Rect(720, 770, controllerY.width, controllerY.height), controllerY);
			GUI.Label(new Rect(720+70, 785,200,50), "Help", hoboTitleStyle);
			if(GUI.Button(new Rect(720, 770, 150,controllerY.height), string.Empty, buttonStyle)){
				drawHelp = true;
			}
		}
	}
	
	
	/// <summary>
	/// Cloak tab, built the same way as DrawBall, with cloak counts saved under the
	/// UpgradeScrambler and NumCloaks keys and the one-off upgrade under UpgradeCloakTime.
	/// </summary>
	void DrawCloak(){
		////////////////// CLOAK SLOTS ////////////////////////
		
		int spacesEmpty = upgradeScramblerPrice.Length - numCloakUpgrades;
		bool maxedOut = false;
		if(spacesEmpty == 0)maxedOut = true;
		
		GUI.Label(new Rect(415, 280 ,400,40), "CLOAK SLOTS", hoboTitleStyle);

		DrawMainUpgradeStrip(338f, 327f, upgradeScramblerPrice.Length, spacesEmpty);
		
		// The price is read only while slots remain, so the index is below the array length of 4.
		if(!maxedOut){
			int price = upgradeScramblerPrice[numCloakUpgrades];
			string buttonName = "Slot          "+price;
			if(GUIhelpers.Button(new Rect(325f, 384f, 330, 80), buttonName, "Slot", buttonLeft, buttonLeftHover, guiMapUpgrade)){
				if(CheckPurchase(price)){
					DisplayFlash(new Rect(328f, 317f, 402f, 62f));
					PlayButtonSound();
					numCloakUpgrades ++;
					PlayerPrefs.SetInt("UpgradeScrambler", numCloakUpgrades);
					PlayerPrefs.SetInt("NumCloaks", numCloakUpgrades);
					numCloaks = numCloakUpgrades;
					achievementsControl.CheckUpgradeAchievements();
					sessionCloakSlots ++;
				}
			}
			DrawCoinTexture(new Rect(325,384,330,80));
		}else{
			GUIhelpers.Button(new Rect(325,384,330,80), "MAXED!", "Slot", greenButtonStyle, buttonHover, guiMapUpgrade);
		}
		
		if(GUI.Button(new Rect(664, 385, 75, 75), string.Empty, helpButtonStyle)){
			drawHelp = true;
			disableButtons = true;
			currentHelpType = HelpType.CloaksSlots;
			PlayButtonSound();
		}
		
		///////// CLOAKS ///////////////
		float pageOffset = 210;
		GUI.Label(new Rect(463, 280+pageOffset ,400,40), "CLOAKS", hoboTitleStyle);

		
		DrawUpgradeStrip(338f, 327f+pageOffset, upgradeScramblerPrice.Length, numCloaks, spacesEmpty, true);
		if(numCloaks < numCloakUpgrades){
			if(GUIhelpers.Button(new Rect(325,384+pageOffset,330,80), "Cloak          "+unitPrice, "Item", buttonLeft, buttonLeftHover, guiMapUpgrade)){
				if(CheckPurchase(unitPrice)){
					DisplayFlash(new Rect(328f, 317f+pageOffset, 402f, 62f));
					PlayButtonSound();
					numCloaks ++;
					PlayerPrefs.SetInt("NumCloaks", numCloaks);
					achievementsControl.CheckUpgradeAchievements();
					sessionCloaks ++;
				}
			}
		}else{
			if(GUIhelpers.Button(new Rect(325,384+pageOffset,330,80), "MAXED!     "+unitPrice, "Item", greenButtonStyleLeft, buttonLeftHover, guiMapUpgrade)){
				drawHelp = true;
				disableButtons = true;
				currentHelpType = HelpType.BuySlots;
				PlayButtonSound();
			}
		}
		DrawCoinTexture(new Rect(325,384+pageOffset,330,80));
		if(GUI.Button(new Rect(664, 385+pageOffset, 75, 75), string.Empty, helpButtonStyle)){
			drawHelp = true;
			disableButtons = true;
			currentHelpType = HelpType.Cloaks;
			PlayButtonSound();
		}
		
		///////// Cloak Upgrade ///////////////

		GUI.Label(new Rect(915, 290 ,300,40), "CLOAK UPGRADE", hoboTitleStyle);
		GUI.DrawTexture(new Rect(832,315,430,170), cloakUpgradeTexture);
		GUI.Label(new Rect(846,475,550,400), "Add 3 precious seconds to the \ntime you stay cloaked!");
		
		if(!hasCloakUprade){
			if(GUIhelpers.Button(new Rect(885,594,330,80), "Upgrade   "+upgradeCloakTimePrice, "Upgrade", buttonLeft, buttonLeftHover, guiMapUpgrade)){
				if(CheckPurchase(upgradeCloakTimePrice)){
					DisplayFlash(new Rect(875f, 584f, 350f, 100f));
					PlayButtonSound();
					hasCloakUprade = true;
					PlayerPrefs.SetInt("UpgradeCloakTime", 1);
					achievementsControl.CheckUpgradeAchievements();
					sessionCloakUpgrade ++;
				}
			}
			DrawCoinTexture(new Rect(885,594,330,80));
		}else{
			GUIhelpers.Button(new Rect(885,594,330,80), "PURCHASED!", "Upgrade", greenButtonStyle, buttonHover, guiMapUpgrade);
		}
		
		bool drawHelpText = false;
		if(guiMapUpgrade.activeButton.buttonName == "Slot"){
			currentHelpType = HelpType.CloaksSlots;
			//below is the help buffer button
			if(Input.GetButton("Cloak")){
				drawHelpText = true;
				drawHelp = true;
			}
			drawHelpText = true;
		}
		if(guiMapUpgrade.activeButton.buttonName == "Item"){
			currentHelpType = HelpType.Cloaks;
			//below is the help buffer button
			if(Input.GetButton("Cloak")){
				drawHelpText = true;
				drawHelp = true;
			}
			drawHelpText = true;
		}
		
		if(drawHelpText){
			GUI.DrawTexture(new Rect(720, 770, controllerY.width, controllerY.height), controllerY);
			GUI.Label(new Rect(720+70, 785,200,50), "Help", hoboTitleStyle);
			if(GUI.Button(new Rect(720, 770, 150,controllerY.height), string.Empty, buttonStyle)){
				drawHelp = true;
			}
		}
	}
	
	/// <summary>
	/// Mine tab, built the same way as DrawBall. It has only three slots, and the upgrade is stored
	/// under UpgradeMinesScoop.
	/// </summary>
	void DrawMines(){
		////////////////// MINE SLOTS ////////////////////////
		
		int spacesEmpty = upgradeMinesPrice.Length - numMinesUpgrades;
		bool maxedOut = false;
		if(spacesEmpty == 0)maxedOut = true;
		
		GUI.Label(new Rect(415, 280 ,400,40), "MINE SLOTS", hoboTitleStyle);

		DrawMainUpgradeStrip(338f, 327f, upgradeMinesPrice.Length, spacesEmpty);
		
		// Three entries in upgradeMinesPrice, so slots cost 200, 300 and then 400 as
		// numMinesUpgrades goes 0, 1, 2.
		if(!maxedOut){
			int price = upgradeMinesPrice[numMinesUpgrades];
			string buttonName = "Slot          " + price;
			if(GUIhelpers.Button(new Rect(325f, 384f, 330, 80), buttonName, "Slot", buttonLeft, buttonLeftHover, guiMapUpgrade)){
				
				if(CheckPurchase(price)){
					DisplayFlash(new Rect(328f, 317f, 402f, 62f));
					PlayButtonSound();
					numMinesUpgrades ++;
					PlayerPrefs.SetInt("UpgradeMines", numMinesUpgrades);
					PlayerPrefs.SetInt("NumMines", numMinesUpgrades);
					numMines = numMinesUpgrades;
					achievementsControl.CheckUpgradeAchievements();
					sessionMineSlots ++;
				}
			}
			DrawCoinTexture(new Rect(325,384,330,80));
		}else{
			GUIhelpers.Button(new Rect(325,384,330,80), "MAXED!", "Slot", greenButtonStyle, buttonHover, guiMapUpgrade);
		}
		
		if(GUI.Button(new Rect(664, 385, 75, 75), string.Empty, helpButtonStyle)){
			drawHelp = true;
			disableButtons = true;
			currentHelpType = HelpType.MinesSlots;
			PlayButtonSound();
		}
		
		///////// MINES ///////////////
		float pageOffset = 210;
		GUI.Label(new Rect(480, 280+pageOffset ,400,40), "MINES", hoboTitleStyle);

		
		DrawUpgradeStrip(338f, 327f+pageOffset, upgradeMinesPrice.Length, numMines, spacesEmpty, true);
		if(numMines < numMinesUpgrades){
			if(GUIhelpers.Button(new Rect(325,384+pageOffset,330,80), "Mine           "+unitPrice, "Item", buttonLeft, buttonLeftHover, guiMapUpgrade)){
				if(CheckPurchase(unitPrice)){
					DisplayFlash(new Rect(328f, 317f+pageOffset, 402f, 62f));
					PlayButtonSound();
					numMines ++;
					PlayerPrefs.SetInt("NumMines", numMines);
					achievementsControl.CheckUpgradeAchievements();
					sessionMines ++;
				}
			}
		}else{
			if(GUIhelpers.Button(new Rect(325,384+pageOffset,330,80), "MAXED!     "+unitPrice, "Item", greenButtonStyleLeft, buttonLeftHover, guiMapUpgrade)){
				drawHelp = true;
				disableButtons = true;
				currentHelpType = HelpType.BuySlots;
				PlayButtonSound();
			}
		}
		DrawCoinTexture(new Rect(325,384+pageOffset,330,80));
		if(GUI.Button(new Rect(664, 385+pageOffset, 75, 75), string.Empty, helpButtonStyle)){
			drawHelp = true;
			disableButtons = true;
			currentHelpType = HelpType.Mines;
			PlayButtonSound();
		}
		
		///////// Mine Upgrade ///////////////
		GUI.Label(new Rect(915, 290 ,300,40), "MINE UPGRADE", hoboTitleStyle);
		GUI.DrawTexture(new Rect(822,305,450,189), mineUpgradeTexture);
		GUI.Label(new Rect(856,465,550,400), "Automatically pickup coins \ndropped by enemies killed \nwith a mine!");
		
		if(!hasMineUpgrade){
			if(GUIhelpers.Button(new Rect(885,594,330,80), "Upgrade   "+upgradeMinesScoopPrice, "Upgrade", buttonLeft, buttonLeftHover, guiMapUpgrade)){
				if(CheckPurchase(upgradeMinesScoopPrice)){
					DisplayFlash(new Rect(875f, 584f, 350f, 100f));
					PlayButtonSound();
					hasMineUpgrade = true;
					PlayerPrefs.SetInt("UpgradeMinesScoop", 1);
					achievementsControl.CheckUpgradeAchievements();
					sessionMineUpgrade ++;
				}
			}
			DrawCoinTexture(new Rect(885,594,330,80));
		}else{
			GUIhelpers.Button(new Rect(885,594,330,80), "PURCHASED!", "Upgrade", greenButtonStyle, buttonHover, guiMapUpgrade);
		}
		
		bool drawHelpText = false;
		if(guiMapUpgrade.activeButton.buttonName == "Slot"){
			currentHelpType = HelpType.MinesSlots;
			//below is the help buffer button
			if(Input.GetButton("Cloak")){
				drawHelpText = true;
				drawHelp = true;
			}
			drawHelpText = true;
		}
		if(guiMapUpgrade.activeButton.buttonName == "Item"){
			currentHelpType = HelpType.Mines;
			//below is the help buffer button
			if(Input.GetButton("Cloak")){
				drawHelpText = true;
				drawHelp = true;
			}
			drawHelpText = true;
		}
		
		
		if(drawHelpText){
			GUI.DrawTexture(new Rect(720, 770, controllerY.width, controllerY.height), controllerY);
			GUI.Label(new Rect(720+70, 785,200,50), "Help", hoboTitleStyle);
			if(GUI.Button(new Rect(720, 770, 150,controllerY.height), string.Empty, buttonStyle)){
				drawHelp = true;
			}
		}
	}
	
	
	
	/// <summary>
	/// Reloads the saved balance and snaps the counter to it with no animation.
	/// </summary>
	internal void UpdateCoins(){
		numCoins = PlayerPrefs.GetInt("NumCoins");
		numCoinsDisplay = numCoins;
	}
	
	/// <summary>
	/// Charges itemPrice when the balance covers it, and returns whether the purchase went through.
	/// Callers change counts and PlayerPrefs only on true. An exact balance is enough: 10 coins buy
	/// a 10-coin item and leave 0.
	/// </summary>
	bool CheckPurchase(int itemPrice){
		
		if(numCoins - itemPrice >= 0){
			purchasedItem = true;
			
			
			DisplayCoinFX();
			
			//play purchase sound
			audioControl.PlaySound(AudioAsset.purchaseUpgrade);
			
			// Make sure coins display is in sync
			if(numCoinsDisplay != numCoins){
				numCoinsDisplay = numCoins;
			}
			
			// The counter was synced above first, so it now counts down from the old balance to
			// the new one.
			numCoins -= itemPrice;
			PlayerPrefs.SetInt("NumCoins", numCoins);
			
			return true;
		}else{
			// On failure, any counter animation still running is dropped.
			numCoinsDisplay = numCoins;
		}
		
		// The first failure only plays the deny sound and enlarges the counter; from then on,
		// failures open the not-enough-coins dialog.
		if(displayNoMoneyWarning){
			audioControl.PlaySound(AudioAsset.buttonClick);
			disableButtons = true;
			drawShopInfo = true;
		}else{
			ShowMoneyWarning();
		}
		
		
		return false;
	}
	
	/// <summary>
	/// Starts the 1.5 s enlarged counter and sets the flag so that the next failure opens the
	/// dialog.
	/// </summary>
	void ShowMoneyWarning(){
		//play a denied sound
		audioControl.PlaySound(AudioAsset.spinFail);
		displayNoMoneyWarning = true;
		noMoneyTimer = 1.5f;
		
	}
	
	void ShowMoneyUsed(){
	}
	
	/// <summary>
	/// Left-pads with zeros to the wanted width and never cuts digits: (3, 7) gives "007", (2, 10)
	/// gives "10", (3, 1234) gives "1234".
	/// </summary>
	string FormatNumberLength(int numDigitsWanted, int value){
		string svalue = value.ToString();
		
		int numZeros = numDigitsWanted - svalue.Length;
		string zeros = string.Empty;
		
		for(int i = 0; i < numZeros; i++){
			zeros += "0";
		}
		zeros += svalue;
		
		return zeros;
	}
	
	/// <summary>
	/// Small 300x40 strip, used on the overview.
	/// </summary>
	void DrawUpgradeStrip(float xPos, float yPos, int numSegments, int numPowerups, int numUnlockedSegments){
		
		DrawUpgradeStrip(xPos, yPos, numSegments, numPowerups, numUnlockedSegments, false);
	}
	
	/// <summary>
	/// Draws a white frame split into numSegments cells. Every cell is painted black first, then
	/// the first numPowerups cells green from the left, then numUnlockedSegments cells red from the
	/// right, and later paint covers earlier paint.
	/// </summary>
	void DrawUpgradeStrip(float xPos, float yPos, int numSegments, int numPowerups, int numUnlockedSegments, bool bigOne){
		
		float width = 300f;
		float height = 40f;
		float line = 4f;
		if(bigOne){
			width = 382f;
			height = 42f;
		}
		
		// With the big 382 px strip and 4 segments each cell is 95.5 px wide, and each cell is
		// inset by 4 px so the white shows as dividers.
		float cWidth = width/numSegments;
		float tempx = xPos;
		
		GUI.DrawTexture(new Rect(xPos, yPos, width+line, height), swatchWhite);
		//Draw empty
		for(int i = 0; i < numSegments; i++){
			GUI.DrawTexture(new Rect(tempx+line, yPos+line/2, cWidth-line, height-line), swatchBlack);
			tempx += cWidth;
		}
		
		//Draw numPowerups
		tempx = xPos;
		// Green cells mark power-ups held, filled from the left.
		for(int i = 0; i < numPowerups; i++){
			GUI.DrawTexture(new Rect(tempx+line, yPos+line/2, cWidth-line, height-line), swatchGreen);
			tempx += cWidth;
		}
		
		//Draw Unlocked in reverse order
		tempx = xPos+cWidth*(numSegments-1);
		// Red starts at the rightmost cell and moves left, marking slots not yet bought.
		for(int i = 0; i < numUnlockedSegments; i++){
			GUI.DrawTexture(new Rect(tempx+line, yPos+line/2, cWidth-line, height-line), swatchRed);
			tempx -= cWidth;
		}
	}
	
	/// <summary>
	/// Slot strip for the top half of a power-up tab: owned slots are blue and unbought slots are
	/// red, again filled from the right.
	/// </summary>
	void DrawMainUpgradeStrip(float xPos, float yPos, int numSegments, int numUnlockedSegments){
		float width = 382f;
		float height = 42f;
		float line = 4f;
		
		float cWidth = width/numSegments;
		float tempx = xPos;
		
		GUI.DrawTexture(new Rect(xPos, yPos, width+line, height), swatchWhite);
		//Draw empty
		for(int i = 0; i < numSegments; i++){
			GUI.DrawTexture(new Rect(tempx+line, yPos+line/2, cWidth-line, height-line), swatchBlue);
			tempx += cWidth;
		}

		//Draw Unlocked in reverse order
		tempx = xPos+cWidth*(numSegments-1);
		for(int i = 0; i < numUnlockedSegments; i++){
			GUI.DrawTexture(new Rect(tempx+line, yPos+line/2, cWidth-line, height-line), swatchRed);
			tempx -= cWidth;
		}
	}
	
	/// <summary>
	/// Modal help dialog for currentHelpType. It closes on GOT IT! or on a fresh Return/Start
	/// press, and both ways turn the base buttons back on.
	/// </summary>
	void DrawHelp(){
		GUI.Box(new Rect(343f, 141f, 896, 672), string.Empty);
		
		// The editor text mentions buttons and clicking; the device text talks about touching HUD
		// icons.
		if(!IsEditor()){
			GUI.Label(new Rect(383f, 131f, 816f, 192f), GetHelpText()[0], helpMenuStyle);
			GUI.Label(new Rect(400f, 291+10f, 780f, 502), GetHelpText()[1], helpMenuBodyStyle);
		}else{
			GUI.Label(new Rect(383f, 131f, 816f, 192f), GetHelpTextEditor()[0], helpMenuStyle);
			GUI.Label(new Rect(400f, 291+10f, 780f, 502), GetHelpTextEditor()[1], helpMenuBodyStyle);
		}
		
		if(GUI.Button(new Rect(675f,676f,251f,96f), "GOT IT!", theSkin.GetStyle("ButtonHover"))){
			PlayButtonSound();
			drawHelp = false;
			disableButtons = false;
		}else{
			// The controller path also reactivates both maps, so the highlight is back in place
			// when the base window resumes.
			if(ControllerDown()){
				PlayButtonSound();
				drawHelp = false;
				disableButtons = false;
				
				guiMapOverView.Activate();
				guiMapUpgrade.Activate();
			}
		}
	}
	/// <summary>
	/// Not-enough-coins dialog opened by CheckPurchase after the first failed purchase.
	/// </summary>
	void DrawShopInfo(){
		// Where in-app purchase is used, the dialog offers YES, which goes straight to the
		// purchase window, or NO.
		if(UseInAppPurchase()){
			GUI.Box(new Rect(343,141,896,620), string.Empty);
			GUI.Label(new Rect(383,140,816,192), "NOT ENOUGH COINS!", helpMenuStyle);
			GUI.Label(new Rect(400,310,780,502), "You don't have enough coins to buy this item. Get more coins by collecting them in the maze or playing the bonus wheel.\n\n", helpMenuBodyStyle);
			
			GUI.Label(new Rect(400,501,780,502), "Or... you can purchase more coins!\n Do you want to go to the shop?", helpMenuBodyStyleCenter);
			
			if(GUI.Button(new Rect(560+265,610,250,96), "YES!")){
				PlayButtonSound();
				drawShopInfo = false;
				disableButtons = false;
				
				TurnOnIAP();
			}
			
			if(GUI.Button(new Rect(525,610,250,96), "NO!")){
				PlayButtonSound();
				drawShopInfo = false;
				disableButtons = false;
			}
		}else{
			GUI.Box(new Rect(343,141,896,520), string.Empty);
			GUI.Label(new Rect(383,140,816,192), "NOT ENOUGH COINS!", helpMenuStyle);
			GUI.Label(new Rect(400,310,780,502), "You don't have enough coins to buy this item. Get more coins by collecting them in the maze or playing the bonus wheel.\n\n", helpMenuBodyStyle);
			
			
			if(GUI.Button(new Rect(675,510,250,96), "GOT IT!", theSkin.GetStyle("ButtonHover"))){
				PlayButtonSound();
				drawShopInfo = false;
				disableButtons = false;
				
				guiMapOverView.Activate();
				guiMapUpgrade.Activate();
			}
			
			// A fresh Return/Start press closes the dialog, just as GOT IT! does.
			if(ControllerDown()){
				PlayButtonSound();
				drawShopInfo = false;
				disableButtons = false;
				
				guiMapOverView.Activate();
				guiMapUpgrade.Activate();
			}
			
		}
	}
	
	/// <summary>
	/// Returns a {title, body} pair for the device help text, chosen by currentHelpType. A new
	/// array is built on each call, and DrawHelp calls it twice per pass.
	/// </summary>
	string[] GetHelpText(){
		if(currentHelpType == HelpType.BallReturnSlots){
			string[] temp = new string[2];
			temp[0] = "BALL RETURN SLOTS";
			temp[1] = "Before you can buy Ball Returns, you need to buy slots. The more slots you have, the more Ball Returns you can carry.\n\nOnce you've purchased some slots, don't forget to fill up on Ball Returns before you enter the maze.";
			return temp;
		}else if(currentHelpType == HelpType.BallReturns){
			string[] temp = new string[2];
			temp[0] = "BALL RETURNS";
			temp[1] = "Ball Returns are a super handy tool that will return the ball to you instantly. Touch the Ball icon in the HUD to activate a Ball Return.\n\nBall Returns are one-use only, so don't forget to stock up before you enter the maze.";
			return temp;
		}else if(currentHelpType == HelpType.FreezesSlots){
			string[] temp = new string[2];
			temp[0] = "FREEZE-o-MATIC SLOTS";
			temp[1] = "Before you can buy Freeze-o-Matics, you need to buy slots. The more slots you have, the more Freeze-o-Matics you can carry.\n\nOnce you've purchased some slots, don't forget to fill up on Freeze-o-Matics before you enter the maze.";
			return temp;
		}else if(currentHelpType == HelpType.Freezes){
			string[] temp = new string[2];
			temp[0] = "FREEZE-o-MATICS";
			temp[1] = "Use Freeze-o-Matics to freeze robots in place for a limited time! Touch the Freeze-o-Matic icon in the HUD to toggle it on (or off), then throw the ball at a robot to freeze him! \n\nFreeze-o-Matics are one-use only, so stock up before you enter the maze.";
			return temp;
		}else if(currentHelpType == HelpType.CloaksSlots){
			string[] temp = new string[2];
			temp[0] = "CLOAK SLOTS";
			temp[1] = "Before you can buy Cloaks, you need to buy slots. The more slots you have, the more Cloaks you can carry.\n\nOnce you've purchased some slots, don't forget to fill up on Cloaks before you enter the maze.";
			return temp;
		}else if(currentHelpType == HelpType.Cloaks){
			string[] temp = new string[2];
			temp[0] = "CLOAKS";
			temp[1] = "Walk through the maze without being seen! Touch the Cloak icon in the HUD and for a limited time you'll be completely invisible! \n\nCloaks are one-use only, so stock up before you enter the maze.";
			return temp;
		}else if(currentHelpType == HelpType.MinesSlots){
			string[] temp = new string[2];
			temp[0] = "MINES SLOTS";
			temp[1] = "Before you can buy Mines, you need to buy slots. The more slots you have, the more Mines you can carry.\n\nOnce you've purchased some slots, don't forget to fill up on Mines before you enter the maze.";
			return temp;
		}else if(currentHelpType == HelpType.Mines){
			string[] temp = new string[2];
			temp[0] = "MINES";
			temp[1] = "A deadly explosive surprise! Touch the Mine icon in the HUD to drop a powerful mine that will destroy robots on contact! \n\nMines are one-use only, so stock up before you enter the maze.";
			return temp;
		}else if(currentHelpType == HelpType.Overview){
			string[] temp = new string[2];
			temp[0] = "POWERUPS!";
			temp[1] = "Welcome to the powerups shop! Spend the coins you've collected on powerups and gadgets to help your fight through the maze. \n\nWe've given you a Ball Return to get you started! When you use a Ball Return a handy helper automatically returns the ball to you!";
			return temp;
		}else if(currentHelpType == HelpType.BuySlots){
			string[] temp = new string[2];
			temp[0] = "PURCHASE SLOTS!";
			temp[1] = "You're maxed out! \n\nPurchase more slots so you can carry more of this powerup into the maze. Slots are expensive, but you only have to buy them once.";
			return temp;
		}
		// Any unmatched help type gives an empty title and body, so the dialog shows blank labels.
		string[] newTemp = new string[2];
		newTemp[0] = string.Empty;
		newTemp[1] = string.Empty;
		
		return newTemp;
	}
	
	/// <summary>
	/// Same topics and titles as GetHelpText; only some bodies differ, with editor wording about
	/// buttons and clicks.
	/// </summary>
	string[] GetHelpTextEditor(){
		if(currentHelpType == HelpType.BallReturnSlots){
			string[] temp = new string[2];
			temp[0] = "BALL RETURN SLOTS";
			temp[1] = "Before you can buy Ball Returns, you need to buy slots. The more slots you have, the more Ball Returns you can carry.\n\nOnce you've purchased some slots, don't forget to fill up on Ball Returns before you enter the maze.";
			return temp;
		}else if(currentHelpType == HelpType.BallReturns){
			string[] temp = new string[2];
			temp[0] = "BALL RETURNS";
			temp[1] = "Ball Returns are a super handy tool that will return the ball to you instantly. Hit the Return button or click the Ball icon in the HUD to activate a Ball Return.\n\nBall Returns are one-use only, so don't forget to stock up before you enter the maze.";
			return temp;
		}else if(currentHelpType == HelpType.FreezesSlots){
			string[] temp = new string[2];
			temp[0] = "FREEZE-o-MATIC SLOTS";
			temp[1] = "Before you can buy Freeze-o-Matics, you need to buy slots. The more slots you have, the more Freeze-o-Matics you can carry.\n\nOnce you've purchased some slots, don't forget to fill up on Freeze-o-Matics before you enter the maze.";
			return temp;
		}else if(currentHelpType == HelpType.Freezes){
			string[] temp = new string[2];
			temp[0] = "FREEZE-o-MATICS";
			temp[1] = "Use Freeze-o-Matics to freeze robots in place for a limited time! Hit the Freeze button or click the Freeze-o-Matic icon in the HUD to toggle it on (or off), then throw the ball at a robot to freeze him! \n\nFreeze-o-Matics are one-use only, so stock up before you enter the maze.";
			return temp;
		}else if(currentHelpType == HelpType.CloaksSlots){
			string[] temp = new string[2];
			temp[0] = "CLOAK SLOTS";
			temp[1] = "Before you can buy Cloaks, you need to buy slots. The more slots you have, the more Cloaks you can carry.\n\nOnce you've purchased some slots, don't forget to fill up on Cloaks before you enter the maze.";
			return temp;
		}else if(currentHelpType == HelpType.Cloaks){
			string[] temp = new string[2];
			temp[0] = "CLOAKS";
			temp[1] = "Walk through the maze without being seen! Hit the Cloak button or click the Cloak icon in the HUD and for a limited time you'll be completely invisible! \n\nCloaks are one-use only, so stock up before you enter the maze.";
			return temp;
		}else if(currentHelpType == HelpType.MinesSlots){
			string[] temp = new string[2];
			temp[0] = "MINES SLOTS";
			temp[1] = "Before you can buy Mines, you need to buy slots. The more slots you have, the more Mines you can carry.\n\nOnce you've purchased some slots, don't forget to fill up on Mines before you enter the maze.";
			return temp;
		}else if(currentHelpType == HelpType.Mines){
			string[] temp = new string[2];
			temp[0] = "MINES";
			temp[1] = "A deadly explosive surprise! Hit the Mine button or click the Mine icon in the HUD to drop a powerful mine that will destroy robots on contact! \n\nMines are one-use only, so stock up before you enter the maze.";
			return temp;
		}else if(currentHelpType == HelpType.Overview){
			string[] temp = new string[2];
			temp[0] = "POWERUPS!";
			temp[1] = "Welcome to the powerups shop! Spend the coins you've collected on powerups and gadgets to help your fight through the maze. \n\nWe've given you a Ball Return to get you started! When you use a Ball Return a handy helper automatically returns the ball to you!";
			return temp;
		}else if(currentHelpType == HelpType.BuySlots){
			string[] temp = new string[2];
			temp[0] = "PURCHASE SLOTS!";
			temp[1] = "You're maxed out! \n\nPurchase more slots so you can carry more of this powerup into the maze. Slots are expensive, but you only have to buy them once.";
			return temp;
		}
		string[] newTemp = new string[2];
		newTemp[0] = string.Empty;
		newTemp[1] = string.Empty;
		
		return newTemp;
	}
	
	/// <summary>
	/// Sends one analytics event for this visit's purchases, then loads the current level through
	/// the wipe, or a one-time scene first for certain levels.
	/// </summary>
	void LoadNextLevel(){
		if(purchasedItem){
			Dictionary <string, string> prefs = new Dictionary<string, string>();
			
			// Only counters above zero are added, so the event lists just the items bought.
			prefs.Add("Num Prizes", levelList.numPrizesUnlocked.ToString());
			if(sessionReturns > 0) prefs.Add("Ball Returns", sessionReturns.ToString());
			if(sessionReturnSlots > 0) prefs.Add("Ball Return Slots", sessionReturnSlots.ToString());
			if(sessionReturnUpgrade > 0) prefs.Add("Ball Return Upgrades", sessionReturnUpgrade.ToString());
			if(sessionFreezes > 0) prefs.Add("Freezes", sessionFreezes.ToString());
			if(sessionFreezeSlots > 0) prefs.Add("Freeze Slots", sessionFreezeSlots.ToString());
			if(sessionFreezeUpgrade > 0) prefs.Add("Freeze Upgrades", sessionFreezeUpgrade.ToString());
			if(sessionCloaks > 0) prefs.Add("Cloaks", sessionCloaks.ToString());
			if(sessionCloakSlots > 0) prefs.Add("Cloak Slots", sessionCloakSlots.ToString());
			if(sessionCloakUpgrade > 0) prefs.Add("Cloak Upgrades", sessionCloakUpgrade.ToString());
			if(sessionMines > 0) prefs.Add("Mines", sessionMines.ToString());
			if(sessionMineSlots > 0) prefs.Add("Mine Slots", sessionMineSlots.ToString());
			if(sessionMineUpgrade > 0) prefs.Add("Mine Upgrades", sessionMineUpgrade.ToString());
			
			//Log in flurry
			FlurryBinding.logEventWithParameters("Purchased Items", prefs, false);
		}
		
		// The level to play comes from the saved CurrentLevel index, looked up in levelList.
		LevelObject levelObject = levelList.GetLevel(PlayerPrefs.GetInt("CurrentLevel"));
		
		// Before Level4, Level10, Level21 and Level31 a matching scene is loaded the first time
		// only. Its ShownSS flag is set to 1 so that later visits go straight to the level.
		if(levelObject.levelname == "Level4" && PlayerPrefs.GetInt("ShownSS_1") == 0){
			PlayerPrefs.SetInt("ShownSS_1", 1);
			fadePlane.LoadLevel("SS1");
		}else if(levelObject.levelname == "Level10" && PlayerPrefs.GetInt("ShownSS_2") == 0){
			PlayerPrefs.SetInt("ShownSS_2", 1);
			fadePlane.LoadLevel("SS2");
		}else if(levelObject.levelname == "Level21" && PlayerPrefs.GetInt("ShownSS_3") == 0){
			PlayerPrefs.SetInt("ShownSS_3", 1);
			fadePlane.LoadLevel("SS3");
		}else if(levelObject.levelname == "Level31" && PlayerPrefs.GetInt("ShownSS_4") == 0){
			PlayerPrefs.SetInt("ShownSS_4", 1);
			fadePlane.LoadLevel("SS4");
		}else{
			//show next level
			fadePlane.LoadLevel(levelObject.levelname);
		}
	}
	
	/// <summary>
	/// Reset flags for edge detection: requireButtonReset for ControllerDown,
	/// requireTabsButtonReset for tab stepping in OnGUI.
	/// </summary>
	bool requireButtonReset = false;
	bool requireTabsButtonReset = false;
	/// <summary>
	/// Returns true once per press of Return or Start: only on the first call where one is held
	/// after both have been released.
	/// </summary>
	bool ControllerDown(){
		bool buttonPressed = false;
		
		if(Input.GetButton("Return")||Input.GetButton("Start")){
			buttonPressed = true;
		}
		
		// Releasing both buttons re-arms the detector for the next press.
		if(!buttonPressed){
			requireButtonReset = false;
		}
		if(!requireButtonReset && buttonPressed){
			requireButtonReset = true;
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Controller maps built in CreateMaps: one for the overview buttons and one shared by the four
	/// power-up tabs.
	/// </summary>
	GUIMap guiMapOverView;
	GUIMap guiMapUpgrade;
	
	/// <summary>
	/// The tab seen by DrawBaseWindows on its previous call; a difference triggers Activate on the
	/// map.
	/// </summary>
	PowerupTab currentTab0;
	PowerupTab[] tabList;
	int tabListPosition;
	
	/// <summary>
	/// Builds both GUIMaps from named GUIControllerMapping entries. Each entry gives a button name
	/// followed by four other button names from the same map, with an empty string where there is
	/// none. The names must match the strings passed to GUIhelpers.Button in the Draw methods.
	/// </summary>
	void CreateMaps(){
		/////////////// GUIMap OVER /////////////////
		
		guiMapOverView = new GUIMap();
		List<GUIControllerMapping> listOver = new List<GUIControllerMapping>();
		
		// Overview map entries: Continue, the four Upgrade buttons and Back.
		GUIControllerMapping controllerContinue = new GUIControllerMapping("Continue", "UpgradeMine", string.Empty, "Back", string.Empty);
		listOver.Add(controllerContinue);
		
		GUIControllerMapping controllerUpgradeMine = new GUIControllerMapping("UpgradeMine", "UpgradeFreeze", "Continue", "UpgradeCloak", string.Empty);
		listOver.Add(controllerUpgradeMine);
		
		GUIControllerMapping controllerUpgradeFreeze = new GUIControllerMapping("UpgradeFreeze", string.Empty, "UpgradeMine", "UpgradeReturn", string.Empty);
		listOver.Add(controllerUpgradeFreeze);
		
		GUIControllerMapping controllerUpgradeReturn = new GUIControllerMapping("UpgradeReturn", string.Empty, "UpgradeCloak", string.Empty, "UpgradeFreeze");
		listOver.Add(controllerUpgradeReturn);
		
		GUIControllerMapping controllerUpgradeCloak = new GUIControllerMapping("UpgradeCloak", "UpgradeReturn", "Back", string.Empty, "UpgradeMine");
		listOver.Add(controllerUpgradeCloak);
		
		GUIControllerMapping controllerBack = new GUIControllerMapping("Back", "UpgradeCloak", string.Empty, string.Empty, "Continue");
		listOver.Add(controllerBack);
		
		// The overview map starts with Continue active.
		guiMapOverView.allButtons = listOver.ToArray();
		guiMapOverView.activeButton = controllerContinue;
		
		
		/////////////// GUIMap UPGRADE /////////////////
		
		guiMapUpgrade = new GUIMap();
		listOver = new List<GUIControllerMapping>();
		
		// The upgrade map has five named entries: Continue, Upgrade, Item, Slot and Back.
		controllerContinue = new GUIControllerMapping("Continue", "Upgrade", string.Empty, "Back", string.Empty);
		listOver.Add(controllerContinue);
		
		GUIControllerMapping controllerUpgrade = new GUIControllerMapping("Upgrade", string.Empty, "Continue", "Item", string.Empty);
		listOver.Add(controllerUpgrade);
		
		GUIControllerMapping controllerItem = new GUIControllerMapping("Item", "Slot", "Back", string.Empty, "Upgrade");
		listOver.Add(controllerItem);
		
		GUIControllerMapping controllerSlot = new GUIControllerMapping("Slot", string.Empty, "Item", string.Empty, string.Empty);
		listOver.Add(controllerSlot);
		
		controllerBack = new GUIControllerMapping("Back", "Item", string.Empty, string.Empty, "Continue");
		listOver.Add(controllerBack);
		
		// The upgrade map also starts on Continue; the Draw methods read activeButton.buttonName
		// from it to choose the help topic.
		guiMapUpgrade.allButtons = listOver.ToArray();
		guiMapUpgrade.activeButton = controllerContinue;
	}
}
