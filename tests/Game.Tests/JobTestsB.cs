using System;
using System.Collections.Generic;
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

	// Builds the level "Level2" and wakes its GameControl; returns it.
	GameControl Level()
	{
		Application.loadedLevelName = "Level2";
		PlayerPrefs.SetInt("IOScontrolStyle", 2);
		List<string[]> lines = new List<string[]>();
		foreach (string line in Scene.Split('\n'))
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
		// Components once every object stands, as a loaded scene wakes them.
		foreach (string[] p in lines)
			if (p.Length > 1)
				foreach (string c in p[1].Split(' ', StringSplitOptions.RemoveEmptyEntries))
					made[p[0]].AddComponent(Type.GetType(c + ", Game") ?? Type.GetType("UnityEngine." + c + ", UnityEngine"));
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
		GameControl game = cam.AddComponent<GameControl>();
		Engine.Frame();
		// The wipe-off clip's event, which frees the buttons.
		Engine.SendMessage(fade, "FinishedWipeOff", null);
		return game;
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
		ButtonRetry retry = UnityEngine.Object.FindObjectOfType(typeof(ButtonRetry)) as ButtonRetry;
		Assert.True(retry.renderer.enabled);
		Tap(retry.transform.position);
		WipeDone();
		Assert.Empty(Engine.errors);
		Assert.Equal("Level2", Application.loadedLevelName);
		Assert.Null(GameObject.Find("MissionManager"));
	}
}
