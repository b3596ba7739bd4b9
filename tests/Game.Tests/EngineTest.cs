using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The stand-in engine is static state: tests run one at a time, each on a fresh engine.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class EngineTest
{
	protected EngineTest()
	{
		Engine.Reset();
	}

	// The main camera that each scene's controllers hang on.
	protected static GameObject MainCamera()
	{
		GameObject go = new GameObject("Main Camera");
		go.tag = "MainCamera";
		go.AddComponent<Camera>();
		return go;
	}

	// The splash scene, run until it loads the title level; the shared objects that the game keeps live on.
	protected static void Splash()
	{
		StingerControl stinger = MainCamera().AddComponent<StingerControl>();
		stinger.splashScreen = new Texture2D(1024, 512, TextureFormat.RGB24, false);
		stinger.splashBack = new Texture2D(1600, 900, TextureFormat.RGB24, false);
		Engine.Run(1f);
	}

	// A scene object with its components, in order (each wakes as it is added); a text gets its mesh renderer.
	protected static GameObject Obj(string name, GameObject parent, params Type[] types)
	{
		GameObject go = new GameObject(name);
		if (parent) go.transform.parent = parent.transform;
		foreach (Type t in types)
		{
			go.AddComponent(t);
			if (t == typeof(TextMesh)) go.AddComponent<MeshRenderer>();
		}
		return go;
	}

	protected static GameObject At(GameObject go, float x, float y, float z)
	{
		go.transform.position = new Vector3(x, y, z);
		return go;
	}

	// The map as LevelSelectControl.Awake finds it: the camera looks down on 40 level markers in a row
	// (level n at x = -1.5n) and 5 bonus markers, the menus and buttons out of the way above it.
	protected static void LevelSelectScene()
	{
		GameObject cam = MainCamera();
		cam.SetActive(false);
		cam.transform.position = new Vector3(0, 5, 0);
		cam.transform.rotation = Quaternion.Euler(90, 0, 0);
		Wipe(cam);
		cam.AddComponent<LevelList>();
		FrontEndAnimationControl anim = cam.AddComponent<FrontEndAnimationControl>();
		anim.group1 = anim.group2 = anim.group3 = anim.group4 = new FrontEndAnimatedObject[0];
		cam.AddComponent<LevelSelectPurchaseControl>().titleTexture = new Texture2D(512, 128, TextureFormat.RGB24, false);
		cam.AddComponent<LevelSelectControl>();
		GameObject menu = Obj("MenuBackdrop", cam, typeof(MeshRenderer), typeof(LevelSelectMenu));
		foreach (string text in new[] { "FrenzyText1", "FrenzyText2", "FrenzyModeTitle", "TextLevelBestTime", "TextLevelParTime", "TextLevelTokens", "TextBonusInfo" })
			Obj(text, menu, typeof(TextMesh));
		foreach (string star in new[] { "StarFrenzy", "StarFrenzyBackdrop", "StarTime", "StarToken", "StarBonus", "StarBonusBackdrop" })
			Obj(star, menu, typeof(MeshRenderer));
		foreach (string name in new[] { "TextLevelTitle", "TextLevelSection", "TextPrizesTotal" })
			Obj(name, null, typeof(TextMesh));
		GameObject paths = Obj("LevelSelectEnvironment", null);
		for (int i = 0; i < 40; i++)
			Obj("LevelPath" + i.ToString("00"), paths, typeof(MeshRenderer), typeof(LevelSelectPath));
		// Made in level order: LevelSelectControl reads FindObjectsOfType's newest-first list backwards.
		for (int i = 0; i < 45; i++)
		{
			GameObject marker = At(Obj(i < 40 ? "LevelSelectObject" + i : "LevelSelectBonus" + (i - 39), null, typeof(BoxCollider), typeof(LevelSelectObject)), -1.5f * i, 0, 0);
			marker.tag = "LevelSelectObject";
			marker.GetComponent<LevelSelectObject>().levelName = i < 40 ? "Level" + i : "Bonus" + (i - 39);
			Obj("PlayerPosition", marker);
			Obj("star1", Obj("LevelStars", marker), typeof(MeshRenderer));
			Obj("LevelSelectClickFX", marker, typeof(FXFade));
		}
		GameObject player = Obj("LevelSelectPlayer", null, typeof(LevelSelectPlayer));
		Obj("Jones", player, typeof(MeshRenderer));
		Obj("JonesShadow", player, typeof(MeshRenderer));
		GameObject menuBonus = At(Obj("MenuBonus", null), 0, 20, 0);
		At(Obj("ButtonBonus", menuBonus, typeof(MeshRenderer), typeof(BoxCollider), typeof(ButtonLoadLevel)), 0, 20, 0);
		foreach (string name in new[] { "ButtonLevelSelectContinue", "ButtonLevelSelectFrenzy" })
			Obj("Text", At(Obj(name, null, typeof(MeshRenderer), typeof(BoxCollider), typeof(ButtonLevelSelectContinue)), 2, 20, 0), typeof(TextMesh));
		At(Obj("ButtonDone", null, typeof(MeshRenderer), typeof(BoxCollider), typeof(ButtonOptionsDone)), 4, 20, 0);
		At(Obj("ButtonViewPrizes", null, typeof(MeshRenderer), typeof(BoxCollider), typeof(ButtonViewPrizes)), 6, 20, 0);
		foreach (string name in new[] { "BorderPositionCentre", "BorderPositionRight", "ControllerInfoSheet", "ControllerSelectFinish" })
			Obj(name, null);
		Obj("MenuPrizes", null, typeof(MeshRenderer));
		for (int i = 1; i <= 5; i++)
			Obj("BonusToken" + i, null, typeof(LevelSelectPath));
		Obj("LevelUnlockBannerBonus", null, typeof(LevelUnlockBanner));
		Obj("LevelUnlockBannerFrenzy", null, typeof(LevelUnlockBanner));
		Obj("ConfettiBase", null, typeof(FXEmitTrigger));
		Obj("LevelSelectFinger", null, typeof(MeshRenderer), typeof(LevelSelectFinger));
		cam.SetActive(true);
	}

	// The wipe under the scene camera, on a camera of its own; its clip's events cover and uncover the screen.
	protected static GameObject Wipe(GameObject cam)
	{
		GameObject wipeCam = new GameObject("WipeCamera");
		wipeCam.transform.parent = cam.transform;
		wipeCam.AddComponent<Camera>();
		GameObject wipe = new GameObject("TransitionWipe");
		wipe.transform.parent = wipeCam.transform;
		wipe.AddComponent<Animation>();
		wipe.AddComponent<TransitionWipe>();
		return wipe;
	}

	// The wipe-on clip's event: the level asked for loads.
	protected static string Loaded()
	{
		Engine.SendMessage(Camera.main.GetComponentInChildren<TransitionWipe>().gameObject, "FinishedWipeOn", null);
		Engine.Frame();
		return Application.loadedLevelName;
	}

	// A finger down on a world point, then lifted.
	protected static void Tap(Vector3 world)
	{
		Input.SetTouches(new Touch(0, Camera.main.WorldToScreenPoint(world), TouchPhase.Began, 1));
		Engine.Frame();
		Input.SetTouches();
		Engine.Frame();
	}

	// A click on an IMGUI rect, mapped through the GUI.matrix that the last OnGUI set.
	protected static void Click(float x, float y)
	{
		Vector3 p = GUI.matrix.MultiplyPoint3x4(new Vector3(x, y, 0));
		Input.SetMousePosition(new Vector3(p.x, Screen.height - p.y, 0));
		Input.PressMouse(0);
		Engine.Frame();
		Input.ReleaseMouse(0);
		Engine.Frame();
	}

	// The physics engine's trigger message (OnTriggerEnter, OnTriggerStay) between two enabled colliders that
	// touch. As in Unity, one of them must be a trigger and one must have a rigidbody; each side hears of the
	// other: a trigger on its own object and its rigidbody's, a solid collider on its rigidbody's object.
	protected static void Trigger(string message, Collider a, Collider b)
	{
		Assert.True(a.isTrigger || b.isTrigger, a.name + " and " + b.name + ": neither is a trigger");
		Assert.True(Body(a) || Body(b), a.name + " and " + b.name + ": neither has a rigidbody");
		Assert.True(a.enabled && b.enabled && a.gameObject.activeInHierarchy && b.gameObject.activeInHierarchy);
		foreach (Collider[] pair in new[] { new[] { a, b }, new[] { b, a } })
		{
			GameObject body = Body(pair[0]);
			if (pair[0].isTrigger || !body || body == pair[0].gameObject) Engine.SendMessage(pair[0].gameObject, message, pair[1]);
			if (body && body != pair[0].gameObject) Engine.SendMessage(body, message, pair[1]);
		}
	}

	static GameObject Body(Collider c)
	{
		Transform t = c.transform;
		while (t && !t.GetComponent<Rigidbody>()) t = t.parent;
		return t ? t.gameObject : null;
	}

	// A hunter robot at (x, z) on the enemy layer, with its kill shape; made in Level's more, before GameControl,
	// so that MissionManager.Init finds, inits and activates it.
	protected static EnemyHunter Hunter(float x, float z)
	{
		GameObject hunter = Obj("EnemyHunter", null);
		hunter.SetActive(false);
		hunter.layer = 15;
		GameObject model = Obj("EnemyHunter", Obj("EnemyHunter", hunter, typeof(Animation)), typeof(MeshRenderer));
		Obj("EnemySeekerElectric", Obj("EnemyHunterHead", model, typeof(MeshRenderer)), typeof(MeshRenderer));
		Obj("EnemyHunterShockwave", hunter, typeof(ParticleEmitter));
		GameObject kill = Obj("KillShape", hunter, typeof(BoxCollider), typeof(EnemySeekerKillShape));
		kill.GetComponent<Collider>().isTrigger = true;
		kill.GetComponent<EnemySeekerKillShape>().enemyType = EnemyType.Hunter;
		hunter.AddComponent<BoxCollider>();
		hunter.AddComponent<Rigidbody>();
		EnemyHunter enemy = hunter.AddComponent<EnemyHunter>();
		enemy.publicfilterFlags = new int[0];
		// Placed once its parts stand, so that they go with it.
		At(hunter, x, 0, z).SetActive(true);
		return enemy;
	}

	// Makes a scene text, "path: components" a line; cam, if given, is "Main Camera". Components come once
	// every object stands, deeper objects' first, as a loaded scene wakes them. A text gets its renderer,
	// a renderer eight blank materials (faces, prize cubes and the bonus wheel use more than one).
	protected static Dictionary<string, GameObject> Build(string scene, GameObject cam = null)
	{
		Dictionary<string, GameObject> made = new Dictionary<string, GameObject>();
		if (cam) made["Main Camera"] = cam;
		List<string[]> lines = new List<string[]>();
		foreach (string line in scene.Trim().Split('\n'))
		{
			string[] p = line.Trim().Split(':');
			int s = p[0].LastIndexOf('/');
			GameObject go = new GameObject(p[0].Substring(s + 1));
			if (s > 0) go.transform.parent = made[p[0].Substring(0, s)].transform;
			made[p[0]] = go;
			lines.Add(p);
		}
		foreach (string[] p in lines.OrderByDescending(p => p[0].Split('/').Length).Where(p => p.Length > 1))
			foreach (string c in p[1].Split(' ', StringSplitOptions.RemoveEmptyEntries))
			{
				GameObject go = made[p[0]];
				go.AddComponent(Type.GetType(c + ", Game") ?? Type.GetType("UnityEngine." + c + ", UnityEngine"));
				if (c == "TextMesh") go.AddComponent<MeshRenderer>();
				if (c == "MeshRenderer") go.renderer.sharedMaterials = Array.ConvertAll(new int[8], i => new Material());
			}
		return made;
	}

	// The objects that GameControl, GuiControl and MissionManager look up in a level.
	const string LevelScene = @"HudGroup
HudGroupIphone
HudGroupIphone/PlayerBallIcon: MeshRenderer BoxCollider ButtonGuiBall
HudGroupIphone/PlayerBallIcon/TextNumReturns: TextMesh
HudGroupIphone/PlayerBallIcon/ButtonInfoReturn: ButtonInfoBubble
HudGroupIphone/PlayerBallIcon/ButtonInfoReturn/SpeechBubbleText1: TextMesh
HudGroupIphone/PlayerBallIcon/ButtonInfoReturn/SpeechBubbleTextKey: TextMesh
HudGroupIphone/MinesIcon: MeshRenderer BoxCollider ButtonMines
HudGroupIphone/MinesIcon/TextNumMines: TextMesh
HudGroupIphone/MinesIcon/ButtonInfoMines: ButtonInfoBubble
HudGroupIphone/MinesIcon/ButtonInfoMines/SpeechBubbleText1: TextMesh
HudGroupIphone/MinesIcon/ButtonInfoMines/SpeechBubbleTextKey: TextMesh
HudGroupIphone/FreezeIcon: MeshRenderer BoxCollider ButtonFreeze
HudGroupIphone/FreezeIcon/TextNumFreeze: TextMesh
HudGroupIphone/FreezeIcon/PlayerBallIconGlow: MeshRenderer
HudGroupIphone/FreezeIcon/ButtonInfoFreeze: ButtonInfoBubble
HudGroupIphone/FreezeIcon/ButtonInfoFreeze/SpeechBubbleText1: TextMesh
HudGroupIphone/FreezeIcon/ButtonInfoFreeze/SpeechBubbleTextKey: TextMesh
HudGroupIphone/CloakIcon: MeshRenderer BoxCollider ButtonCloak
HudGroupIphone/CloakIcon/TextNumCloak: TextMesh
HudGroupIphone/CloakIcon/ButtonInfoCloak: ButtonInfoBubble
HudGroupIphone/CloakIcon/ButtonInfoCloak/SpeechBubbleText1: TextMesh
HudGroupIphone/CloakIcon/ButtonInfoCloak/SpeechBubbleTextKey: TextMesh
HudGroupIphone/HudTextTime: TextMesh
HudGroupIphone/HudTextGemsCollected: TextMesh
HudGroupIphone/HudTextGemsTotal: TextMesh
HudGroupIphone/HudTextTokensCollected: TextMesh
HudGroupIphone/HudTextTokensTotal: TextMesh
HudGroupIphone/HudTextCoinsCollected: TextMesh
HudGroupIphone/HudGem: MeshRenderer
HudGroupIphone/HudClock: MeshRenderer
HudGroupIphone/HudToken: MeshRenderer
HudGroupIphone/HudCoins: MeshRenderer
HudGroupIphone/HudRevenge: MeshRenderer
HudGroupIphone/HudRevenge/HudTextRevenge: TextMesh
HudGroupIphone/HudRevenge/HudTextRevengeTotal: TextMesh
HudGroupIphone/OK: MeshRenderer BoxCollider ButtonOK
HudGroupIphone/PauseButton: MeshRenderer BoxCollider ButtonPause
HudGroupIphone/BulletsHud1: BulletHud
HudGroupIphone/BulletsHud1/BulletsHudOn: MeshRenderer
HudGroupIphone/BulletsHud2: BulletHud
HudGroupIphone/BulletsHud2/BulletsHudOn: MeshRenderer
HudGroupIphone/BulletsHud3: BulletHud
HudGroupIphone/BulletsHud3/BulletsHudOn: MeshRenderer
BlackBar: BlackBar
BlackBar/BlackBarTop: MeshRenderer
BlackBar/BlackBarBottom: MeshRenderer
ShootVolume: MeshRenderer ShootVolume
iPhoneHudStrip: MeshRenderer
iPhoneHudStrip2: MeshRenderer
ButtonFaceBook: MeshRenderer ButtonFaceBook
ButtonFaceBook/ButtonPosition
ButtonFaceBook/ButtonPositionCentre
HudGotCoinShockwave: MeshRenderer FXFade
HudGotGemShockwave: MeshRenderer FXFade
HudGotTokenShockwave: MeshRenderer FXFade
PathGrid: MeshRenderer PathGrid
Floor: BoxCollider
Start: SpawnPlayerPosition
Start/End
Objectives: Objective ObjectiveSpawnPlayer Objective
MissionManager: MissionManager";

	// Builds the level "Level2" and wakes its GameControl; returns it. more adds to the scene before
	// the GameControl comes and returns an inactive object whose Awake finds it, woken once it stands.
	protected static GameControl Level(Func<MissionManager, GameObject> more = null)
	{
		Application.loadedLevelName = "Level2";
		PlayerPrefs.SetInt("IOScontrolStyle", 2);
		Dictionary<string, GameObject> made = Build(LevelScene);
		made["PathGrid"].transform.localScale = new Vector3(6, 0.1f, 6);
		made["PathGrid"].transform.position = new Vector3(0, 0.5f, 0);	// above the floor, so its nodes find it
		made["Floor"].tag = "Floor";
		made["Floor"].layer = 8;
		made["Floor"].transform.localScale = new Vector3(6, 0.2f, 6);
		made["Floor"].transform.position = new Vector3(0, -0.1f, 0);	// its top at the ground, y = 0
		MissionManager mission = made["MissionManager"].GetComponent<MissionManager>();
		mission.ObjectiveList = made["Objectives"].GetComponents<Objective>();
		// As on a retry: the intro (the first objective) is skipped and the HUD is on.
		mission.skipLevelIntro = true;
		foreach (Objective o in mission.ObjectiveList) o.customCompleteFlag = "";
		made["Objectives"].GetComponent<ObjectiveSpawnPlayer>().startPosition = made["Start"].GetComponent<SpawnPlayerPosition>();
		GameObject cam = MainCamera();
		cam.transform.rotation = Quaternion.Euler(90, 0, 0);
		GameObject wipe = Wipe(cam);
		cam.AddComponent<LevelList>();
		cam.AddComponent<GuiControl>();
		cam.AddComponent<LineOfSightControl>();
		cam.AddComponent<BallReturnControl>();
		GameObject late = more == null ? null : more(mission);
		GameControl game = cam.AddComponent<GameControl>();
		if (late) late.SetActive(true);
		Engine.Frame();
		// The wipe-off clip's event, which frees the buttons.
		Engine.SendMessage(wipe, "FinishedWipeOff", null);
		return game;
	}

	// The exit set: the celebration stage and the results panel that ObjectiveExit and ExitMenu find.
	const string ExitScene = @"ExitDummy: ExitDummy
ExitDummy/Jones: Animation
ExitDummy/Jones/PlayerGun: MeshRenderer PlayerGun
ExitDummy/CameraPosition
ExitDummy/CameraTarget
ExitDummy/PlayerStart
ExitDummy/PlayerFinish
ExitDummy/FadeDoorExit: Animation
FinishedLevelGroup: FinishedLevelGroup
FinishedLevelGroup/TokenSpawnPosition
FinishedLevelGroup/ExitMenu: ExitMenu
FinishedLevelGroup/ExitMenu/Clock: MeshRenderer
FinishedLevelGroup/ExitMenu/Token: MeshRenderer
FinishedLevelGroup/ExitMenu/StarOn2: MeshRenderer FXTriggerVisible
FinishedLevelGroup/ExitMenu/StarOn3: MeshRenderer FXTriggerVisible
FinishedLevelGroup/ExitMenu/GotStarParticles: FXTrigger
FinishedLevelGroup/ExitMenu/GotItemShockwave: MeshRenderer FXFade
FinishedLevelGroup/ExitMenu/TextTimeTaken: TextMesh
FinishedLevelGroup/ExitMenu/TextBestTime: TextMesh
FinishedLevelGroup/ExitMenu/TextParTime: TextMesh
FinishedLevelGroup/ExitMenu/TextTokensCollected: TextMesh
FinishedLevelGroup/ExitMenu/TextTokenCount: TextMesh
FinishedLevelGroup/ExitMenu/FrenzyText: MeshRenderer
FinishedLevelGroup/ExitMenu/FrenzyStar: MeshRenderer FXTriggerVisible";

	// Level() with the exit set, and the exit objective after the player's spawn; returns the exit.
	protected static GameObject ExitLevel(out GameControl game, out Dictionary<string, GameObject> made)
	{
		GameObject exit = null;
		Dictionary<string, GameObject> set = null;
		game = Level(mission =>
		{
			set = Build(ExitScene);
			// The exit objective with its Inspector fields.
			exit = new GameObject("Exit");
			exit.SetActive(false);
			exit.AddComponent<BoxCollider>().isTrigger = true;
			ObjectiveExit objective = exit.AddComponent<ObjectiveExit>();
			objective.myExitDummy = set["ExitDummy"].GetComponent<ExitDummy>();
			objective.exitMenuGroup = set["FinishedLevelGroup"].GetComponent<FinishedLevelGroup>();
			objective.customCompleteFlag = "";
			objective.preferenceName = new string[0];
			objective.preferenceFlag = new int[0];
			mission.ObjectiveList = new Objective[] { mission.ObjectiveList[0], mission.ObjectiveList[1], objective };
			return exit;
		});
		made = set;
		return exit;
	}
}
