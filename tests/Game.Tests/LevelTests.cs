/*
 * Plays whole levels built by EngineTest.Level, sometimes adding objects in its callback first.
 * Each test advances simulated time with Engine.Run and Engine.Frame and feeds touches through
 * Input.SetTouches. Where colliders should meet, the test sends the trigger message itself with
 * Trigger, sometimes by checking collider bounds every frame. Assertions cover where the player
 * ends up, deaths, saved PlayerPrefs, the loaded scene name and analytics events. Each test also
 * requires Engine.errors to be empty.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Play, finish, pause and die in a level, built as GameControl.Awake finds it (EngineTest.Level).
public class LevelTests : EngineTest
{
	[Fact]
	public void TouchOnFloorWalksPlayerThere()
	{
		GameControl game = Level();
		Engine.Run(0.5f);
		// A point on the floor; only its x and z are compared at the end.
		Vector3 goal = new Vector3(1f, 0.21f, 0.5f);
		// The press starts with one Began frame and is then held as Stationary for the whole walk.
		Input.SetTouches(new Touch(0, Camera.main.WorldToScreenPoint(goal), TouchPhase.Began, 1));
		Engine.Frame();
		Input.SetTouches(new Touch(0, Camera.main.WorldToScreenPoint(goal), TouchPhase.Stationary, 1));
		Engine.Run(3f);
		Assert.Empty(Engine.errors);
		Vector3 at = game.thePlayer.transform.position;
		// The distance is measured in x and z only, so the player's own height doesn't count; on
		// failure the message shows the actual position.
		Assert.True(new Vector3(at.x - goal.x, 0, at.z - goal.z).magnitude < 0.2f, at.ToString());
	}

	[Fact]
	public void LaserThatStartsOffLetsPlayerWalkThrough()
	{
		KillShape kill = null;
		GameControl game = Level(mission =>
		{
			Dictionary<string, GameObject> laser = Build(@"LaserBeam: Animation LaserBeam BoxCollider DynamicCollision
LaserBeam/LaserBeamBeam: MeshRenderer
LaserBeam/LaserBeamBeam/LaserBeamFlash: MeshRenderer FXFade
LaserBeam/LaserBeamBeam/Particles: ParticleEmitter
LaserBeam/KillShape: BoxCollider KillShape
LaserBeam/LaserBeamBracket1: MeshRenderer
LaserBeam/LaserBeamBracket2: MeshRenderer");
			// With startsOff set, the beam's kill shape is touched without the player dying, which
			// is what this test checks.
			laser["LaserBeam"].GetComponent<LaserBeam>().startsOff = true;
			// The kill shape has to be a trigger to receive the OnTriggerStay sent below.
			laser["LaserBeam/KillShape"].GetComponent<Collider>().isTrigger = true;
			kill = laser["LaserBeam/KillShape"].GetComponent<KillShape>();
			// Across the way from the start to the goal.
			At(laser["LaserBeam"], 0.5f, 0, 0.25f).transform.localScale = new Vector3(0.1f, 1, 3);
			return null;
		});
		Engine.Run(0.5f);
		Vector3 goal = new Vector3(1f, 0.21f, 0.5f);
		Input.SetTouches(new Touch(0, Camera.main.WorldToScreenPoint(goal), TouchPhase.Began, 1));
		Engine.Frame();
		Input.SetTouches(new Touch(0, Camera.main.WorldToScreenPoint(goal), TouchPhase.Stationary, 1));
		bool crossed = false;
		// For 180 frames, OnTriggerStay is sent by hand whenever the kill shape's bounds overlap
		// the player's enabled, active collider. crossed records that an overlap happened at least
		// once, so a pass means the beam was walked through, not walked around.
		for (int f = 0; f < 180; f++)
		{
			Engine.Frame();
			Collider body = game.thePlayer.collider;
			if (!body.enabled || !body.gameObject.activeInHierarchy || !kill.collider.bounds.Intersects(body.bounds)) continue;
			crossed = true;
			Trigger("OnTriggerStay", kill.collider, body);
		}
		Assert.Empty(Engine.errors);
		Assert.True(crossed);
		// The player took stay messages from a beam that starts off and is still alive.
		Assert.False(game.thePlayer.isDead);
	}

	[Fact]
	public void DoorOnItsFullFootprintHidesTheFootprints()
	{
		Dictionary<string, GameObject> door = null;
		Level(mission =>
		{
			door = Build(@"Door: Animation Door
Door/DoorOccluder: BoxCollider Occluder
Door/DoorCollision: DoorCollision
Door/DoorFX: FXTrigger
Door/DoorPathFootprint: MeshRenderer
Door/DoorPathFootprintFull: MeshRenderer
Door/DoorPathFootprintLeft: MeshRenderer
Door/DoorPathFootprintRight: MeshRenderer");
			// Full is the footprint case under test; each footprint object must then be inactive.
			door["Door"].GetComponent<Door>().myWaypointVolume = DoorWaypointVolume.Full;
			return null;
		});
		Assert.Empty(Engine.errors);
		// The empty suffix checks DoorPathFootprint itself; the others are Full, Left and Right.
		// The assertion message names the failing one.
		foreach (string footprint in new[] { "", "Full", "Left", "Right" })
			Assert.False(door["Door/DoorPathFootprint" + footprint].activeSelf, footprint);
	}

	[Fact]
	public void PauseStopsPlayContinueResumesQuitAsksForMap()
	{
		GameControl game = Level();
		Engine.Run(0.5f);
		// Tapping the pause button must stop time at once: timeScale drops to 0.
		Tap(GameObject.Find("PauseButton").transform.position);
		Assert.Equal(0f, Time.timeScale);
		Vector3 at = game.thePlayer.transform.position;
		// A touch one unit to the player's right, held for half a second and then released, would
		// start a walk if the game were running.
		Input.SetTouches(new Touch(0, Camera.main.WorldToScreenPoint(at + Vector3.right), TouchPhase.Began, 1));
		Engine.Run(0.5f);
		Input.SetTouches();
		// Exact equality: the player did not move at all while paused.
		Assert.Equal(at, game.thePlayer.transform.position);
		// Screen coordinates of the button that resumes play; timeScale returns to 1 and isPaused
		// clears.
		Click(1070, 775);
		Assert.Equal(1f, Time.timeScale);
		Assert.False(game.isPaused);
		Tap(GameObject.Find("PauseButton").transform.position);
		// Paused again, the other button at y 775 starts the load of the level map.
		Click(800, 775);
		// Loaded finishes the pending scene load, so loadedLevelName can be checked.
		Loaded();
		Assert.Empty(Engine.errors);
		Assert.Equal("LevelSelect", Application.loadedLevelName);
	}

	[Fact]
	public void DeathShowsGameOverAndRetryReloads()
	{
		GameControl game = Level();
		Engine.Run(0.5f);
		// Kills the player at their own position plus one unit forward.
		game.thePlayer.KillMe(game.thePlayer.transform.position + Vector3.forward, 0);
		Engine.Run(2f);
		// The death count saved for this level is 1 after a single death.
		Assert.Equal(1, PlayerPrefs.GetInt("NumDeathsThisLevel"));
		// The death reaches analytics with its count.
		Assert.Equal("1", FlurryBinding.eventParams[FlurryBinding.eventNames.LastIndexOf("Player Died")]["Death Count"]);
		ButtonRetry retry = UnityEngine.Object.FindObjectOfType(typeof(ButtonRetry)) as ButtonRetry;
		// An enabled renderer means the retry button is on show.
		Assert.True(retry.renderer.enabled);
		Tap(retry.transform.position);
		Loaded();
		Assert.Empty(Engine.errors);
		// Retry reloads the same level, Level2, and the old MissionManager is gone afterwards.
		Assert.Equal("Level2", Application.loadedLevelName);
		Assert.Null(GameObject.Find("MissionManager"));
	}
	[Fact]
	public void FinishingLevelSavesProgress()
	{
		// A save where an earlier run finished Level2 in 10 seconds with one token.
		SetDefaultPrefs.CreatePrefs(InitialLevelList.CreateLevelList());
		// Stored values from an earlier run: best time 10, one token, 50 coins.
		PlayerPrefs.SetInt("Level2_bestTime", 10);
		PlayerPrefs.SetInt("Level2_tokensCollected", 1);
		PlayerPrefs.SetInt("NumCoins", 50);
		Dictionary<string, GameObject> made;
		GameControl game;
		GameObject exit = ExitLevel(out game, out made);
		// A slow run: 12 seconds, two tokens and five coins picked up on the way.
		Engine.Run(12f);
		// The run's totals are set straight on the mission manager, without pickups in the level.
		game.missionManager.numTokensCollected = 2;
		game.missionManager.numCoinsCollected = 5;
		// The player's body (tag "Player") meets the exit's trigger.
		Trigger("OnTriggerEnter", exit.GetComponent<Collider>(), game.thePlayer.collider);
		Engine.Run(2f);
		Assert.Empty(Engine.errors);
		// 12 seconds of play shows as minutes and seconds, "00:12".
		Assert.Equal("00:12", made["FinishedLevelGroup/ExitMenu/TextTimeTaken"].GetComponent<TextMesh>().text);
		Assert.Equal(1, PlayerPrefs.GetInt("Level2_complete"));
		// Finishing Level2 unlocks Level3.
		Assert.Equal(0, PlayerPrefs.GetInt("Level3_locked"));
		// The best time stays 10 because this run's 12 is slower.
		Assert.Equal(10, PlayerPrefs.GetInt("Level2_bestTime"));
		// Tokens add up rather than keep the best: the 1 saved plus the 2 collected make 3.
		Assert.Equal(3, PlayerPrefs.GetInt("Level2_tokensCollected"));
		// Coins add up too: 50 held plus 5 picked up make 55.
		Assert.Equal(55, PlayerPrefs.GetInt("NumCoins"));
		Assert.Contains("Finished Level: Level2", FlurryBinding.eventNames);
	}

	[Fact]
	public void ThrownBallIsPickedUpAgain()
	{
		// The player starts this level holding the ball.
		PlayerPrefs.SetInt("HasBall", 1);
		GameControl game = Level();
		Engine.Run(0.5f);
		Player player = game.thePlayer;
		// A double tap beside Jones, the second press held then lifted: he throws that way.
		Vector3 aim = Camera.main.WorldToScreenPoint(player.transform.position + Vector3.right);
		// Each phase lasts one frame. The touches form a tap, then a second press held for two
		// frames, then release.
		foreach (TouchPhase phase in new[] { TouchPhase.Began, TouchPhase.Ended, TouchPhase.Began, TouchPhase.Stationary, TouchPhase.Stationary, TouchPhase.Ended, TouchPhase.Ended })
		{
			// A release is sent as an empty touch list, not as an Ended touch.
			if (phase == TouchPhase.Ended) Input.SetTouches();
			else Input.SetTouches(new Touch(0, aim, phase, 1));
			Engine.Frame();
		}
		// After the throw the player no longer holds the ball, and the ball is visible in the
		// level.
		Assert.False(player.GetHasBall());
		Assert.True(player.playerBall.renderer.enabled);
		Engine.Run(1f);
		// Jones reaches the ball: the engine's message while his trigger overlaps it.
		Trigger("OnTriggerStay", player.transform.FindChild("PlayerTrigger").collider, player.playerBall.collider);
		Assert.True(player.GetHasBall());
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void HunterChasesAndKillsPlayer()
	{
		GameObject hunter = null;
		GameControl game = Level(mission =>
		{
			hunter = Hunter(2, 2).gameObject;
			return null;
		});
		// The player's position is read once, before the run, so the distance check uses that
		// starting point.
		Vector3 player = game.thePlayer.transform.position;
		float before = (hunter.transform.position - player).magnitude;
		Engine.Run(3f);
		float after = (hunter.transform.position - player).magnitude;
		// The hunter must end more than half a unit closer to the player; the message shows both
		// distances.
		Assert.True(after < before - 0.5f, before + " -> " + after);
		// The player's body (layer 11) meets the kill shape's trigger.
		Trigger("OnTriggerEnter", hunter.transform.FindChild("KillShape").collider, game.thePlayer.collider);
		Engine.Run(2f);
		Assert.Empty(Engine.errors);
		Assert.True(game.thePlayer.isDead);
		Assert.Equal(1, PlayerPrefs.GetInt("NumDeathsThisLevel"));
	}

	// A frenzy level: the gun in hand, a place for the ammo pickup, and the objective after the spawn is to
	// destroy every enemy; more adds the enemies before GameControl comes.
	static GameControl FrenzyLevel(Action more)
	{
		// Revenge mode must be saved before Level builds the scene so that the level starts in
		// that mode.
		PlayerPrefs.SetInt("IsRevengeMode", 1);
		return Level(mission =>
		{
			// The mission manager is renamed to its revenge-mode name.
			mission.name = "MissionManagerRevenge";
			At(Obj("BulletPickupLocation", null, typeof(BulletPickupLocation)), -2, 0, 2);
			more();
			ObjectiveDestroyAllEnemies destroyAll = Obj("DestroyAll", null, typeof(ObjectiveDestroyAllEnemies)).GetComponent<ObjectiveDestroyAllEnemies>();
			destroyAll.customCompleteFlag = "";
			// Slot 2 of the objective list is replaced by the destroy-all objective.
			mission.ObjectiveList[2] = destroyAll;
			return null;
		});
	}

	[Fact]
	public void FrenzyGunKillsEnemyInFront()
	{
		EnemyHunter hunter = null;
		FrenzyLevel(() => hunter = Hunter(0, 3));
		Engine.Run(0.5f);
		// A double tap on the hunter, the second press held: Jones fires at it.
		Vector3 aim = Camera.main.WorldToScreenPoint(hunter.transform.position);
		// The same double tap as the throw: a tap, a release frame, and a second Began that is
		// then held from the next line on.
		foreach (TouchPhase phase in new[] { TouchPhase.Began, TouchPhase.Ended, TouchPhase.Began })
		{
			if (phase == TouchPhase.Ended) Input.SetTouches();
			else Input.SetTouches(new Touch(0, aim, phase, 1));
			Engine.Frame();
		}
		Input.SetTouches(new Touch(0, aim, TouchPhase.Stationary, 1));
		Engine.Run(1f);
		Assert.Empty(Engine.errors);
		Assert.True(hunter.isDead);
		// The kill counter shows two digits: one kill is "01".
		Assert.Equal("01", GameObject.Find("HudTextRevenge").GetComponent<TextMesh>().text);
		// Held on, the one clip runs dry after its 4 s.
		Engine.Run(4f);
		Assert.False((UnityEngine.Object.FindObjectOfType(typeof(PlayerGun)) as PlayerGun).hasBullets);
	}

	[Fact]
	public void FrenzyEnemyRespawnsUntilItsLastDeath()
	{
		EnemyHunter hunter = null;
		FrenzyLevel(() =>
		{
			hunter = Hunter(2, 2);
			// One respawn means two deaths in all, so the total reads "/02".
			hunter.revengeRespawns = 1;
			// The revenge spawner's gate, its light the border's second material.
			At(Build(@"EnemySpawnerRevenge: EnemySpawnerRevenge
EnemySpawnerRevenge/EnemySpawner: MeshRenderer
EnemySpawnerRevenge/EnemySpawnerDoor: MeshRenderer
EnemySpawnerRevenge/EnemySpawnerDoorFX: MeshRenderer FXFade
EnemySpawnerRevenge/SpawnPositionStart
EnemySpawnerRevenge/SpawnPositionEnd")["EnemySpawnerRevenge"], -2, 0, -2);
		});
		Engine.Run(0.5f);
		ObjectiveDestroyAllEnemies destroyAll = GameObject.Find("DestroyAll").GetComponent<ObjectiveDestroyAllEnemies>();
		TextMesh kills = GameObject.Find("HudTextRevenge").GetComponent<TextMesh>();
		Assert.Equal("/02", GameObject.Find("HudTextRevengeTotal").GetComponent<TextMesh>().text);
		// The first death sends the hunter back through the spawner placed at (-2, 0, -2).
		hunter.DestroyMe(true, hunter.transform.position);
		Engine.Run(4f);
		// Back through the spawner's gate and hunting again; the objective waits for its last life.
		Assert.Empty(Engine.errors);
		Assert.True(hunter.isActive);
		// Within one unit of the spawner, and active again after 4 seconds.
		Assert.True((hunter.transform.position - new Vector3(-2, 0, -2)).magnitude < 1f, hunter.transform.position.ToString());
		Assert.False(destroyAll.isCompleted);
		Assert.Equal("01", kills.text);
		hunter.DestroyMe(true, hunter.transform.position);
		// One frame after the second and last death is enough for the objective to complete and
		// the counter to reach "02".
		Engine.Frame();
		Assert.True(destroyAll.isCompleted);
		Assert.Equal("02", kills.text);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void DroppedMineBlowsUpEnemyThatEntersIt()
	{
		// The mines bought in the shop: the upgrade and one mine.
		PlayerPrefs.SetInt("UpgradeMines", 1);
		PlayerPrefs.SetInt("NumMines", 1);
		EnemyHunter hunter = null;
		GameControl game = Level(mission =>
		{
			hunter = Hunter(2, 2);
			return null;
		});
		Engine.Run(0.5f);
		// Tapping the mines icon drops the one mine, so the count goes from 1 to 0.
		Tap(GameObject.Find("MinesIcon").transform.position);
		Assert.Equal(0, game.thePlayer.numMines);
		Mine mine = UnityEngine.Object.FindObjectOfType(typeof(Mine)) as Mine;
		Engine.Run(0.5f);
		// Jones walks on past the mine and waits there; the hunter comes for him through it.
		Vector3 wait = Camera.main.WorldToScreenPoint(new Vector3(-1.5f, 0.21f, -1.5f));
		Input.SetTouches(new Touch(0, wait, TouchPhase.Began, 1));
		Engine.Frame();
		Input.SetTouches(new Touch(0, wait, TouchPhase.Stationary, 1));
		// As Unity's physics would: OnTriggerEnter on the first frame that a pair's colliders meet.
		Collider[][] pairs = { new[] { mine.collider, hunter.collider }, new[] { hunter.transform.FindChild("KillShape").collider, game.thePlayer.collider } };
		// met holds whether each pair overlapped on the previous frame.
		bool[] met = new bool[pairs.Length];
		for (int f = 0; f < 180; f++)
		{
			Engine.Frame();
			for (int p = 0; p < pairs.Length; p++)
			{
				Collider a = pairs[p][0], b = pairs[p][1];
				bool meet = a.enabled && b.enabled && a.gameObject.activeInHierarchy && b.gameObject.activeInHierarchy && a.bounds.Intersects(b.bounds);
				// OnTriggerEnter is sent only on the frame an overlap begins, not on every frame
				// it lasts.
				if (meet && !met[p]) Trigger("OnTriggerEnter", a, b);
				// Updated every frame, so a pair that separates can trigger again later.
				met[p] = meet;
			}
		}
		Assert.Empty(Engine.errors);
		// The mine killed the hunter before its kill shape reached the player.
		Assert.True(hunter.isDead);
		Assert.False(game.thePlayer.isDead);
	}
}
