/*
 * Lets queued enemies out through a door one at a time, using a per-spawner state machine driven
 * from Update. SpawnEnemy appends enemies to an array sized in Init from the mission manager's
 * total. While the spawner is idle, CheckSpawnQueue takes the next entry and resets every phase.
 * An active spawner waits out a delay, warms up, slides the door texture open, raises the enemy
 * from below, closes the door, then after an initialization phase activates the enemy and goes
 * idle again. While the door opens, OnTriggerStay pushes Player and Enemy layer objects out of the
 * doorway, and collisions move a spark effect to the contact point.
 */
using UnityEngine;

public class EnemySpawner : ObjectBase {
	#region attributes
	// Parts of EnemySpawner
	Vector3 positionToLerpUp;
	Vector3 positionToLerpDown;
	/// <summary>
	/// Half the door collider's depth along transform.forward, for example forward*1 for a size.z
	/// of 2; OnTriggerStay adds and subtracts it to find the two door faces.
	/// </summary>
	Vector3 offsetSize;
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
	Renderer myLight;

	FXFade mySparkEffect;
	#endregion

	#region queue
	/// <summary>
	/// Read index is currentEnemyPos and write index is spawnPosition; the queue holds work while
	/// they differ, and neither index wraps, so each slot is used once.
	/// </summary>
	Enemy[] spawnQueueEnemies;
	int spawnPosition = 0;
	#endregion

	#region timers
	GameControl gameControl;
	MissionManager missionManger;
	/// <summary>
	/// Copied into timeBeforeSpawns on every dequeue; with 20, the border lights up 20 seconds
	/// after an enemy is taken from the queue.
	/// </summary>
	public float masterTimeBeforeSpawns = 20f; // temp value
	float timeBeforeSpawns = 0;
	#endregion
	public bool skipWarmup;

	// Use this for initialization
	internal void Init () {
		gameControl = Camera.main.GetComponent<GameControl>();
		missionManger = gameControl.missionManager;

		borderObject = transform.FindChild("EnemySpawner").renderer;
		myMaterial = borderObject.sharedMaterial;
		myMaterialOn = (Material)Resources.Load("Materials/EnemySpawnerOn");

		myLight = transform.FindChild("EnemySpawnerLight").renderer;
		myLight.enabled = false;

		isOpeningLerp = 0.0f;
		isOpeningSpeed = 5f;

		isSpawningEnemySpeed = 4f;
		isSpawningEnemyLerp = 0.0f;

		doorMaterial = transform.FindChild("EnemySpawnerDoor").renderer.material;

		currentEnemyPos = 0;

		offsetSize = transform.forward; // same for both directions
		BoxCollider doorCollider = collider as BoxCollider;
		offsetSize *= doorCollider.size.z/2;

		// enemy initializing board
		isActive = false;
		isClosing = false;
		isClosingLerp = 0f;
		isClosingSpeed = 5f;
		isInitializingEnemy = false;
		isInitializingEnemyLerp = 0f;
		isInitializingEnemySpeed = .5f;

		isWarmingUp = false;
		isWarmingUpLerp = 0f;
		isWarmingUpSpeed = .5f;

		// Establish spawners spark effect
		GameObject tempFX = Instantiate(Resources.Load("EnemySpawnerSpark")) as GameObject;
		mySparkEffect = tempFX.GetComponent<FXFade>();

		// queue initialization
		spawnQueueEnemies = new Enemy[missionManger.totalSpawnEnemies] ;
		spawnPosition = 0;
	}

	internal void SetUpEnemy(){
		// Parks the enemy 10 units below; the spawning block later in the same Update moves it to
		// spawnStartPosition in that frame.
		currentEnemyToSpawn.transform.position = transform.position - new Vector3(0, 10, 0);
		currentEnemyToSpawn.transform.rotation = Quaternion.LookRotation(transform.forward);
		currentEnemyToSpawn.ActivateRender();
		currentEnemyToSpawn.SetupLineOfSightToFade();

		currentEnemyToSpawn.isDead = false;
		isSpawningEnemy = true;

		// finally, lerp the end positions for the enemy
		spawnEndPosition = transform.position;
		spawnStartPosition = transform.position;
		// Rise distance equals the enemy collider's height: a height of 2 starts the enemy 2 units
		// below the spawner and ends it at the spawner's position.
		spawnStartPosition.y -= (currentEnemyToSpawn.collider as BoxCollider).size.y;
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
				myLight.enabled = true;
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
				}
			}else{
				isOpening = true;
				isWarmingUp = false;
				missionManger.UpdateEnemySpawnerCounters();
			}
		}

		// Speed 5 opens the door in about 0.2 seconds; the lerp value is used directly as the
		// texture x offset.
		if(isOpening) {
			isOpeningLerp += Time.deltaTime * isOpeningSpeed;
			Vector2 tempScaleV = new Vector2(isOpeningLerp, 0);
			doorMaterial.SetTextureOffset("_MainTex", tempScaleV);
			// spawn enemy if we are 100% open
			if(isOpeningLerp >= 1f && isSpawningEnemy == false){
				isOpeningLerp = 1;
				isOpening = false; // stop opening
				// The collider stays solid while the enemy rises and returns to a trigger once the
				// door has closed.
				collider.isTrigger = false;
				SetUpEnemy();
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
			currentEnemyToSpawn.transform.position = Vector3.Lerp(spawnStartPosition, spawnEndPosition, isSpawningEnemyLerp);
		}

		if(isClosing){
			isClosingLerp += Time.deltaTime*isClosingSpeed;
			if(isClosingLerp >= 1){
				isClosingLerp = 1;
				isClosing = false;
				collider.isTrigger = true;
				currentEnemyToSpawn.ActivateCollision();

				isInitializingEnemy = true;

				borderObject.sharedMaterial = myMaterial;
				myLight.enabled = false;
			}

			// Offset runs from 1 back to 0, the reverse of opening.
			Vector2 tempScaleV = new Vector2(1-isClosingLerp, 0);
			doorMaterial.SetTextureOffset("_MainTex", tempScaleV);
		}

		// Speed .5 makes this a 2-second phase; line of sight fades in once, after 1 second, and
		// the enemy is activated only if it was not killed during the sequence.
		if(isInitializingEnemy){
			isInitializingEnemyLerp += Time.deltaTime*isInitializingEnemySpeed;
			if(isInitializingEnemyLerp >= 1){
				isInitializingEnemy = false;
				isInitializingEnemyLerp = 1;
				if(currentEnemyToSpawn.isDead == false)
					currentEnemyToSpawn.Activate();
				
				// Going idle lets the next Update dequeue the following enemy.
				isActive = false;
			}
			if(isInitializingEnemyLerp > .5f && hasActivatedLineOfSight == false){
				hasActivatedLineOfSight = true;
				currentEnemyToSpawn.FadeInLineOfSight();
			}
		}
	}

	/// <summary>
	/// The new entry is picked up on the spawner's next idle Update.
	/// </summary>
	internal void SpawnEnemy(Enemy whichEnemy){
		spawnQueueEnemies[spawnPosition] = whichEnemy;
		spawnPosition ++;
	}

	void CheckSpawnQueue(){
		// if there is an enemy in the queue
		if(currentEnemyPos != spawnPosition){
			// add it to the spawner activate it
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

	// push objects out of the doorway while it opens
	void OnTriggerStay(Collider other) {
		if(isOpening == true){
			// Player || Enemy 
			if(other.gameObject.layer == 11 || other.gameObject.layer == 15){

				positionToLerpDown = transform.position - offsetSize;
				positionToLerpUp = transform.position + offsetSize;

				Vector3 positionToPush = positionToLerpUp;
				float halfSize = other.bounds.size.z/2;

				if((other.transform.position - positionToLerpUp).sqrMagnitude < (other.transform.position - positionToLerpDown).sqrMagnitude) {
					positionToPush = positionToLerpUp;
					positionToPush += transform.forward * halfSize;
				}else{            
					positionToPush = positionToLerpDown;
					positionToPush -= transform.forward * halfSize;
				}

				positionToPush.y = other.transform.position.y;
				other.transform.position = Vector3.Lerp(other.transform.position, positionToPush, isOpeningLerp);

				if(other.CompareTag("PlayerBall")){
					// Horizontal velocity of length 1.5 from the push target toward the spawner
					// centre, applied only when the ball is moving slower than that.
					Vector3 tempVel = transform.position - positionToPush;
					tempVel.y = 0;
					tempVel.Normalize();
					tempVel *= 1.5f;

					if(other.rigidbody.velocity.sqrMagnitude < tempVel.sqrMagnitude){
						other.rigidbody.velocity = tempVel;
					}
				}
				if(other.CompareTag("Enemy")){
					other.GetComponent<Enemy>().InitializeWait(3f);
				}
			}
		}
	}
	
	void OnCollisionEnter(Collision collision) {
		// Only the first contact point is used.
		mySparkEffect.transform.position = collision.contacts[0].point;
		mySparkEffect.Activate();
	}
}
