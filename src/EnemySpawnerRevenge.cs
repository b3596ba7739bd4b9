/*
 * Runs the same queued open, rise, close and initialize sequence as EnemySpawner, with some
 * differences. The queue size comes from Init's argument, and the enemy travels between two child
 * marker positions while facing backward. The light is the border's second material, switched by
 * texture offset, and door effects and a spawn sound play. There is no doorway pushing, random
 * waypoints can be picked, and revengeRespawns is decremented after each spawn.
 */
using UnityEngine;

public class EnemySpawnerRevenge : ObjectBase {
	#region attributes
	// Parts of EnemySpawner
	Vector3 positionToLerpUp;
	Vector3 positionToLerpDown;
	Material doorMaterial;

	Enemy currentEnemyToSpawn ;
	internal int currentEnemyPos = 0; // where in the queue are we?

	// booleans
	bool isOpening = false;
	bool isSpawningEnemy = false;
	bool isClosing = false;
	bool isActive = false;
	bool isInitializingEnemy = false;
	bool isWarmingUp = false;
	bool hasActivatedLineOfSight = false;

	// lerps
	float isOpeningLerp = 0.0f; // 0 = closed, 1 = open
	float isClosingLerp = 0.0f;
	float isSpawningEnemyLerp = 0.0f;
	float isInitializingEnemyLerp = 0f;
	float isWarmingUpLerp = 0f;

	// speeds
	float isOpeningSpeed;
	float isClosingSpeed;
	float isSpawningEnemySpeed;
	float isInitializingEnemySpeed;
	float isWarmingUpSpeed;

	// initial and final enemy position 
	Vector3 spawnStartPosition;
	Vector3 spawnEndPosition;

	// Color transitions
	Material myMaterial;
	Material myMaterialOn;
	Renderer borderObject;
	Material myLight;
	#endregion
	#region queue
	Enemy[] spawnQueueEnemies;
	int spawnPosition = 0;
	#endregion

	#region timers
	GameControl gameControl;
	MissionManager missionManger;
	/// <summary>
	/// One-second delay between dequeuing an enemy and lighting up the border.
	/// </summary>
	float masterTimeBeforeSpawns = 1f; // temp value
	float timeBeforeSpawns = 0;
	#endregion
	public bool skipWarmup;

	AudioControl audioControl;

	FXFade enemySpawnerDoorFX;

	/// <summary>
	/// Draws the start marker in green and the end marker in red, with a line between them.
	/// </summary>
	void OnDrawGizmos () {
    Gizmos.color = Color.green;
    Gizmos.DrawCube (transform.FindChild("SpawnPositionStart").position, Vector3.one*.1f);
    Gizmos.color = Color.red;
    Gizmos.DrawCube (transform.FindChild("SpawnPositionEnd").position, Vector3.one*.1f);
    Gizmos.DrawLine (transform.FindChild("SpawnPositionStart").position, transform.FindChild("SpawnPositionEnd").position);
  }

	// Use this for initialization
	internal void Init (int totalSpawnEnemies) {
		gameControl = Camera.main.GetComponent<GameControl>();
		audioControl = gameControl.GetAudioControl();
		missionManger = gameControl.missionManager;

		borderObject = transform.FindChild("EnemySpawner").renderer;
		myMaterial = borderObject.sharedMaterial;
		myMaterialOn = (Material)Resources.Load("Materials/EnemySpawnerOn");

		// Offset x of .5 shows the lit state and 0 the unlit state.
		myLight = transform.FindChild("EnemySpawner").renderer.materials[1];

		isOpeningLerp = 0.0f;
		isOpeningSpeed = 5f;

		isSpawningEnemySpeed = 4f;
		isSpawningEnemyLerp = 0.0f;

		doorMaterial = transform.FindChild("EnemySpawnerDoor").renderer.material;

		currentEnemyPos = 0;

		// enemy initializing board
		isActive = false;
		isClosing = false;
		isClosingLerp = 0f;
		isClosingSpeed = 5f;
		isInitializingEnemy = false;
		isInitializingEnemyLerp = 0f;
		// Speed 1 makes initialization last 1 second, with line of sight fading in after half a
		// second.
		isInitializingEnemySpeed = 1f;

		isWarmingUp = false;
		isWarmingUpLerp = 0f;
		// Speed 10 makes the warm-up last 0.1 seconds.
		isWarmingUpSpeed = 10f;

		// queue initialization
		spawnQueueEnemies = new Enemy[totalSpawnEnemies] ;
		spawnPosition = 0;

		spawnStartPosition = transform.FindChild("SpawnPositionStart").position;
		spawnEndPosition = transform.FindChild("SpawnPositionEnd").position;

		// FX
		enemySpawnerDoorFX = transform.FindChild("EnemySpawnerDoorFX").GetComponent<FXFade>();
	}

	internal void SetUpEnemy(){
		currentEnemyToSpawn.transform.position = transform.position - new Vector3(0, 10, 0);
		currentEnemyToSpawn.transform.rotation = Quaternion.LookRotation(transform.forward*-1);
		currentEnemyToSpawn.ActivateRender();
		currentEnemyToSpawn.SetupLineOfSightToFade();

		currentEnemyToSpawn.isDead = false;
		isSpawningEnemy = true;
	}
	
	// Update is called once per frame
	void Update () {
		if(isActive == false){
			// As we know, only one enemy can be spawned at a time per spawner
			// hence, we need to queue them up
			CheckSpawnQueue();
			return;
		}

		// Spawning time
		if(timeBeforeSpawns > 0f){
			timeBeforeSpawns -= Time.deltaTime;
			if(timeBeforeSpawns <= 0f){
				borderObject.sharedMaterial = myMaterialOn;
				myLight.SetTextureOffset("_MainTex", new Vector2(.5f, 0));
			}
			return;
		}

		// Warming up time
		if(isWarmingUp){
			if(skipWarmup == false){
				isWarmingUpLerp += Time.deltaTime * isWarmingUpSpeed;
				if(isWarmingUpLerp >= 1){
					isWarmingUpLerp = 1;
					isOpening = true;
					isWarmingUp = false;

					missionManger.UpdateEnemySpawnerCounters();
					audioControl.PlaySound(AudioAsset.enemySpawn);
				}
			}else{
				isOpening = true;
				isWarmingUp = false;

				missionManger.UpdateEnemySpawnerCounters();
				audioControl.PlaySound(AudioAsset.enemySpawn);
			}
		}

		if(isOpening) {
			isOpeningLerp += Time.deltaTime * isOpeningSpeed;
			Vector2 tempScaleV = new Vector2(isOpeningLerp, 0);
			doorMaterial.SetTextureOffset("_MainTex", tempScaleV);
			
			// The door effect plays on reaching full open; the enemy is set up only when none is
			// already rising.
			if(isOpeningLerp >= 1f){
				enemySpawnerDoorFX.Activate();
				
				if(isSpawningEnemy == false){
					isOpeningLerp = 1;
					isOpening = false; // stop opening
					SetUpEnemy();
				}
			}
		}

		// spawn enemy
		if(isSpawningEnemy){
			isSpawningEnemyLerp += Time.deltaTime * isSpawningEnemySpeed;
			if(isSpawningEnemyLerp >= 1){
				isSpawningEnemyLerp = 1;
				isSpawningEnemy = false;
				isClosing = true;
				isClosingLerp = 0f;
			}
			// Travels between the SpawnPositionStart and SpawnPositionEnd child positions read in
			// Init.
			currentEnemyToSpawn.transform.position = Vector3.Lerp(spawnStartPosition, spawnEndPosition, isSpawningEnemyLerp);
		}

		if(isClosing){
			isClosingLerp += Time.deltaTime*isClosingSpeed;
			if(isClosingLerp >= 1){
				isClosingLerp = 1;
				isClosing = false;
				
				currentEnemyToSpawn.ActivateCollision();
				isInitializingEnemy = true;
				
				borderObject.sharedMaterial = myMaterial;
				myLight.SetTextureOffset("_MainTex", new Vector2(0, 0));
			}

			Vector2 tempScaleV = new Vector2(1-isClosingLerp, 0);
			doorMaterial.SetTextureOffset("_MainTex", tempScaleV);
		}

		if(isInitializingEnemy){
			isInitializingEnemyLerp += Time.deltaTime*isInitializingEnemySpeed;
			if(isInitializingEnemyLerp >= 1){
				isInitializingEnemy = false;
				isInitializingEnemyLerp = 1;

				if(currentEnemyToSpawn.pickRandomWaypoint == true)
					currentEnemyToSpawn.GetRandomWaypoint();
				if(currentEnemyToSpawn.isDead == false){
					currentEnemyToSpawn.Activate();
				}
				// Decremented whether or not the enemy survived the sequence.
				currentEnemyToSpawn.revengeRespawns -- ;
				isActive = false;
			}

			// Dead enemies skip the line-of-sight fade.
			if(currentEnemyToSpawn.isDead == false && isInitializingEnemyLerp > .5f && hasActivatedLineOfSight == false){
				hasActivatedLineOfSight = true;
				currentEnemyToSpawn.FadeInLineOfSight();
			}
		}
	}

	internal void SpawnEnemy(Enemy whichEnemy){
		spawnQueueEnemies[spawnPosition] = whichEnemy;
		spawnPosition ++;
	}
	
	void CheckSpawnQueue(){
		// if there is an enemy in the queue
		if(currentEnemyPos != spawnPosition){
			// add it to the spawner and activate it
			currentEnemyToSpawn = spawnQueueEnemies[currentEnemyPos];
			currentEnemyPos ++;

			// volver a activar el spawner...
			isWarmingUp = true;
			isWarmingUpLerp = 0f;
			isOpeningLerp = 0f;
			isOpening = false;
			isClosingLerp = 0f;
			isClosing = false;
			isSpawningEnemy = false;
			isSpawningEnemyLerp = 0f;
			isInitializingEnemyLerp = 0f;
			isInitializingEnemy = false;

			isActive = true;

			timeBeforeSpawns = masterTimeBeforeSpawns;
			
			// ya se revelo la linea de vista
			hasActivatedLineOfSight = false;
		}
	}
}
