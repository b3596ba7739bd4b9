using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Jobs 5-8: play, finish, pause and die in a level, built as GameControl.Awake finds it.
public class JobTestsB : EngineTest
{
	// "path: components" a line; the objects that GameControl, GuiControl and MissionManager look up.
	const string Scene = @"HudGroup
HudGroupIphone
HudGroupIphone/PlayerBallIcon: MeshRenderer BoxCollider ButtonGuiBall
HudGroupIphone/PlayerBallIcon/TextNumReturns: MeshRenderer TextMesh
HudGroupIphone/PlayerBallIcon/ButtonInfoReturn: ButtonInfoBubble
HudGroupIphone/MinesIcon: MeshRenderer BoxCollider ButtonMines
HudGroupIphone/MinesIcon/TextNumMines: MeshRenderer TextMesh
HudGroupIphone/MinesIcon/ButtonInfoMines: ButtonInfoBubble
HudGroupIphone/FreezeIcon: MeshRenderer BoxCollider ButtonFreeze
HudGroupIphone/FreezeIcon/TextNumFreeze: MeshRenderer TextMesh
HudGroupIphone/FreezeIcon/PlayerBallIconGlow: MeshRenderer
HudGroupIphone/FreezeIcon/ButtonInfoFreeze: ButtonInfoBubble
HudGroupIphone/CloakIcon: MeshRenderer BoxCollider ButtonCloak
HudGroupIphone/CloakIcon/TextNumCloak: MeshRenderer TextMesh
HudGroupIphone/CloakIcon/ButtonInfoCloak: ButtonInfoBubble
HudGroupIphone/HudTextTime: MeshRenderer TextMesh
HudGroupIphone/HudTextGemsCollected: MeshRenderer TextMesh
HudGroupIphone/HudTextGemsTotal: MeshRenderer TextMesh
HudGroupIphone/HudTextTokensCollected: MeshRenderer TextMesh
HudGroupIphone/HudTextTokensTotal: MeshRenderer TextMesh
HudGroupIphone/HudTextCoinsCollected: MeshRenderer TextMesh
HudGroupIphone/HudGem: MeshRenderer
HudGroupIphone/HudClock: MeshRenderer
HudGroupIphone/HudToken: MeshRenderer
HudGroupIphone/HudCoins: MeshRenderer
HudGroupIphone/HudRevenge: MeshRenderer
HudGroupIphone/HudRevenge/HudTextRevenge: MeshRenderer TextMesh
HudGroupIphone/HudRevenge/HudTextRevengeTotal: MeshRenderer TextMesh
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

	Dictionary<string, GameObject> made = new Dictionary<string, GameObject>();

	// Builds the level "Level2" and wakes its GameControl; returns it. more adds to the scene before
	// the GameControl comes and returns an inactive object whose Awake finds it, woken once it stands.
	GameControl Level(Func<MissionManager, GameObject> more = null)
	{
		Application.loadedLevelName = "Level2";
		PlayerPrefs.SetInt("IOScontrolStyle", 2);
		Build(Scene);
		made["PathGrid"].transform.localScale = new Vector3(6, 0.1f, 6);
		made["Floor"].tag = "Floor";
		made["Floor"].layer = 8;
		made["Floor"].transform.localScale = new Vector3(6, 0.2f, 6);
		MissionManager mission = made["MissionManager"].GetComponent<MissionManager>();
		mission.ObjectiveList = made["Objectives"].GetComponents<Objective>();
		// As on a retry: the intro (the first objective) is skipped and the HUD is on.
		mission.skipLevelIntro = true;
		foreach (Objective o in mission.ObjectiveList) o.customCompleteFlag = "";
		made["Objectives"].GetComponent<ObjectiveSpawnPlayer>().startPosition = made["Start"].GetComponent<SpawnPlayerPosition>();
		GameObject cam = MainCamera();
		cam.transform.rotation = Quaternion.Euler(90, 0, 0);
		GameObject wipe = new GameObject("WipeCamera");
		wipe.AddComponent<Camera>();
		wipe.transform.parent = cam.transform;
		GameObject fade = new GameObject("TransitionWipe");
		fade.AddComponent<Animation>();
		fade.transform.parent = wipe.transform;
		fade.AddComponent<TransitionWipe>();
		cam.AddComponent<LevelList>();
		cam.AddComponent<GuiControl>();
		cam.AddComponent<LineOfSightControl>();
		cam.AddComponent<BallReturnControl>();
		GameObject late = more == null ? null : more(mission);
		GameControl game = cam.AddComponent<GameControl>();
		if (late) late.SetActive(true);
		Engine.Frame();
		// The wipe-off clip's event, which frees the buttons.
		Engine.SendMessage(fade, "FinishedWipeOff", null);
		return game;
	}

	// Makes the objects of a scene text ("path: components" a line) into made.
	void Build(string scene)
	{
		List<string[]> lines = new List<string[]>();
		foreach (string line in scene.Split('\n'))
		{
			string[] p = line.Trim().Split(':');
			int s = p[0].LastIndexOf('/');
			GameObject go = new GameObject(p[0].Substring(s + 1));
			if (s > 0) go.transform.parent = made[p[0].Substring(0, s)].transform;
			made[p[0]] = go;
			if (go.name.StartsWith("ButtonInfo"))
				foreach (string t in new[] { "SpeechBubbleText1", "SpeechBubbleTextKey" })
					{ GameObject x = new GameObject(t); x.AddComponent<MeshRenderer>(); x.AddComponent<TextMesh>(); x.transform.parent = go.transform; }
			lines.Add(p);
		}
		// Components once every object stands, children's first, as a loaded scene wakes them.
		foreach (string[] p in lines.OrderByDescending(p => p[0].Split('/').Length))
			if (p.Length > 1)
				foreach (string c in p[1].Split(' ', StringSplitOptions.RemoveEmptyEntries))
					made[p[0]].AddComponent(Type.GetType(c + ", Game") ?? Type.GetType("UnityEngine." + c + ", UnityEngine"));
	}

	// A finger down and up on a world point.
	static void Tap(Vector3 at)
	{
		Input.SetTouches(new Touch(0, Camera.main.WorldToScreenPoint(at), TouchPhase.Began, 1));
		Engine.Frame();
		Input.SetTouches();
		Engine.Frame();
	}

	// A click on the pause menu's 1600x900 canvas.
	static void ClickMenu(float x, float y)
	{
		float s = Screen.height / 900f;
		Input.SetMousePosition(new Vector3((Screen.width - 1600 * s) / 2 + x * s, Screen.height - y * s, 0));
		Input.PressMouse(0);
		Engine.Frame();
		Input.ReleaseMouse(0);
		Engine.Frame();
	}

	// The wipe-on clip's event, which loads the level asked for.
	static void WipeDone()
	{
		Engine.SendMessage(Camera.main.GetComponentInChildren<TransitionWipe>().gameObject, "FinishedWipeOn", null);
		Engine.Frame();
	}

	[Fact]
	public void TouchOnFloorWalksPlayerThere()
	{
		GameControl game = Level();
		Engine.Run(0.5f);
		Vector3 goal = new Vector3(1f, 0.21f, 0.5f);
		Input.SetTouches(new Touch(0, Camera.main.WorldToScreenPoint(goal), TouchPhase.Began, 1));
		Engine.Frame();
		Input.SetTouches(new Touch(0, Camera.main.WorldToScreenPoint(goal), TouchPhase.Stationary, 1));
		Engine.Run(3f);
		Assert.Empty(Engine.errors);
		Vector3 at = game.thePlayer.transform.position;
		Assert.True(new Vector3(at.x - goal.x, 0, at.z - goal.z).magnitude < 0.2f, at.ToString());
	}

	[Fact]
	public void PauseStopsPlayContinueResumesQuitAsksForMap()
	{
		GameControl game = Level();
		Engine.Run(0.5f);
		Tap(made["HudGroupIphone/PauseButton"].transform.position);
		Assert.Equal(0f, Time.timeScale);
		Vector3 at = game.thePlayer.transform.position;
		Input.SetTouches(new Touch(0, Camera.main.WorldToScreenPoint(at + Vector3.right), TouchPhase.Began, 1));
		Engine.Run(0.5f);
		Input.SetTouches();
		Assert.Equal(at, game.thePlayer.transform.position);
		ClickMenu(1070, 775);
		Assert.Equal(1f, Time.timeScale);
		Assert.False(game.isPaused);
		Tap(made["HudGroupIphone/PauseButton"].transform.position);
		ClickMenu(800, 775);
		WipeDone();
		Assert.Empty(Engine.errors);
		Assert.Equal("LevelSelect", Application.loadedLevelName);
	}

	[Fact]
	public void DeathShowsGameOverAndRetryReloads()
	{
		GameControl game = Level();
		Engine.Run(0.5f);
		game.thePlayer.KillMe(game.thePlayer.transform.position + Vector3.forward, 0);
		Engine.Run(2f);
		Assert.Equal(1, PlayerPrefs.GetInt("NumDeathsThisLevel"));
		// The death reaches analytics with its count.
		Assert.Equal("1", FlurryBinding.eventParams[FlurryBinding.eventNames.LastIndexOf("Player Died")]["Death Count"]);
		ButtonRetry retry = UnityEngine.Object.FindObjectOfType(typeof(ButtonRetry)) as ButtonRetry;
		Assert.True(retry.renderer.enabled);
		Tap(retry.transform.position);
		WipeDone();
		Assert.Empty(Engine.errors);
		Assert.Equal("Level2", Application.loadedLevelName);
		Assert.Null(GameObject.Find("MissionManager"));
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
FinishedLevelGroup/ExitMenu/TextTimeTaken: MeshRenderer TextMesh
FinishedLevelGroup/ExitMenu/TextBestTime: MeshRenderer TextMesh
FinishedLevelGroup/ExitMenu/TextParTime: MeshRenderer TextMesh
FinishedLevelGroup/ExitMenu/TextTokensCollected: MeshRenderer TextMesh
FinishedLevelGroup/ExitMenu/TextTokenCount: MeshRenderer TextMesh
FinishedLevelGroup/ExitMenu/FrenzyText: MeshRenderer
FinishedLevelGroup/ExitMenu/FrenzyStar: MeshRenderer FXTriggerVisible";

	[Fact]
	public void FinishingLevelSavesProgress()
	{
		// A save where an earlier run finished Level2 in 10 seconds with one token.
		SetDefaultPrefs.CreatePrefs(InitialLevelList.CreateLevelList());
		PlayerPrefs.SetInt("Level2_bestTime", 10);
		PlayerPrefs.SetInt("Level2_tokensCollected", 1);
		PlayerPrefs.SetInt("NumCoins", 50);
		GameObject exit = null;
		GameControl game = Level(mission =>
		{
			Build(ExitScene);
			// The exit objective, after the player's spawn, with its Inspector fields.
			exit = new GameObject("Exit");
			exit.SetActive(false);
			exit.AddComponent<BoxCollider>();
			ObjectiveExit objective = exit.AddComponent<ObjectiveExit>();
			objective.myExitDummy = made["ExitDummy"].GetComponent<ExitDummy>();
			objective.exitMenuGroup = made["FinishedLevelGroup"].GetComponent<FinishedLevelGroup>();
			objective.customCompleteFlag = "";
			objective.preferenceName = new string[0];
			objective.preferenceFlag = new int[0];
			mission.ObjectiveList = new Objective[] { mission.ObjectiveList[0], mission.ObjectiveList[1], objective };
			return exit;
		});
		// A slow run: 12 seconds, two tokens and five coins picked up on the way.
		Engine.Run(12f);
		game.missionManager.numTokensCollected = 2;
		game.missionManager.numCoinsCollected = 5;
		// The player's body (tag "Player") meets the exit's trigger.
		Engine.SendMessage(exit, "OnTriggerEnter", game.thePlayer.collider);
		Engine.Run(2f);
		Assert.Empty(Engine.errors);
		Assert.Equal("00:12", made["FinishedLevelGroup/ExitMenu/TextTimeTaken"].GetComponent<TextMesh>().text);
		Assert.Equal(1, PlayerPrefs.GetInt("Level2_complete"));
		Assert.Equal(0, PlayerPrefs.GetInt("Level3_locked"));
		Assert.Equal(10, PlayerPrefs.GetInt("Level2_bestTime"));
		Assert.Equal(3, PlayerPrefs.GetInt("Level2_tokensCollected"));
		Assert.Equal(55, PlayerPrefs.GetInt("NumCoins"));
		Assert.Contains("Finished Level: Level2", FlurryBinding.eventNames);
	}
}
