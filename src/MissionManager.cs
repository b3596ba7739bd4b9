/*
 * Runs a level's mission. Init must be called first: it finds and sets up the scene's enemies,
 * spawners, tokens, coins, switches and doors, keeps either the normal or the revenge enemy group,
 * and counts how many enemies may spawn. Start then activates the first objective. Update steps
 * through ObjectiveList, starting each objective after its delay, moving on when it reports
 * completion, and ticking the par-time display. Pickups and enemy deaths call back into it: it
 * respawns enemies through revenge spawners, drops pooled tokens and scatters pooled coins.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class MissionManager: ObjectBase {

	/// <summary>
	/// Index into ObjectiveList of the current objective; it reaches ObjectiveList.Length when the
	/// last objective completes.
	/// </summary>
	internal int objectiveListPos;
	/// <summary>
	/// Cleared when the last objective completes; after that Update only keeps refreshing enemy
	/// paths.
	/// </summary>
	private bool missionActive;
	/// <summary>
	/// Stays false until Init runs with a non-empty ObjectiveList, so Start and Update do nothing
	/// before then.
	/// </summary>
	private bool missionEnabled;
	internal Objective currentObjective;
	internal Enemy[] enemyList;
	Enemy[] enemySpawnList;
	/// <summary>
	/// Index of the next enemy whose path is refreshed. Init sets it to enemyList.Length, so no
	/// refresh runs until ForceEnemyPathUpdate resets it to 0.
	/// </summary>
	private int enemyPathUpdateCounter;
	internal int gemsInLevel;
	internal int gemsCollected;
	internal EnemySpawner[] enemySpawners;
	internal WayPointPath[] wayPointPaths;
	internal int numSpawnedEnemies;
	internal PlayerBallCharger[] playerBallChargers;
	internal ButtonBase[] allButtons;

	internal int timePar;
	internal int timeTaken;
	/// <summary>
	/// Seconds gathered towards the next whole second added to timeTaken.
	/// </summary>
	float timeTimer;
	internal bool recordTime;

	internal int numTokensInLevel;
	internal int numTokensCollected;
	Token[] tokens;	
	Token[] enemyTokens;
	/// <summary>
	/// Next unused entry in enemyTokens; SpawnToken moves it forward by one for each dropped token.
	/// </summary>
	int enemyTokenArrayPos;
	FXLightningStrike[] fxLightningStrikes;
	GuiControl guiControl;
	internal GameControl gameControl;
	internal Coin[] coins;			
	/// <summary>
	/// Next coin to use from the pool; it wraps to 0, so the oldest coins are reused.
	/// </summary>
	int coinArrayPos;
	Vector3[] coinsPositions;	
	/// <summary>
	/// Coins scattered per explosion: 12 in the editor, 8 otherwise.
	/// </summary>
	int coinBonusNumber;
	internal int numCoinsCollected;
	FXFade coinShockwave;	

	internal int whichTokensCollected;

	internal ManHole[] manHoles;	
	Trigger[] triggers;
	internal SpeechBubbleInGame speechBubble;
	EnemySpawnerCounter[] enemySpawnerCounters;	

	public bool drawMissionMap;
	public Objective[] ObjectiveList;
	public int totalSpawnEnemies;	
	public bool skipLevelIntro;
	public int debugObjective;		//Used to debug levels in playtesting

	internal SwitchTimed[] switchTimed;

	int maxNumberOfRespawnEnemies;
	EnemySpawnerRevenge[] enemySpawnerRevenge;
	Player thePlayer;
	/// <summary>
	/// In revenge mode, the enemy count shown on spawner counters. It starts at Init's totalEnemies
	/// and UpdateEnemySpawnerCounters lowers it.
	/// </summary>
	int numRevengeSpawnsCount;

	FXLight fxLight;
	public bool ballFrenzy;
	bool isEditor;

	ObjectiveDestroyAllEnemies destroyEnemyObjective;
	/// <summary>
	/// Set when the CoinMinter pref is 1; each coin pickup then counts twice.
	/// </summary>
	bool hasCoinMint;
	public bool isBossLevel;


	/// <summary>
	/// Draws editor gizmos. The mission icon depends on whether this object is named
	/// MissionManager. When drawMissionMap is set, each objective gets a numbered icon, and lines
	/// join the objectives in list order.
	/// </summary>
	void OnDrawGizmos(){

		Color[] gizmoColors = new Color[5]{Color.red, Color.yellow, Color.green, Color.cyan, Color.blue};
		int colorPos = 0;

		if (this.name == "MissionManager"){
			Gizmos.DrawIcon(transform.position, "Mission.png");
		}
		else {
			Gizmos.DrawIcon(transform.position, "MissionRevenge.png");
		}
		

		if (ObjectiveList.Length == 0){
			return;
		}

		// Higher indices are clamped, so objective 25 is labelled with icon_20.
		int maxMissionCount = 20;

		int missionTemp;

		Objective tempObjective;		
		Vector3 lastMissionPosition = Vector3.zero;
		// The chain of lines starts at the manager only if the first entry is set; otherwise it
		// starts at the world origin.
		if (ObjectiveList[0]){
			lastMissionPosition = transform.position;		
		}
		
		Gizmos.color = gizmoColors[colorPos];
		for (int i = 0; i < ObjectiveList.Length; i++){
			missionTemp = i;
			if (missionTemp > maxMissionCount){
				missionTemp = maxMissionCount;
			}

			tempObjective = ObjectiveList[i];
			
			if (!tempObjective){
				print ("NULL OBJECTIVE FOUND IN MISSION LIST");
				continue;
			}
			
			if (drawMissionMap){
				Gizmos.DrawIcon(tempObjective.transform.position + new Vector3(-0.4f, 0.4f, 0f), "icon_" + missionTemp + ".png");
				Gizmos.DrawSphere(tempObjective.transform.position, 0.1f);
				Gizmos.DrawLine (lastMissionPosition, tempObjective.transform.position);
				lastMissionPosition = tempObjective.transform.position;
			}
		}

		//Revenge paths		
		GameObject enemyRevengeGroup = GameObject.Find ("EnemyGroupRevenge");
		// Revenge enemies are drawn in the same name order Init uses, each joined to the next. The
		// last one gets its cube and label outside the loop because it has no next enemy to join.
		if (enemyRevengeGroup && enemyRevengeGroup.transform.GetChildCount() > 0){
			Enemy[] enemyList = enemyRevengeGroup.GetComponentsInChildren<Enemy>();
			enemyList = SortEnemyList(enemyList);			
			for (int i = 0; i < enemyList.Length - 1; i++){
				Gizmos.DrawWireCube(enemyList[i].transform.position, Vector3.one * 0.6f);
				Gizmos.DrawLine ( enemyList[i].transform.position, enemyList[i+1].transform.position);
				Gizmos.DrawIcon ( enemyList[i].transform.position, "icon_" + i + ".png");			
			}		
			Gizmos.DrawWireCube(enemyList[enemyList.Length - 1].transform.position, Vector3.one*0.6f);
			Gizmos.DrawIcon(enemyList[enemyList.Length - 1].transform.position, "icon_"+(enemyList.Length - 1)+".png");		
		} 
		
	}



	

	/// <summary>
	/// Reads the scene once and stores the arrays, so objects created later are not tracked.
	/// Objectives get their settings before the empty-list check, so they are set up even when the
	/// mission stays disabled.
	/// </summary>
	public void Init(GameControl theGameControl){

		isEditor = IsEditor();

		missionEnabled = true;
		guiControl = Camera.main.GetComponent<GuiControl>();
		gameControl = theGameControl;
		thePlayer = gameControl.thePlayer;
		numTokensCollected = 0;

		LevelList levelList = Camera.main.GetComponent<LevelList>();		
		LevelObject currentLevel = levelList.GetCurrentLevel();
		timePar = currentLevel.parTime;
		timeTaken = 0;

		// Loaded from the pref key made of the level name plus _whichTokens; it is 0 if nothing
		// was saved.
		whichTokensCollected = PlayerPrefs.GetInt(currentLevel.levelname + "_whichTokens");
		

		foreach (Objective ob in ObjectiveList){

			ob.SetInitialSettings();

			// Kept so DestroyedEnemy can report final revenge deaths to it. If there are several,
			// the last one in the list wins.
			if (ob is ObjectiveDestroyAllEnemies){
				destroyEnemyObjective = ob as ObjectiveDestroyAllEnemies;
			}
		}
		objectiveListPos = 0;

		// Skipping the intro starts the mission at index 1.
		if (skipLevelIntro){
			objectiveListPos = 1;
		}

		missionActive = true;
		
		// With no objectives the mission stays inactive and disabled, so Start and Update do
		// nothing.
		if (ObjectiveList.Length == 0){
			missionActive = false;
			missionEnabled = false;
			return;
		}

		wayPointPaths = (WayPointPath[])FindObjectsOfType(typeof(WayPointPath));
		foreach (WayPointPath wpp in wayPointPaths){
			wpp.Init();
		}

		numSpawnedEnemies = 0;
		GameObject enemyGroup = GameObject.Find ("EnemyGroup");
		GameObject enemyGroupRevenge = GameObject.Find ("EnemyGroupRevenge");

		// Without an EnemyGroup object, every Enemy in the scene is used. Otherwise one group is
		// kept and every transform under the other is deactivated, including that group's root.
		// Revenge enemies are sorted by name so their order is fixed.
		if (enemyGroup == null){
			enemyList = (Enemy[])FindObjectsOfType(typeof(Enemy));
		}
		else {			
			if (gameControl.isRevengeMode){
				enemyList = enemyGroupRevenge.GetComponentsInChildren<Enemy>();
				enemyList = SortEnemyList(enemyList);
				Transform[] allTransforms = enemyGroup.GetComponentsInChildren<Transform>();
				foreach (Transform t in allTransforms){
					t.gameObject.SetActive(false);
				}
			}
			else {

				

				enemyList = enemyGroup.GetComponentsInChildren<Enemy>();				
				Transform[] allTransforms = enemyGroupRevenge.GetComponentsInChildren<Transform>();
				foreach (Transform t in allTransforms){
					t.gameObject.SetActive(false);
				}
			}

		}
		



		enemySpawners = (EnemySpawner[])FindObjectsOfType(typeof(EnemySpawner));
		foreach (EnemySpawner es in enemySpawners){
			es.Init ();		
		}

		


		#region Revenge Spawners
		// In revenge mode each enemy adds its respawns to totalEnemies and its respawns plus one
		// to maxRevengeSpawns. Example: two enemies with 2 respawns each, one of them
		// startsInactive, give totalEnemies 2+2+1 = 5 and maxRevengeSpawns 3+3 = 6.
		int totalEnemies = 0;
		int maxRevengeSpawns = 0;


		if (gameControl.isRevengeMode){
			foreach (Enemy e in enemyList){

				totalEnemies += e.revengeRespawns;				
				maxRevengeSpawns += e.revengeRespawns;
				maxRevengeSpawns += 1;

				if (e.startsInactive){
					totalEnemies++;
				}
				
			}
		}
		else {
			// Outside revenge mode the count is the spawn budget plus one for each enemy that
			// starts inactive; maxRevengeSpawns stays 0.
			totalEnemies = totalSpawnEnemies;
			foreach (Enemy e in enemyList){
				if (e.startsInactive){
					totalEnemies++;
				}
			}
		}

		guiControl.SetUpRevengeHud(maxRevengeSpawns);
		numRevengeSpawnsCount = totalEnemies;


		EnemyBullets[] allEnemyBullets = (EnemyBullets[])FindObjectsOfType(typeof(EnemyBullets));
		foreach (EnemyBullets eb in allEnemyBullets){
			eb.Init();
			eb.SetState(false);
		}

		enemySpawnerRevenge = (EnemySpawnerRevenge[])FindObjectsOfType(typeof(EnemySpawnerRevenge));
		foreach (EnemySpawnerRevenge esr in enemySpawnerRevenge){
			esr.Init(totalEnemies);
		}


		#endregion

		foreach (Enemy e in enemyList){
			e.Init();
			if (e.startsInactive == false){
				e.Activate();
			}
			else {
				e.SetState(false);
			}
		}

		// Set to the list length so CheckEnemyPaths stays idle until a forced update.
		enemyPathUpdateCounter = enemyList.Length;


		
		fxLightningStrikes = (FXLightningStrike[])FindObjectsOfType(typeof(FXLightningStrike));

		

		if (!gameControl.isRevengeMode){

			// Every enemy without noToken, and every enemy the spawn budget allows, drops one
			// token. Example: 5 scene tokens, 3 enemies with tokens and totalSpawnEnemies 4 give
			// numTokensInLevel 12. That is 7 instantiated tokens stored after the scene ones.
			int numberOfTokensForEnemies = 0;
			if (!gameControl.isRevengeMode){
				foreach (Enemy e in enemyList){
					if (!e.noToken){
						numberOfTokensForEnemies ++;
					}
				}	
				numberOfTokensForEnemies += totalSpawnEnemies;
			}


			Token[] tokensInScene = (Token[])FindObjectsOfType(typeof(Token));
			
			numTokensInLevel = tokensInScene.Length + numberOfTokensForEnemies;
			
			tokens = new Token[numTokensInLevel];
			enemyTokens = new Token[numberOfTokensForEnemies];
			enemyTokenArrayPos = 0;
			tokensInScene.CopyTo(tokens, 0);
			
			int startIndex = tokensInScene.Length;
			
			for (int i = 0; i < numberOfTokensForEnemies; i++){
				// Each new token is referenced from both arrays, so dropping it through
				// enemyTokens moves the same token that Init numbered in tokens.
				GameObject tempGameObject = Instantiate(Resources.Load("Token")) as GameObject;		
				tokens[startIndex] = tempGameObject.GetComponent("Token") as Token;
				enemyTokens[enemyTokenArrayPos] = tokens[startIndex];
				startIndex++;
				enemyTokenArrayPos++;
			}
			
			
			for (int i = 0; i< tokens.Length; i++){
				tokens[i].Init(this, i, currentLevel);
			}
			

			// Reset so SpawnToken hands out enemy tokens starting from the first.
			enemyTokenArrayPos = 0;
			
			
			Gem[] gemsInScene = (Gem[])FindObjectsOfType(typeof(Gem));
			gemsInLevel = gemsInScene.Length;
			gemsCollected = 0;

		}
		


		// In revenge mode tokens are not counted or pooled; each scene token is only switched to
		// revenge mode.
		if (gameControl.isRevengeMode){
			Token[] tokensInScene = (Token[])FindObjectsOfType(typeof(Token));
			foreach (Token t in tokensInScene){
				t.SetRevengeMode();
			}
		}


		

		coins = new Coin[30]; // max number of coins for pickupable and autopickup - no exceptions
		
		if (isEditor){
			coinBonusNumber = 12;
		}
		else {
			coinBonusNumber = 8;
		}

		// The whole pool is created up front. SpawnCoinExplosion only moves and respawns these
		// coins.
		for (int i = 0; i < coins.Length; i++){
			GameObject tempGameObject = Instantiate(Resources.Load("Coin")) as GameObject;
			coins[i] = tempGameObject.GetComponent("Coin") as Coin;			
			coins[i].Init(this);			
		}
		coinArrayPos = 0;		
		// Passing coinBonusNumber + 1 yields exactly coinBonusNumber ring offsets, one per coin in
		// an explosion.
		coinsPositions = CreateVectorCircle(coinBonusNumber +1, 0.1f);

		playerBallChargers = (PlayerBallCharger[])FindObjectsOfType(typeof(PlayerBallCharger));


		manHoles = (ManHole[])FindObjectsOfType(typeof(ManHole));		
		for (int i = 0; i < manHoles.Length; i++){
			// Each manhole receives the whole array and its own index.
			manHoles[i].Init(manHoles, i);
		}


		ElectricPlate[] electricPlates = (ElectricPlate[])FindObjectsOfType(typeof(ElectricPlate));
		for (int i = 0; i < electricPlates.Length; i++){
			electricPlates[i].Init ();
		}		


		SwitchBall[] switchBalls = (SwitchBall[])FindObjectsOfType(typeof(SwitchBall));
		foreach (SwitchBall sb in switchBalls){
			sb.Init();
		}

		triggers = (Trigger[])FindObjectsOfType(typeof(Trigger));
		foreach (Trigger trig in triggers){
			trig.Init();
		}

		Door[] doors = (Door[])FindObjectsOfType(typeof(Door));
		foreach (Door door in doors){
			door.Init(this);
		}



		SwitchPressure[] switchPressures = (SwitchPressure[])FindObjectsOfType(typeof(SwitchPressure));
		foreach (SwitchPressure sp in switchPressures){
			sp.Init(this);
		}

		switchTimed = (SwitchTimed[])FindObjectsOfType(typeof(SwitchTimed));
		foreach (SwitchTimed swt in switchTimed){
			swt.Init();
		}


		LaserBeam[] laserBeams = (LaserBeam[])FindObjectsOfType(typeof(LaserBeam));
		foreach (LaserBeam lb in laserBeams){
			lb.Init();
		}

		TriggerDoors[] triggerDoors = (TriggerDoors[])FindObjectsOfType(typeof(TriggerDoors));
		foreach (TriggerDoors td in triggerDoors){
			td.Init();
		}

		enemySpawnerCounters = (EnemySpawnerCounter[])FindObjectsOfType(typeof(EnemySpawnerCounter));
		// Counters show the normal spawn budget, or the revenge total computed above.
		if (!gameControl.isRevengeMode){
			foreach (EnemySpawnerCounter tesc in enemySpawnerCounters){
				tesc.SetMyNumber(totalSpawnEnemies);
			}
		}
		else {
			foreach (EnemySpawnerCounter tesc in enemySpawnerCounters){
				tesc.SetMyNumber(totalEnemies);
			}
		}
		

		TokenGroup[] allTokenGroups = (TokenGroup[])GameObject.FindObjectsOfType(typeof(TokenGroup));
		foreach (TokenGroup tg in allTokenGroups){
			tg.Init();
		}

		GemGroup[] allGemGroups = (GemGroup[])GameObject.FindObjectsOfType(typeof(GemGroup));
		foreach (GemGroup gg in allGemGroups){
			gg.Init(gameControl.isRevengeMode);
		}

		MazeDoor[] allMazeDoors = (MazeDoor[])GameObject.FindObjectsOfType(typeof(MazeDoor));
		foreach (MazeDoor md in allMazeDoors){
			md.Init(gameControl);
		}

		Crate[] allCrates = (Crate[])GameObject.FindObjectsOfType(typeof(Crate));
		foreach (Crate c in allCrates){
			c.Init();
		}

		allButtons = (ButtonBase[])FindObjectsOfType(typeof(ButtonBase));



		recordTime = false;

		numCoinsCollected = 0;

		// Needs a scene object named HudGotCoinShockwave that has an FXFade component.
		coinShockwave = GameObject.Find ("HudGotCoinShockwave").GetComponent<FXFade>(); 		




		//Speech bubble
		GameObject tempGO = Instantiate (Resources.Load("SpeechBubbleInGame"), new Vector3(0,0,0), new Quaternion()) as GameObject;
		speechBubble = tempGO.GetComponent<SpeechBubbleInGame>();
		speechBubble.Init(false, gameControl.thePlayer.transform, new Vector3(0, 1.5f, 0));





		//Test
		if (numTokensInLevel != currentLevel.numTokens){
			print ("TOKEN MISMATCH: " + currentLevel.levelname + "... Expected: " + currentLevel.numTokens + " Actual Total: " + numTokensInLevel);
		}

		GameObject newFxLight = Instantiate(Resources.Load ("FxLight")) as GameObject;
		fxLight = newFxLight.GetComponent<FXLight>();

		// A pref value of 1 doubles coin pickups for this level.
		if (PlayerPrefs.GetInt("CoinMinter") == 1){
			print ("Player a has CoinMint");
			hasCoinMint = true;
		}
		

	}
	
	
	/// <summary>
	/// Activates the objective chosen by Init. If Init has not run by then, missionEnabled is still
	/// false and nothing is activated here.
	/// </summary>
	void Start () {
		if (missionEnabled == false){
			return;
		}
		ObjectiveList[objectiveListPos].ActivateMe();
		currentObjective = ObjectiveList[objectiveListPos];
	}
	
	
	
	void Update () {
		
		if (missionEnabled == false){
			return;
		}

		// Runs before the missionActive check, so path refreshes go on after the mission is
		// finished.
		CheckEnemyPaths();

		if (missionActive == false){
			return;
		}

		// CompletedMe returns early if it already ran, so calling it again here is harmless. The
		// index then moves on by one.
		if(currentObjective.isCompleted){
			currentObjective.CompletedMe();

			// A nonzero debugObjective jumps straight to that index after the first objective
			// completes, clears itself, and gives back player input.
			if (debugObjective != 0){
				if (objectiveListPos > 0){
					objectiveListPos = debugObjective;
					debugObjective = 0;
					Camera.main.GetComponent<GameControl>().thePlayer.SetInput(true);//Debug cheat
				}
				else {
					objectiveListPos++;
				}
			}
			else {
				objectiveListPos++;
			}

			// Example: with 3 objectives, finishing index 2 makes the index 3 and the mission
			// ends.
			if (objectiveListPos == ObjectiveList.Length){			
				FinishedMission();
				return;
			}
			
			currentObjective = ObjectiveList[objectiveListPos];
		}

		// An inactive objective waits while its delay counts down. A skipped objective activates
		// at once, and ActivateMe then completes it.
		if (currentObjective.isActive == false && currentObjective.isCompleted == false){
			if (currentObjective.delayBeforeMissionBegins > 0 && currentObjective.skipMe == false){				
				currentObjective.delayBeforeMissionBegins -= Time.deltaTime;
			}
			else {
				currentObjective.ActivateMe();
			}
		
		}

		// Each whole second adds one to timeTaken and shows par minus time taken; par 60 after 5
		// seconds shows 55. Any time past 1.0 is dropped when the timer resets.
		if (recordTime){
			timeTimer += Time.deltaTime;
			if (timeTimer >= 1.0f){
				timeTaken ++;
				guiControl.SetNewTime(timePar - timeTaken);
				timeTimer = 0.0f;
			}
		}
	}

	

	/// <summary>
	/// Restarts the one-enemy-per-frame path refresh in CheckEnemyPaths from the first enemy.
	/// </summary>
	internal void ForceEnemyPathUpdate(){
		gameControl.thePlayer.forcePathUpdate = true;
		enemyPathUpdateCounter = 0;
	}

	void FinishedMission(){
		missionActive = false;
		print ("finished mission");
	}
	
	/// <summary>
	/// Uses pooled enemy tokens in order; each call uses up one entry.
	/// </summary>
	internal void SpawnToken(Vector3 position){
		enemyTokens[enemyTokenArrayPos].transform.position = position;
		enemyTokens[enemyTokenArrayPos].Spawn();
		enemyTokenArrayPos++;
				
	}

	/// <summary>
	/// The index is moved back one so that, when the inserted objective completes, Update's
	/// increment returns to the interrupted objective. That objective is inactive and not
	/// completed, so it is activated again. Example: index 3 becomes 2, then 3 again.
	/// </summary>
	public void InsertDynamicObjective(Objective theObjective){
		print ("Inserting Dynamic Objective: " + theObjective.name);
		currentObjective.isActive = false;
		objectiveListPos--;		
		currentObjective = theObjective;		
		currentObjective.ActivateMe();
	}


	internal void PickedUpToken(Token whichToken){

		numTokensCollected++;
		guiControl.PickedUpToken(whichToken);

	}

	/// <summary>
	/// The index is set directly, so the next completion moves on from setMissionOrder. Without
	/// InitializeMission the objective is only marked active and its Init does not run.
	/// </summary>
	public void OverrideObjective(Objective theObjective, bool InitializeMission, int setMissionOrder){
		print ("Overriding current objective with: " + theObjective.name);
		currentObjective.isActive = false;
		currentObjective = theObjective;	
		
		currentObjective.UnPause();
		
		objectiveListPos = setMissionOrder;	

		if (InitializeMission){
			currentObjective.ActivateMe();
		}
		else {		
			currentObjective.isActive = true;
		}
		

	}

	internal void PickedUpGem(Gem whichGem){
		gemsCollected ++;
		guiControl.PickedUpGem(whichGem.transform.position, gemsCollected);

	}



	#region Enemy Destroying & Spawning

	internal void DestroyedEnemy(Enemy whichEnemy, bool respawn, bool spawnToken){

		// Outside revenge mode every respawn request goes to SpawnEnemy, which applies the spawn
		// budget.
		if (respawn){
			// In revenge mode an enemy respawns while it has revenge respawns left; its last death
			// counts towards the destroy-all objective, which must exist in the list.
			if (!gameControl.isRevengeMode || whichEnemy.revengeRespawns > 0){
				SpawnEnemy(whichEnemy);
			}
			else {
				destroyEnemyObjective.DestroyedEnemy();
			}
		}
		if (spawnToken){

			// Tokens are dropped only outside revenge mode, at ground height y 0 under the enemy.
			if (!gameControl.isRevengeMode){
				Vector3 tokenPosition = whichEnemy.transform.position;
				tokenPosition.y = 0;
				SpawnToken(tokenPosition);
			}
		}
		

		if (gameControl.isRevengeMode){
			guiControl.KilledRevengeEnemy();
		}


		// Every destroyed enemy flashes all lightning effects.
		FlashLightning();
	}

	EnemySpawnerRevenge GetBestEnemySpawner(){
		return GetBestEnemySpawner(enemySpawnerRevenge);
	}

	/// <summary>
	/// Picks a random spawner. When a living player exists and there are at least two spawners, the
	/// pick is redrawn until it differs from the spawner nearest the player, so enemies do not
	/// reappear beside them.
	/// </summary>
	EnemySpawnerRevenge GetBestEnemySpawner(EnemySpawnerRevenge[] spawnerList){

		if (spawnerList.Length == 0){
			return null;
		}

		int spawnNumber = UnityEngine.Random.Range(0, spawnerList.Length);

		if (thePlayer == null){
			return spawnerList[spawnNumber];
		}
		else if (thePlayer.isDead){
			return spawnerList[spawnNumber];
		}

		if (spawnerList.Length == 1){
			print ("YES!");
			return spawnerList[0];
		}

		// Distances are squared. A spawner whose squared distance is not below 10000 is never
		// marked nearest, so index 0 stays the default.
		float nearestDistance = 10000;
		int nearestSpawnPosition = 0;
		for (int i = 0 ; i < spawnerList.Length; i++){
			float tempDistance = (spawnerList[i].transform.position - thePlayer.transform.position).sqrMagnitude;

			if (tempDistance < nearestDistance){
				nearestSpawnPosition = i;
				nearestDistance = tempDistance;
			}

		}

		while (spawnNumber == nearestSpawnPosition){
			spawnNumber = UnityEngine.Random.Range(0, spawnerList.Length);
		}

		return spawnerList[spawnNumber];
	}


	internal void SpawnEnemy(Enemy whichEnemy){	
		SpawnEnemy(whichEnemy, null);
	}

	/// <summary>
	/// Outside revenge mode an enemy spawns while the budget allows or if it starts inactive. An
	/// enemy with noRespawning is spawned at most once through here. Counts change only when a
	/// spawner was found.
	/// </summary>
	internal void SpawnEnemy(Enemy whichEnemy, EnemySpawnerRevenge whichSpawner){
		if (!gameControl.isRevengeMode){			
			if (numSpawnedEnemies < totalSpawnEnemies || whichEnemy.startsInactive){
				bool spawnEnemy = true;
				if (whichEnemy.noRespawning == true && whichEnemy.numRespawns > 0){
					spawnEnemy = false;
				}
				if (enemySpawnerRevenge == null){
					spawnEnemy = false;
				}
				if (spawnEnemy){

					if (whichSpawner == null){
						if (whichEnemy.useCustomSpawnList){
							whichSpawner = GetBestEnemySpawner(whichEnemy.customSpawnerList);
						}
						else {
							whichSpawner = GetBestEnemySpawner();
						}
						
					}

					if (whichSpawner != null){
						whichSpawner.SpawnEnemy(whichEnemy);
						whichEnemy.numRespawns++;
						numSpawnedEnemies++;
						

					}
				}
			}
		}
		else {			
			// Revenge mode has no budget here; DestroyedEnemy's revengeRespawns check decides
			// whether an enemy returns.
			if(enemySpawnerRevenge != null){

				if (whichSpawner == null){
					if (whichEnemy.useCustomSpawnList){
						whichSpawner = GetBestEnemySpawner(whichEnemy.customSpawnerList);
					}
					else {
						whichSpawner = GetBestEnemySpawner();
					}
					
				}

				if (whichSpawner != null){
					whichSpawner.SpawnEnemy(whichEnemy);
					numSpawnedEnemies++;

				}
			}
		}		
	}

	/// <summary>
	/// Outside revenge mode counters show the remaining budget; with totalSpawnEnemies 10 and 4
	/// spawned they show 6. In revenge mode each call lowers the shown count by one.
	/// </summary>
	internal void UpdateEnemySpawnerCounters(){


		if (!gameControl.isRevengeMode){
			foreach (EnemySpawnerCounter tesc in enemySpawnerCounters){
				tesc.SetMyNumber(totalSpawnEnemies - numSpawnedEnemies);
			}
		}
		else {
			numRevengeSpawnsCount--;
			foreach (EnemySpawnerCounter tesc in enemySpawnerCounters){
				tesc.SetMyNumber(numRevengeSpawnsCount);
			}
		}
		
	}

	#endregion



	#region Get Coins

	/// <summary>
	/// Returns numPositions - 1 points evenly spaced on a flat circle of radius length. Example: 9
	/// and 0.1 give 8 points every 45 degrees, the first at (0.1, 0, 0).
	/// </summary>
	internal Vector3[] CreateVectorCircle(int numPositions, float length){
		Vector3[] newVectorCircle = new Vector3[numPositions -1];
		float tempRotation = 0f;
		for (int i = 0; i < (numPositions - 1); i++){
			float x = Mathf.Cos(tempRotation);			
			float z = Mathf.Sin(tempRotation);			
			newVectorCircle[i] = new Vector3(x, 0, z);
			newVectorCircle[i] *= length;
			tempRotation += 2*Mathf.PI / (numPositions -1) ;
		}
		return newVectorCircle;
	}

	internal void SpawnCoinExplosion(Vector3 position){
		SpawnCoinExplosion(position, false);
	}

	/// <summary>
	/// Does nothing once the player is dead. Coins are placed on the ring offsets at height 0.13
	/// and pushed outward along each offset.
	/// </summary>
	internal void SpawnCoinExplosion(Vector3 position, bool autoPickup){	

		if (thePlayer.isDead){
			return;
		}

		float fakeAutoPickupTime = 0.4f;

		Vector3 tempPosition = Vector3.zero;
		for (int i = 0; i < coinBonusNumber; i++){
			tempPosition = position + coinsPositions[i];
			tempPosition.y = 0.13f;
			coins[coinArrayPos].transform.position = tempPosition;
			
			if (autoPickup){
				coins[coinArrayPos].Spawn(coinsPositions[i].normalized, true, fakeAutoPickupTime);
				// Auto-pickup times are staggered: 0.4, 0.52, 0.64 and so on.
				fakeAutoPickupTime += 0.12f;
			}
			else {
				coins[coinArrayPos].Spawn(coinsPositions[i].normalized);
			}

			
			// The pool wraps, so more than 30 coins in a row reuse coins that may still be on
			// screen.
			coinArrayPos++;
			if (coinArrayPos == coins.Length){
				coinArrayPos = 0;
			}
		}
	}

	internal void PickedUpCoin(){

		coinShockwave.Activate();
		if (!hasCoinMint){
			numCoinsCollected++;
		}
		else {
			numCoinsCollected += 2;
		}
		
		guiControl.PickedUpCoin(numCoinsCollected);
	}

	#endregion


	internal void FlashLightning(){
		foreach (FXLightningStrike fxl in fxLightningStrikes){
			fxl.Activate();
		}
	}


	/// <summary>
	/// Refreshes at most one enemy path per frame, spreading the cost over enemyList.Length frames.
	/// </summary>
	void CheckEnemyPaths(){
		if (enemyPathUpdateCounter < enemyList.Length){
			enemyList[enemyPathUpdateCounter].ForceFindPath();			
			enemyPathUpdateCounter++;			
		}
	}
	

	internal void CloakedPlayer(){

		foreach (Enemy en in enemyList){
			en.PlayerInvisible(1);
		}
		
	}

	internal void SetSpawnerTime(float time){
		foreach (EnemySpawner spawner in enemySpawners){
			spawner.masterTimeBeforeSpawns = time;
		}

	}



	/// <summary>
	/// Shows the light only when running in the editor; otherwise the call does nothing.
	/// </summary>
	internal void TurnOnFXLight(Color color, float intensity, float time, Vector3 position){
		if (!isEditor){
			return;
		}
		fxLight.Activate(color, intensity, time, position);

	}


	//Cheats
	internal void CheatCompleteLevel(){
		currentObjective.CompletedMe();
		
		// Setting the index to Length - 2 makes Update's next increment select the last objective.
		// The player is then moved onto the MazeDoorExit object at ground height.
		objectiveListPos = ObjectiveList.Length - 2;

		Vector3 theDoorPosition = GameObject.Find("MazeDoorExit").transform.position;
		theDoorPosition.y = thePlayer.groundPosition;
		thePlayer.transform.position = theDoorPosition;
	}


	/// <summary>
	/// Orders enemies by name with string.CompareTo. Init and OnDrawGizmos both use this order, so
	/// revenge enemies are spawned and numbered the same way in both.
	/// </summary>
	Enemy[] SortEnemyList(Enemy[] parent){

		List<Component> temp = new List<Component>(parent);
		List<Enemy> enemeyList = temp.ConvertAll (c => (Enemy)c);
		enemeyList.Sort((a, b) => a.name.CompareTo(b.name));
		
		
		return enemeyList.ToArray();
	}


	/// <summary>
	/// Forwards the pause state to every button found during Init.
	/// </summary>
	internal void Pause(bool pauseOn){
		foreach (ButtonBase button in allButtons){
			button.Pause(pauseOn);
		}
	}


	/// <summary>
	/// Marks every tracked enemy inactive and calls SetState(false) on each.
	/// </summary>
	internal void DeactivateAllEnemies(){

		foreach (Enemy e in enemyList){
			e.isActive = false;
			e.SetState(false);
		}
	}

}
