/*
 * Drives an enemy that walks a grid path to the nearest waypoint, turns to one of that waypoint's
 * preset bounce directions, then launches itself physically along that heading until it hits
 * something or six seconds pass. UpdateBehaviour picks the mode each frame from the goToWaypoint,
 * findNewBounceDirection and waitTime flags. FollowPath, FindBounceDirection and Bounce each flip
 * those flags to hand control to the next stage. Fields ending in 0 hold last frame's value and
 * are written at the end of Update, so stages can react only on the frame a flag changes.
 */
using UnityEngine;

public class EnemyBouncer : Enemy
{
	private Renderer electricShocker;
	private ParticleEmitter electricEmitter;
	private FXFade enemyDroneShock;

	private bool goToWaypoint = true;
	/// <summary>
	/// Previous frame's goToWaypoint; FollowPath compares the two so the tried-waypoint list is
	/// reset only on the frame walking resumes.
	/// </summary>
	bool goToWaypoint0 = false;
	private bool findNewBounceDirection = false;
	/// <summary>
	/// Set false by FollowPath when a walk ends, so FindBounceDirection picks a heading once and
	/// then sets this true to stop the pick repeating during the turn.
	/// </summary>
	bool findNewBounceDirection0 = false;
	private int myCurrentWaypointGoal = 0;
	/// <summary>
	/// One flag per waypoint node already chosen as a goal in the current search, so FollowPath
	/// moves on to the next nearest one after a failed or stuck attempt.
	/// </summary>
	private bool[] testedWaypoints;
	private int numWaypointsTested = 0;
	/// <summary>
	/// Turn progress from 0 to 1; at rotateToDirectionSpeed 4 per second the turn toward
	/// bounceDirection takes a quarter second.
	/// </summary>
	private float rotateToDirectionTimer;
	private float rotateToDirectionSpeed;
	private Quaternion bounceDirection;
	private Quaternion startRotation;
	private float bounceTimer;
	/// <summary>
	/// Cleared when the turn finishes, so the first Bounce call launches the rigidbody and starts
	/// the bounce timers.
	/// </summary>
	private bool initializeBouncing = false;
	private bool hasCollidedWithSomething = false;
	/// <summary>
	/// Ramps from 0 to 1 at afterCollisionSpeed per second once a bounce ends; at 0.5 that is a
	/// two-second coast before walking resumes.
	/// </summary>
	private float afterCollisionTimer;
	private float afterCollisionSpeed;
	/// <summary>
	/// Longest a bounce lasts in seconds; when it runs out Bounce acts as if a collision happened.
	/// </summary>
	private float timeInBounceState = 6f;
	private float timerInBounceState;
	private Renderer mainRender;

	private void Awake()
	{
		mySpeed = 0.72f;
		myTurnSpeed = 5f;

		GameObject myShadowObject = (GameObject)GameObject.Instantiate(Resources.Load("EnemyBouncerShadow"), transform.position, transform.rotation);
		myShadow = myShadowObject.GetComponent<PlayerShadow>();
		myShadow.myParent = transform;
		myShadow.SetState(false);

		GameObject gameObjectExplosion = (GameObject)GameObject.Instantiate(Resources.Load("ExplosionGroup"), transform.position, transform.rotation);
		explosionGroup  = gameObjectExplosion.GetComponent<FXTrigger>();

		myAnimationNode = transform.FindChild("EnemyBouncer").GetComponent<Animation>();
		mainRender = myAnimationNode.transform.FindChild("EnemyBouncer").renderer;
		electricShocker = mainRender.transform.FindChild("EnemyBouncerElectric").renderer;
		GameObject gameObjectDroneShock = (GameObject)GameObject.Instantiate(Resources.Load("EnemyDroneShock"),new Vector3(-20, 0, 0), Quaternion.Euler(-90, 0, 0));
		enemyDroneShock = gameObjectDroneShock.GetComponent<FXFade>();
		electricEmitter = electricShocker.transform.FindChild("EnemyDroneElectricParticles").GetComponent<ParticleEmitter>();

		gridAABB = new Int2[] { new Int2(-1, -1), new Int2(-1, -1) };

		animationState = EnemyAnimationState.MOVE;
		animationState0 = EnemyAnimationState.NULL;

		directionNode = transform;

		LostWaypoint[] waypoints = (LostWaypoint[])GameObject.FindObjectsOfType(typeof(LostWaypoint));
		// One slot more than there are LostWaypoint objects; the last slot repeats the first
		// position.
		lostWaypoints = new Vector3[waypoints.Length + 1];
		for (int i = 0; i < waypoints.Length; i++)
		{
			lostWaypoints[i] = waypoints[i].transform.position;
		}
		lostWaypoints[lostWaypoints.Length - 1] = lostWaypoints[0];

		GameObject explode = (GameObject)GameObject.Instantiate(Resources.Load("FrostExplode"));
		frozenExplosion = explode.GetComponent<FXTrigger>();

		GameObject myFreezeShadowObject = (GameObject)GameObject.Instantiate(Resources.Load("PlayerBallFreezeShadow"), transform.position, Quaternion.Euler(0, 0, 0));
		myFreezeShadow = myFreezeShadowObject.GetComponent<BallFrostShadow>();
		myFreezeShadow.myParent = transform;
		myFreezeShadow.SetState(false);
		freezeFloppers = GetComponentsInChildren<FXMaterialFlopper>();

		// With no filter layers set, layer 1 is used. Each entry sets one bit, so entries 1 and 3
		// give 2 | 8 = 10, ORed onto whatever filterFlags already held.
		if (publicfilterFlags.Length == 0)
		{
			publicfilterFlags = new int[] { 1 };
		}
		for (int i = 0; i < publicfilterFlags.Length; i++)
		{
			filterFlags = (filterFlags | (1 << publicfilterFlags[i]));
		}

		goToWaypoint = true;
		findNewBounceDirection = false;
		bounceDirection = Quaternion.LookRotation(new Vector3(1, 0, 0));
		rotateToDirectionTimer = 0;
		rotateToDirectionSpeed = 4;

		afterCollisionTimer = 0f;
		afterCollisionSpeed = 0.5f;

		// Seconds the enemy may stand still while path following before CheckStuck forces a new
		// path search.
		stuckTest = 3f;
		stuckTestTimer = stuckTest;
	}

	public override void Init()
	{
		gameControl = Camera.main.GetComponent<GameControl>();
		audioControl = gameControl.GetAudioControl();
		missionManager = gameControl.missionManager;
		thePlayer = gameControl.thePlayer;
		pathGrid = gameControl.pathGrid;

		isFrozen = false;
		isFrozenTimer = 0f;

		// Sized from the waypoint path, so myWaypointPath must be assigned before Init runs.
		testedWaypoints = new bool[myWaypointPath.waypointNodes.Length];

	}

	/// <summary>
	/// Resets rigidbody motion, path and mode flags so a reactivated enemy starts again by walking
	/// to a waypoint.
	/// </summary>
	public override void Activate()
	{
		myCurrentWaypointNode = startWaypointNode;
		rigidbody.velocity = Vector3.zero;
		rigidbody.angularVelocity = Vector3.zero;
		myPath = new PathData();
		Vector3 translate = transform.position;
		groundPosition = 0.01f;
		translate.y = groundPosition;
		isActive = true;
		isDead = false;
		myShadow.SetState(true);
		goToWaypoint = true;
		findNewBounceDirection = false;
		bounceDirection = Quaternion.LookRotation(new Vector3(1, 0, 0));
		rotateToDirectionTimer = 0;
		afterCollisionTimer = 0f;
		stuckTestTimer = stuckTest;
	}

	private void Update()
	{
		// Guards run in order dead, paused, inactive, frozen; a frozen enemy runs only
		// UpdateFrozen and skips every stage, the stuck check and animation.
		if (isDead)
		{
			return;
		}

		if (isPaused)
		{
			return;
		}

		if (!isActive)
		{
			return;
		}

		if (isFrozen)
		{
			UpdateFrozen();
			return;
		}

		// Behaviour is chosen before any stage runs, so a flag a stage changes takes effect on the
		// next frame.
		UpdateBehaviour();

		if (currentBehviour == EnemyBehaviour.FOLLOWPATH)
		{
			FollowPath();
		}

		if (currentBehviour == EnemyBehaviour.SCAN)
		{
			FindBounceDirection();
		}

		if (currentBehviour == EnemyBehaviour.SHOOTPLAYER)
		{
			Bounce();
		}

		if (currentBehviour == EnemyBehaviour.WAIT)
		{
			Wait();
		}

		// Outside the bounce the enemy moves by setting transform.position, so leftover velocity
		// and spin are cleared to stop drift.
		if(currentBehviour != EnemyBehaviour.SHOOTPLAYER)
		{
			rigidbody.velocity = Vector3.zero;
			rigidbody.angularVelocity = Vector3.zero;
		}

		CheckStuck();

		UpdateAnimation();
		UpdateAudio();

		// Saved last so next frame's edge checks in FollowPath, UpdateAudio, UpdateAnimation and
		// CheckStuck compare against this frame.
		currentBehaviour0 = currentBehviour;
		position0 = transform.position;
		animationState0 = animationState;
		goToWaypoint0 = goToWaypoint;
	}

	protected override void CheckStuck()
	{
		// Squared distance since last frame; below 0.000001, that is under 0.001 units, counts as
		// standing still.
		distanceMoved = (transform.position - position0).sqrMagnitude;

		if (currentBehviour == EnemyBehaviour.FOLLOWPATH)
		{
			if (distanceMoved > 0.000001f)
			{
				stuckTestTimer = stuckTest;
			}
			else
			{
				stuckTestTimer -= Time.deltaTime;

				// After three still seconds the timer stays at or below zero, so ForceFindPath is
				// called every still frame until movement refills it.
				if (stuckTestTimer <= 0f)
				{
					DrawAABB(collider.bounds, Color.red);
					ForceFindPath();
				}
			}
		}
		else
		{
			// Any other mode refills the timer, so waiting or bouncing never counts as stuck.
			stuckTestTimer = stuckTest;
		}
	}

	protected override void UpdateAudio()
	{
		audioMoveTimer -= Time.deltaTime;
		if (audioMoveTimer <= 0)
		{
			// The move sound repeats at random intervals of 5 to 10 seconds.
			audioMoveTimer = 5f + Random.Range(0f, 5);
			audioControl.PlaySound(AudioAsset.robotMove, 0.4f, Random.Range(0.8f, 1f), -1);
		}
		// Plays once, on the frame the enemy leaves the bounce mode.
		if (currentBehviour != EnemyBehaviour.SHOOTPLAYER && currentBehaviour0 == EnemyBehaviour.SHOOTPLAYER)
			audioControl.PlaySound(AudioAsset.robotLostPlayer, 0.15f, Random.Range(0.8f, 1f), 0);
	}

	void Bounce()
	{
		//Just run stright until you hit something
		//Run for X seconds then returen back to the next waypoint
		if (!initializeBouncing)
		{
			initializeBouncing = true;
			rigidbody.drag = 0;
			// Launched along its current facing at 4 units per second with no drag;
			// FindBounceDirection has already turned it toward the chosen heading.
			rigidbody.velocity = transform.forward * 4f;
			hasCollidedWithSomething = false;
			afterCollisionTimer = 0f;

			forcedAnimation = EnemyAnimationState.ATTACK;
			forcedAnimationTime = 0.5f;

			timerInBounceState = timeInBounceState;

			audioControl.PlaySound(AudioAsset.robotBounceStart, 1f, Random.Range(0.75f, 1.25f), 0);
		}

		timerInBounceState -= Time.deltaTime;
		if(timerInBounceState <= 0f)
		{
			hasCollidedWithSomething = true;
		}

		if (hasCollidedWithSomething)
		{
			afterCollisionTimer += Time.deltaTime * afterCollisionSpeed;
			// At 0.5 per second this takes two seconds; then walking resumes behind a one-second
			// wait, since UpdateBehaviour lets waitTime override the mode.
			if (afterCollisionTimer >= 1f)
			{
				afterCollisionTimer = 1f;
				goToWaypoint = true;
				waitTime = 1f;
			}
		}
	}

	private bool IsOppositeDirection(int newDirection, int otherDirection)
	{
		return false;
	}

	void FindBounceDirection()
	{
		// Runs once per arrival at a waypoint. The node's bounceDirections array must not be
		// empty, or indexing it fails.
		if (findNewBounceDirection && !findNewBounceDirection0)
		{
			findNewBounceDirection0 = true;
			rotateToDirectionTimer = 0f;
			//Look for a bounce direction that does not hit anything else but the floor
			int findStartDirection = Random.Range(0, myWaypointPath.waypointNodes[myCurrentWaypointNode].bounceDirections.Length);
			Vector3 newDirection = myWaypointPath.waypointNodes[myCurrentWaypointNode].bounceDirections[findStartDirection];
			bounceDirection = Quaternion.LookRotation(newDirection);
			int layerMask = (1 << 15); //Enemy layer
			Vector3 pos = transform.position + new Vector3(0f, 0.2f, 0f);
			// A 20-unit ray from 0.2 above the enemy tests the random direction against the enemy
			// layer only; on any hit the next direction in the array is used, wrapping to index 0,
			// without a second test.
			RaycastHit[] hits = Physics.RaycastAll(pos, newDirection, 20f, layerMask);
			if (hits.Length != 0)
			{
				findStartDirection++;
				if (findStartDirection == myWaypointPath.waypointNodes[myCurrentWaypointNode].bounceDirections.Length)
					findStartDirection = 0;
				newDirection = myWaypointPath.waypointNodes[myCurrentWaypointNode].bounceDirections[findStartDirection];
				bounceDirection = Quaternion.LookRotation(newDirection);
			}
			startRotation = transform.rotation;
		}

		if (rotateToDirectionTimer < 1f)
		{
			rotateToDirectionTimer += Time.deltaTime * rotateToDirectionSpeed;
			// The turn ends after 1 / rotateToDirectionSpeed seconds; clearing initializeBouncing
			// makes the next Bounce call launch, and the 0.2-second wait falls between turn and
			// launch.
			if (rotateToDirectionTimer >= 1f)
			{
				rotateToDirectionTimer = 1f;
				findNewBounceDirection = false;
				initializeBouncing = false;
				waitTime = 0.2f;
			}

			transform.rotation = Quaternion.Lerp(startRotation, bounceDirection, rotateToDirectionTimer);
		}

		Debug.DrawLine(transform.position, myWaypointPath.waypointNodes[myCurrentWaypointNode].transform.position, Color.yellow);

	}

	protected override void FollowPath()
	{

		//PathFind to next goal

		if (myPath == null)
		{
			return;
		}

		// On the first frame of a new walk every waypoint becomes eligible again.
		if (goToWaypoint && !goToWaypoint0)
		{
			testedWaypoints = new bool[myWaypointPath.waypointNodes.Length];
			numWaypointsTested = 0;
		}

		if ((myPath.goalPath.Length == 0) || forcePathFind)
		{
			// Once every waypoint has been tried the list is cleared and the search retries next
			// frame.
			if (numWaypointsTested == myWaypointPath.waypointNodes.Length)
			{
				testedWaypoints = new bool[myWaypointPath.waypointNodes.Length];
				numWaypointsTested = 0;
				return;
			}

			// Only untried waypoints closer than 100 units (10000 squared) qualify, and the
			// nearest wins; if none does the node stays -1 and nothing moves this frame.
			float sqrMag = 10000f;
			myCurrentWaypointNode = -1;

			for (int i = 0; i < myWaypointPath.waypointNodes.Length; i++)
			{
				if (testedWaypoints[i])
				{
					continue;
				}
				float temp = (myWaypointPath.waypointNodes[i].transform.position - transform.position).sqrMagnitude;
				if (temp < sqrMag)
				{
					myCurrentWaypointNode = i;
					sqrMag = temp;
				}
			}

			if (myCurrentWaypointNode == -1)
				return;

			testedWaypoints[myCurrentWaypointNode] = true;
			numWaypointsTested++;

			pathGrid.FindPath(ref myPath, transform.position, myWaypointPath.waypointNodes[myCurrentWaypointNode].transform.position, filterFlags, oversizedEnemy);
			forcePathFind = false;
			// The walk starts at index Length-2 and counts down to 0, so the last goalPath entry
			// is never walked to; a path of one point or none is discarded, its waypoint still
			// marked as tried.
			if (myPath.goalPath.Length > 1)
			{
				pathPosition = myPath.goalPath.Length - 2;
			}
			else
			{
				myPath.ResetMe();
				pathPosition = 0;
			}
		}

		CheckPathForEnemy();

		if (myPath.goalPath.Length == 0)
		{
			return;
		}

		pathGrid.DrawPath(myPath.goalPath);

		hasSkippedWaypoint = false;

		//This code runs until we have reached every goal on the pathfinding node
		Vector3 lookPosition = myPath.goalPath[pathPosition];

		lookPosition.y = groundPosition;

		Vector3 myTransPosition = transform.position;
		myTransPosition.y = groundPosition;
		// Steps toward the current point on the ground plane at mySpeed per second; at 0.72 and 60
		// frames per second that is about 0.012 units.
		Vector3 dirLook = lookPosition - myTransPosition;
		dirLook.Normalize();
		dirLook *= mySpeed * Time.deltaTime;

		CheckTurn(dirLook);

		transform.position = myTransPosition + dirLook;

		// Within 0.1 units (0.01 squared) the next point becomes the target; passing index 0 ends
		// the walk and starts a bounce-direction scan.
		if ((transform.position - lookPosition).sqrMagnitude < 0.01f)
		{
			pathPosition--;
			if (pathPosition < 0)
			{
				myPath.ResetMe();
				goToWaypoint = false;
				findNewBounceDirection = true;
				findNewBounceDirection0 = false;
			}
			return;
		}
	}

	protected override void UpdateBehaviour()
	{
		// Path following is the default, scan or bounce replaces it when not walking to a
		// waypoint, and any positive waitTime overrides all of them.
		currentBehviour = EnemyBehaviour.FOLLOWPATH;
		if (!goToWaypoint)
		{
			if (findNewBounceDirection)
				currentBehviour = EnemyBehaviour.SCAN;
			else
				currentBehviour = EnemyBehaviour.SHOOTPLAYER;
		}
		if (waitTime > 0f)
		{
			currentBehviour = EnemyBehaviour.WAIT;
		}
	}

	void OnCollisionEnter(Collision collision)
	{
		if (isFrozen)
		{
			return;
		}

		// Only the first layer 9 or 15 hit of a bounce counts: it plays the shock effect, adds a
		// random spin of up to 3 radians per second about the vertical axis, and sets drag 0.3 so
		// the enemy slows during the coast.
		if (!hasCollidedWithSomething)
		{
			if (!goToWaypoint)
			{
				if (collision.collider.gameObject.layer == 9 || collision.collider.gameObject.layer == 15)
				{
					enemyDroneShock.transform.position = transform.position + new Vector3(0, 0.15f, 0f);
					enemyDroneShock.Activate();

					hasCollidedWithSomething = true;
					rigidbody.angularVelocity = new Vector3(0f, Random.Range(-3f, 3f), 0f);
					rigidbody.drag = 0.3f;

					forcedAnimation = EnemyAnimationState.HIT;
					forcedAnimationTime = 0.5f;

					audioControl.PlaySound(AudioAsset.robotBounceHit, 1f, Random.Range(0.7f, 1f), 0);
				}
			}
		}

		// Crates on layer 9 are hit on every contact during the bounce, not only the first.
		if (currentBehviour == EnemyBehaviour.SHOOTPLAYER)
		{
			if (collision.collider.gameObject.layer == 9)//drone colliding with a crate
			{
				Crate myCrate = collision.collider.GetComponent<Crate>();
				if (myCrate)
				{
					myCrate.HitMe(false);
				}
			}
		}

		// Contact with a living player on layer 11 kills the player in any mode, including while
		// walking, and turns the electric effect off.
		if (collision.collider.gameObject.layer == 11)
		{
			if (!thePlayer.isDead)
			{
				enemyDroneShock.transform.position = transform.position + new Vector3(0, 0.15f, 0);
				enemyDroneShock.Activate();

				InitializeWait(2);
				thePlayer.KillMe(transform.position, 1, EnemyType.Bounce);

				electricShocker.enabled = false;
				electricEmitter.emit = false;

				forcedAnimation = EnemyAnimationState.ATTACK;
				forcedAnimationTime = 1f;
			}
		}
	}

	internal override void SetState(bool on)
	{
		// Every child renderer and collider is toggled together, so a hidden enemy cannot be
		// collided with.
		Renderer[] componentsInChildren = GetComponentsInChildren<Renderer>();
		foreach (Renderer renderer in componentsInChildren)
		{
			renderer.enabled = on;
		}
		Collider[] collidersInChildren = GetComponentsInChildren<Collider>();
		foreach (Collider collider in collidersInChildren)
		{
			collider.enabled = on;
		}
	}

	internal override void ActivateRender()
	{
		// Shows renderers and the shadow but leaves colliders as they are, unlike SetState.
		Renderer[] componentsInChildren = GetComponentsInChildren<Renderer>();
		foreach (Renderer renderer in componentsInChildren)
		{
			renderer.enabled = true;
		}
		myShadow.SetState(true);
	}

	internal override void SetupLineOfSightToFade()
	{
	}

	internal override void FadeInLineOfSight()
	{
	}

	protected override void SetFrozenMaterials(bool on)
	{
		// Freezing hides the electric effect, stops animation, shows the frost shadow and switches
		// every material flopper; unfreezing reverses each step.
		if (on)
		{
			electricShocker.renderer.enabled = false;
			electricEmitter.renderer.enabled = false;

			myAnimationNode.Stop();
			myFreezeShadow.SetState(true);

			foreach (FXMaterialFlopper floppers in freezeFloppers)
			{
				floppers.SetState(true);
			}
		}
		else
		{
			electricShocker.renderer.enabled = true;
			electricEmitter.renderer.enabled = true;

			myAnimationNode.Play();
			myFreezeShadow.SetState(false);

			foreach (FXMaterialFlopper floppers in freezeFloppers)
			{
				floppers.SetState(false);
			}
		}
	}

	internal override void ForceFindPath()
	{
		// Clears the tried list so the forced search in FollowPath can pick any waypoint again,
		// nearest first.
		numWaypointsTested = 0;
		testedWaypoints = new bool[myWaypointPath.waypointNodes.Length];

		forcePathFind = true;
	}

	internal override void UpdateAnimation()
	{
		animationState = EnemyAnimationState.MOVE;

		// A forced clip such as ATTACK or HIT holds for forcedAnimationTime seconds, then MOVE
		// returns.
		if (forcedAnimationTime > 0f)
		{
			forcedAnimationTime -= Time.deltaTime;
			animationState = forcedAnimation;
		}

		// Clips start only when the state differs from last frame's, so they are not restarted
		// every frame.
		if (animationState != animationState0)
		{
			if (animationState == EnemyAnimationState.MOVE)
			{
				myAnimationNode.CrossFade("EnemyBouncerIdle", 0.6f);
			}
			if (animationState == EnemyAnimationState.ATTACK)
			{
				myAnimationNode.Play("EnemyBouncerAttack");
			}
			if (animationState == EnemyAnimationState.HIT)
			{
				myAnimationNode.Play("EnemyBouncerHit");
			}
		}
	}
}
