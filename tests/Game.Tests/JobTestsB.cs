using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Jobs 5-8: play, finish, pause and die in a level, built as GameControl.Awake finds it (EngineTest.Level).
public class JobTestsB : EngineTest
{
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
		Tap(GameObject.Find("PauseButton").transform.position);
		Assert.Equal(0f, Time.timeScale);
		Vector3 at = game.thePlayer.transform.position;
		Input.SetTouches(new Touch(0, Camera.main.WorldToScreenPoint(at + Vector3.right), TouchPhase.Began, 1));
		Engine.Run(0.5f);
		Input.SetTouches();
		Assert.Equal(at, game.thePlayer.transform.position);
		Click(1070, 775);
		Assert.Equal(1f, Time.timeScale);
		Assert.False(game.isPaused);
		Tap(GameObject.Find("PauseButton").transform.position);
		Click(800, 775);
		Loaded();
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
		Loaded();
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
FinishedLevelGroup/ExitMenu/TextTimeTaken: TextMesh
FinishedLevelGroup/ExitMenu/TextBestTime: TextMesh
FinishedLevelGroup/ExitMenu/TextParTime: TextMesh
FinishedLevelGroup/ExitMenu/TextTokensCollected: TextMesh
FinishedLevelGroup/ExitMenu/TextTokenCount: TextMesh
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
		Dictionary<string, GameObject> made = null;
		GameControl game = Level(mission =>
		{
			made = Build(ExitScene);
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
