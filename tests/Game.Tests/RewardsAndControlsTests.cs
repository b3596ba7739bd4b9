/*
 * Builds front-end scenes from text descriptions (Build, with Bubble and PrizesScene adding
 * lines), under a main camera kept inactive until its components are in place. The tests then
 * drive these scenes with frames, touches, keys and the wipe's FinishedWipeOff message. Next plays
 * out the end of a Level2 run and returns the name of the scene that loads. The bonus and prize
 * tests check PlayerPrefs after simulated time. The last test rebinds one key in the saved key
 * strings and checks menu navigation.
 */
using UnityEngine;
using Xunit;

// Routing after a level, a new prize, the bonus wheel, key bindings.
public class RewardsAndControlsTests : EngineTest
{
	// A speech bubble and the parts SpeechBubbleFrontEnd.Init finds.
	static string Bubble(string name)
	{
		// Each line is a path and, after a colon, the components to add; the frame parts sit under
		// the SpeechBubble child.
		string s = name + ": Animation SpeechBubbleFrontEnd\n" + name + "/SpeechBubble\n";
		// Nine frame parts: the body, four borders and four corners.
		foreach (string part in new[] { "Body", "BorderB", "BorderT", "BorderL", "BorderR", "CornerBL", "CornerBR", "CornerTR", "CornerTL" })
			s += name + "/SpeechBubble/SpeechBubble" + part + ": MeshRenderer\n";
		return s + name + "/SpeechBubblePointer: MeshRenderer\n" + name + "/SpeechBubbleText: TextMesh\n";
	}

	// The main camera, inactive until the scene is built, with the wipe under it.
	static GameObject Camera(out GameObject wipe)
	{
		GameObject cam = MainCamera();
		// Components added while the camera is inactive don't wake until SetActive(true), so the
		// whole scene is built before any of them run.
		cam.SetActive(false);
		wipe = Wipe(cam);
		return cam;
	}

	static void Touch(float x, float y)
	{
		// A single Began frame at a screen point; the caller clears the touches when the press
		// should end.
		Input.SetTouches(new Touch(0, new Vector2(x, y), TouchPhase.Began, 1));
		Engine.Frame();
	}

	// Level 2 just finished, as ButtonNext finds it: the result, the saved tokens, NEXT tapped.
	static string Next(int tokens, int savedTokens, int time)
	{
		GameControl game = Level();
		// The saved token count is written after Level builds the scene and before NEXT reads it.
		PlayerPrefs.SetInt("Level2_tokensCollected", savedTokens);
		game.missionManager.numTokensCollected = tokens;
		game.missionManager.timeTaken = time;
		// With a par of 60, a time of 90 is over par and 50 is under.
		game.missionManager.timePar = 60;
		GameObject next = new GameObject("ButtonNext");
		next.AddComponent<MeshRenderer>();
		next.AddComponent<BoxCollider>();
		next.AddComponent<ButtonNext>();
		next.transform.position = new Vector3(0, 0, 5);
		Tap(next.transform.position);
		// The name of the scene that NEXT caused to load.
		return Loaded();
	}

	// The bonus wheel's set as BonusControl finds it, without the bubbles.
	const string BonusScene = @"BonusCoins: TextMesh
PrizesCoinsAnim: PrizesCoinsAnim
PrizesCoinsAnim/StartPos
PrizesCoinsAnim/Coin1: MeshRenderer
PrizesCoinsAnim/Shockwave: FXFade
BonusTokens: TextMesh
TokenShockwave: FXFade
BonusWheel: MeshRenderer BonusWheel
PlayerStart: Animation
PlayerStart/Face: MeshRenderer PlayerFaceControl
HostLookAudience
HostLookWheel
HostStart: Animation HeadLookController
HostStart/Face: MeshRenderer PlayerFaceControl
HostessStart: Animation
BonusPrizes: Animation
ButtonBonusDone: MeshRenderer BoxCollider ButtonBonusDone
BorderPositionCentre
BorderPositionRight
BonusWheelPowerup: MeshRenderer Animation BonusWheelPowerup
BonusWheelPowerupShockwave: FXFade
";

	// The prize room as PrizesControl finds it, without the borders and the player's bubble.
	static string PrizesScene()
	{
		string scene = @"ViewPrizes
ViewPrizes/Text: MeshRenderer
Main Camera/PrizeCubeMain: MeshRenderer AudioSource PrizeCubeMain
Main Camera/SequenceNewPrize: SequenceNewPrize
PrizeGlow: MeshRenderer
HostLookAudiencePrizes
HostLookPrizes
HostPrizes: Animation HeadLookController
HostPrizes/Face: MeshRenderer PlayerFaceControl
PlayerPrizes: Animation
PlayerPrizes/Face: MeshRenderer PlayerFaceControl
ButtonPrizesDone: MeshRenderer BoxCollider ButtonPrizesDone
ButtonFaceBook: MeshRenderer BoxCollider ButtonFaceBookPrizes
" + Bubble("SpeechBubbleHostPrizes");
		// Sixty preview blocks, named PrizeBlock_00 to PrizeBlock_59.
		for (int i = 0; i < 60; i++)
			scene += "PrizeBlock_" + i.ToString("00") + ": PrizesPreview\nPrizeBlock_" + i.ToString("00") + "/Cube: MeshRenderer\n";
		return scene;
	}

	[Fact]
	public void NextRoutesByTheSaveData()
	{
		// Collecting a token goes to Bonus, and saved tokens alone go to Prizes.
		Assert.Equal("Bonus", Next(1, 1, 90));
		Assert.Equal("Prizes", Next(0, 4, 90));
		// Identical calls route first to SSTime and then to LevelSelect, so the route also depends
		// on what the earlier calls left behind.
		Assert.Equal("SSTime", Next(0, 0, 50));
		Assert.Equal("LevelSelect", Next(0, 0, 50));
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void WheelSpinSpendsATokenAndPaysCoins()
	{
		SetDefaultPrefs.CreatePrefs(InitialLevelList.CreateLevelList());
		// One token saved in Level3 is available to spend.
		PlayerPrefs.SetInt("Level3_tokensCollected", 1);
		PlayerPrefs.SetInt("BonusTutorial", 1);
		GameObject wipe;
		GameObject cam = Camera(out wipe);
		Build(BonusScene + Bubble("SpeechBubblePlayer") + Bubble("SpeechBubbleHost"), cam);
		GameObject.Find("ButtonBonusDone").transform.position = new Vector3(3, 3, 5);
		cam.AddComponent<AudioSource>();
		cam.AddComponent<LevelList>();
		BonusPrizesCamera moves = cam.AddComponent<BonusPrizesCamera>();
		moves.bonusPosition = moves.bonusStartPosition = cam.transform;
		cam.AddComponent<BonusControl>();
		cam.SetActive(true);
		Engine.Frame();
		// Ends the wipe so the bonus scene starts.
		Engine.SendMessage(wipe, "FinishedWipeOff", null);
		Engine.Run(5f);
		// Swipe down on the wheel.
		Touch(100, 300);
		Touch(100, 150);
		Input.SetTouches();
		Engine.Run(10f);
		Assert.Equal("LevelSelect", Loaded());
		// The spin spends exactly one token and pays 10 coins, and the scene then returns to the
		// map.
		Assert.Equal(1, PlayerPrefs.GetInt("TokensSpent"));
		Assert.Equal(10, PlayerPrefs.GetInt("NumCoins"));
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void BonusAndPrizesSceneLeavesLevelProgressAlone()
	{
		SetDefaultPrefs.CreatePrefs(InitialLevelList.CreateLevelList());
		// A token is saved in Level0; with the bonus and prize controls both running, Level1 must
		// still be incomplete afterwards.
		PlayerPrefs.SetInt("Level0_tokensCollected", 1);
		PlayerPrefs.SetInt("BonusTutorial", 1);
		GameObject wipe;
		GameObject cam = Camera(out wipe);
		Build(BonusScene + PrizesScene() + "Main Camera/FadePlane: MeshRenderer FadePlane\n" + Bubble("SpeechBubblePlayer") + Bubble("SpeechBubbleHost"), cam);
		cam.AddComponent<AudioSource>();
		cam.AddComponent<LevelList>();
		BonusPrizesCamera moves = cam.AddComponent<BonusPrizesCamera>();
		moves.bonusPosition = moves.bonusStartPosition = moves.prizesPosition = moves.prizesStartPosition = cam.transform;
		cam.AddComponent<PrizesControl>();
		cam.AddComponent<BonusControl>();
		cam.AddComponent<BonusPrizesMaster>();
		cam.SetActive(true);
		Engine.Frame();
		Assert.Empty(Engine.errors);
		Assert.Equal(0, PlayerPrefs.GetInt("Level1_complete"));
	}

	// The prize room opened on a save with tokens for two prizes, the first prizesWon of them awarded already.
	static void OpenPrizes(int prizesWon)
	{
		SetDefaultPrefs.CreatePrefs(InitialLevelList.CreateLevelList());
		PlayerPrefs.SetInt("Level1_tokensCollected", 8);
		for (int i = 0; i < prizesWon; i++)
			PlayerPrefs.SetInt("Prize" + i, 1);
		GameObject wipe;
		GameObject cam = Camera(out wipe);
		Build(PrizesScene() + "BorderPositionCentre\nBorderPositionRight\n" + Bubble("SpeechBubblePlayer"), cam);
		cam.AddComponent<LevelList>();
		BonusPrizesCamera moves = cam.AddComponent<BonusPrizesCamera>();
		moves.prizesPosition = moves.prizesStartPosition = cam.transform;
		cam.AddComponent<PrizesControl>();
		cam.SetActive(true);
		Engine.Frame();
		Engine.SendMessage(wipe, "FinishedWipeOff", null);
	}

	[Fact]
	public void NewPrizeIsRevealedAndSaved()
	{
		// Tokens for two prizes: the first is awarded at once, the last is the show.
		OpenPrizes(0);
		// After 45 seconds both prizes are saved, Prize2 is not, and the done button is active.
		Engine.Run(45f);
		Assert.Equal(1, PlayerPrefs.GetInt("Prize0"));
		Assert.Equal(1, PlayerPrefs.GetInt("Prize1"));
		Assert.Equal(0, PlayerPrefs.GetInt("Prize2"));
		Assert.True(GameObject.Find("ButtonPrizesDone").GetComponent<ButtonPrizesDone>().isActive);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void PrizeRoomWithNoNewPrizeShowsTheViewPrizesHint()
	{
		// Both prizes are already won, so nothing new is shown and the hint text is visible.
		OpenPrizes(2);
		Assert.Empty(Engine.errors);
		Assert.True(GameObject.Find("ViewPrizes").transform.FindChild("Text").renderer.enabled);
	}

	static ButtonNavObject NavButton(string name)
	{
		GameObject go = new GameObject(name);
		go.AddComponent<MeshRenderer>();
		go.AddComponent<BoxCollider>();
		ButtonNavObject nav = go.AddComponent<ButtonNavObject>();
		// Each nav button also carries a ButtonQuit.
		go.AddComponent<ButtonQuit>();
		return nav;
	}

	[Fact]
	public void ReboundKeyMovesTheMenuHighlight()
	{
		// The controls menu saves each action's key as its KeyCode number: "Move Down" is now K.
		string keys = "";
		// Each default key is stored as its KeyCode number followed by "*", with S replaced by K.
		foreach (KeyCode k in InputManager.GetDefaultKeys()) keys += (int)(k == KeyCode.S ? KeyCode.K : k) + "*";
		PlayerPrefs.SetString("KeyCodes", keys);
		// Both saved key strings get the same bindings.
		PlayerPrefs.SetString("KeyCodes2", keys);
		MainCamera();
		ButtonNavObject top = NavButton("ButtonTop"), bottom = NavButton("ButtonBottom");
		top.highlighted = true;
		top.nextButtonDown = bottom;
		Engine.Frame();
		// S no longer moves the highlight; K, now bound to "Move Down", moves it to the bottom
		// button.
		Input.SetKey(KeyCode.S, true);
		Engine.Frame();
		Assert.True(top.highlighted);
		Input.SetKey(KeyCode.S, false);
		Input.SetKey(KeyCode.K, true);
		Engine.Frame();
		Assert.True(bottom.highlighted);
		Assert.False(top.highlighted);
		Assert.Empty(Engine.errors);
	}
}
