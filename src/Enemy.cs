/*
 * Runs one enemy's per-frame AI: it decides between patrolling waypoints, recovering when lost,
 * chasing a loose ball, turning toward the player, shooting, waiting and being frozen, then moves
 * the enemy along grid paths. Update checks player and ball visibility, UpdateBehaviour picks
 * currentBehviour, and the matching behaviour method runs, followed by animation, look target and
 * audio. At the end of the frame the fields ending in 0 store this frame's values so the next
 * frame can detect transitions. Paths from pathGrid.FindPath land in myPath and are walked
 * backward from index Length-2 to 0. Awake, then Init, must run before Activate and Update, which
 * use the references they fetch.
 */
using System.Collections.Generic;
using UnityEngine;

public class Enemy : ObjectBase
{
	/// <summary>
	/// Seconds that trackBallTimer is set to when the ball comes into view or touches the enemy;
	/// TrackBall counts it down and drops the chase at zero.
	/// </summary>
	protected const float timeTracksBall = 6f;

	/// <summary>
	/// Length of a ShootBall burst; bullets only update while more than 2 of these seconds remain.
	/// </summary>
	protected const float timeShootsBall = 3f;

	/// <summary>
	/// Passed negated to missionManager.DestroyedEnemy when the enemy is destroyed.
	/// </summary>
	public bool noToken;

	public WayPointPath myWaypointPath;

	/// <summary>
	/// Reversal multiplies the enum's integer value by -1, so the two directions rely on being
	/// negatives of each other.
	/// </summary>
	public WaypointDirection waypointDirection = WaypointDirection.FORWARD;

	/// <summary>
	/// When set, GoToNextWaypoint picks a random node and CheckLost never flags the enemy as lost.
	/// </summary>
	public bool pickRandomWaypoint;

	protected int myCurrentWaypointNode;

	protected float mySpeed;

	protected float myTurnSpeed;

	/// <summary>
	/// goalPath is walked from index Length-2 down to 0, so its last entry is never used as a
	/// movement target.
	/// </summary>
	protected PathData myPath;

	protected int pathPosition;

	/// <summary>
	/// When set, reaching either end of the waypoint list reverses direction instead of wrapping
	/// around.
	/// </summary>
	public bool noLoopPath;

	public int startWaypointNode;

	public bool oversizedEnemy;

	protected LineOfSightRenderer myLineOfSight;

	protected Material lineOfSightMaterial;

	protected Material lineOfSightMaterialRed;

	protected Material lineOfSightMaterialOrange;

	protected Player thePlayer;

	internal bool canSeePlayer;

	/// <summary>
	/// Value of canSeePlayer from the previous frame; comparing the two detects the first frame of
	/// a sighting.
	/// </summary>
	protected bool canSeePlayer0;

	/// <summary>
	/// Set when nothing blocks the line to the player, whether or not the player is inside
	/// viewAngle.
	/// </summary>
	protected bool couldSeePlayer;

	protected GameControl gameControl;

	protected EnemyBehaviour currentBehviour;

	/// <summary>
	/// Behaviour from the previous frame; the shoot, audio and line-of-sight code compares against
	/// it to react only on entering or leaving a state.
	/// </summary>
	protected EnemyBehaviour currentBehaviour0;

	protected float trackPlayerTimer;

	/// <summary>
	/// Delay before shooting: the player must stay in view this long, counted down in TrackPlayer,
	/// before SHOOTPLAYER is chosen.
	/// </summary>
	protected float timeTracksPlayer;

	protected float trackBallTimer;

	/// <summary>
	/// Repath countdown for TrackBall, which recomputes the path to the ball at most once per
	/// second.
	/// </summary>
	protected float updateTrackBallPathTimer;

	protected float shootPlayerTimer;

	protected float timeShootsPlayer = 3f;

	/// <summary>
	/// Budget consumed by ShotByPlayer; every call subtracts the frame time and the enemy is
	/// destroyed once it reaches zero.
	/// </summary>
	protected float shootDestroyTime = 0.2f;

	protected float shootBallTimer;

	protected bool disabledShootFx;

	internal PlayerShadow myShadow;

	protected Transform myGunFlash;

	/// <summary>
	/// Height that all movement code forces onto positions so moves and turns stay in the
	/// horizontal plane.
	/// </summary>
	protected float groundPosition;

	internal Animation myAnimationNode;

	protected ParticleEmitter shellCasing1;

	protected ParticleEmitter shellCasing2;

	protected FXTrigger explosionGroup;

	/// <summary>
	/// Maximum angle in degrees between lookDirectionNode.forward and the target for the player or
	/// ball to count as seen.
	/// </summary>
	protected float viewAngle;

	internal bool isDead;

	public bool startsInactive;

	internal bool isActive;

	protected float waitTime;

	protected bool hasResetGrid;

	/// <summary>
	/// Min and max grid cells covered by the collider, filled by UpdateGridWithMyVolume; the -1
	/// values set in Awake mean not yet computed.
	/// </summary>
	protected Int2[] gridAABB;

	protected PathGrid pathGrid;

	protected bool canSeeBall;

	protected bool canSeeBall0;

	/// <summary>
	/// Armed whenever the player holds the ball and cleared when a ball chase times out, so a ball
	/// is only chased again after the player has picked it up.
	/// </summary>
	protected bool isNewBallToTrack;

	protected MissionManager missionManager;

	protected float forceTrackPlayerTime;

	/// <summary>
	/// Countdown set by a collision that lets TrackBall keep turning toward the ball even when it
	/// is not in view.
	/// </summary>
	protected float forceTrackBallTime;

	protected EnemyAnimationState animationState;

	protected EnemyAnimationState animationState0;

	protected Vector3 position0;

	protected Transform directionNode;

	protected Transform lookDirectionNode;

	protected EnemyBullets[] enemyBullets;

	protected Transform enemyHead;

	protected EnemyLookTarget enemyLookTarget;

	protected EnemyAnimationState forcedAnimation;

	protected float forcedAnimationTime;

	public bool useRandomPathFinder;

	public RandomPath randomPath;

	private Vector3 currentRandomWaypoint;

	protected bool forcePathFind;

	protected float stuckTest;

	protected float stuckTestTimer;

	protected float distanceMoved;

	/// <summary>
	/// Positions of every LostWaypoint in the scene plus one extra slot that CheckLost overwrites
	/// with where the enemy began failing to reach waypoints.
	/// </summary>
	protected Vector3[] lostWaypoints;

	protected int lostWaypointPosition;

	protected bool isLost;

	/// <summary>
	/// Waypoint index recorded at the first unreachable waypoint; reaching it again while still
	/// skipping means the enemy is lost.
	/// </summary>
	protected int waypointLostTest;

	protected bool hasSkippedWaypoint;

	internal bool isFrozen;

	protected float isFrozenTimer;

	protected FXTrigger frozenExplosion;

	protected BallFrostShadow myFreezeShadow;

	protected FXMaterialFlopper[] freezeFloppers;

	/// <summary>
	/// Each entry is a bit index that Awake folds into the filterFlags mask passed to every
	/// FindPath call.
	/// </summary>
	public int[] publicfilterFlags;

	protected int filterFlags;

	protected int forceUpdateCurrentWaypoint;

	/// <summary>
	/// Counts consecutive forced repaths toward the same waypoint; ForceFindPath skips to the next
	/// waypoint when it reaches 2.
	/// </summary>
	protected int forceUpdateTimesWaypointHasBeenTheSame;

	internal bool inKillShapeVolume;

	public int revengeRespawns;

	protected bool isPaused;

	public bool noRespawning;

	internal int numRespawns;

	protected AudioControl audioControl;

	protected bool isThawing;

	protected float audioMoveTimer;

	protected float audioAlertTimer;

	protected float audioBulletTimer;

	protected AudioSource audioSource;

	public EnemySpawnerRevenge[] customSpawnerList;

	public bool useCustomSpawnList;

	public bool pauseAtWaypoints;

	public bool slowSpinAtWaypoints;

	/// <summary>
	/// Stays false until the first successful patrol repath, so the waypoint turn check is skipped
	/// for that first path.
	/// </summary>
	private bool waypointPauseFlag;

	/// <summary>
	/// Set when the first step of a new path is 90 degrees or more off the facing; slows movement
	/// and turning until CheckTurn clears it.
	/// </summary>
	private bool slowerSpin;

	internal DoorCollision inDoorCollision;

	internal bool hasBeenSnapped;

	private void Awake()
	{
		// Base tuning values; Init later sets viewAngle and subclasses can override these in
		// ActivateInternal.
		timeTracksPlayer = 0.5f;
		mySpeed = 0.29999998f;
		myTurnSpeed = 4f;
		CreateShadow();
		myGunFlash = base.transform.FindChild("EnemyMobileGunFlash");
		myGunFlash.renderer.enabled = false;
		// The explosion effect is created once here and only repositioned and triggered in
		// DestroyMe.
		GameObject explosionGO = Object.Instantiate(Resources.Load("ExplosionGroup"), base.transform.position, base.transform.rotation) as GameObject;
		explosionGroup = explosionGO.GetComponent<FXTrigger>();
		myAnimationNode = base.transform.FindChild("EnemyMobile").GetComponent<Animation>();
		gridAABB = new Int2[2]
		{
			new Int2(-1, -1),
			new Int2(-1, -1)
		};
		animationState = EnemyAnimationState.MOVE;
		animationState0 = EnemyAnimationState.NULL;
		directionNode = base.transform;
		shellCasing1 = base.transform.FindChild("EnemyShellCasings1").GetComponent<ParticleEmitter>();
		shellCasing2 = base.transform.FindChild("EnemyShellCasings2").GetComponent<ParticleEmitter>();
		enemyBullets = base.GetComponentsInChildren<EnemyBullets>();
		enemyHead = base.transform.FindChild("EnemyMobileHead");
		enemyLookTarget = base.GetComponentInChildren<EnemyLookTarget>();
		lookDirectionNode = base.transform;
		// Every enemy gathers the same scene-wide set of LostWaypoint positions that UpdateLost
		// cycles through.
		LostWaypoint[] waypoints = (LostWaypoint[])Object.FindObjectsOfType(typeof(LostWaypoint));
		lostWaypoints = new Vector3[waypoints.Length + 1];
		for (int i = 0; i < waypoints.Length; i++)
		{
			lostWaypoints[i] = waypoints[i].transform.position;
		}
		// The extra slot starts as a copy of the first position until CheckLost records the
		// enemy's own position there.
		lostWaypoints[lostWaypoints.Length - 1] = lostWaypoints[0];
		GameObject frostExplode = Object.Instantiate(Resources.Load("FrostExplode")) as GameObject;
		frozenExplosion = frostExplode.GetComponent<FXTrigger>();
		GameObject freezeShadowGO = Object.Instantiate(Resources.Load("PlayerBallFreezeShadow"), base.transform.position, Quaternion.Euler(0f, 0f, 0f)) as GameObject;
		myFreezeShadow = freezeShadowGO.GetComponent<BallFrostShadow>();
		myFreezeShadow.myParent = base.transform;
		myFreezeShadow.SetState(false);
		freezeFloppers = base.GetComponentsInChildren<FXMaterialFlopper>();
		// An empty inspector list falls back to bit indices 1 and 2.
		if (publicfilterFlags.Length == 0)
		{
			publicfilterFlags = new int[2]
			{
				1,
				2
			};
		}
		// Each index becomes one bit: for {1, 2}, 1<<1 | 1<<2 gives filterFlags 6.
		for (int j = 0; j < publicfilterFlags.Length; j++)
		{
			filterFlags |= 1 << publicfilterFlags[j];
		}
		forceUpdateTimesWaypointHasBeenTheSame = 0;
		// Starting at -1 means the first ForceFindPath call never matches and the same-waypoint
		// counter starts at zero.
		forceUpdateCurrentWaypoint = -1;
		inKillShapeVolume = false;
	}

	/// <summary>
	/// Does nothing if a shadow already exists, so Activate can call it again when the shadow has
	/// been destroyed.
	/// </summary>
	protected void CreateShadow()
	{
		if (myShadow)
		{
			return;
		}
		GameObject shadowGO = Object.Instantiate(Resources.Load("EnemyMobileShadow"), base.transform.position, base.transform.rotation) as GameObject;
		myShadow = shadowGO.GetComponent<PlayerShadow>();
		myShadow.myParent = base.transform;
		myShadow.SetState(false);
	}

	/// <summary>
	/// Fetches shared references from the GameControl on the main camera; Activate and Update
	/// depend on them, so this must run first.
	/// </summary>
	public virtual void Init()
	{
		gameControl = Camera.main.GetComponent<GameControl>();
		audioControl = gameControl.GetAudioControl();
		missionManager = gameControl.missionManager;
		thePlayer = gameControl.thePlayer;
		pathGrid = gameControl.pathGrid;
		lineOfSightMaterialRed = (Resources.Load("Materials/LineOfSightRed") as Material);
		lineOfSightMaterialOrange = (Resources.Load("Materials/LineOfSightOrange") as Material);
		myLineOfSight = base.GetComponentInChildren<LineOfSightRenderer>();
		// Keeps the renderer's starting material so UpdateLineOfSight and FadeInLineOfSight can
		// switch back from the red and orange ones.
		lineOfSightMaterial = myLineOfSight.renderer.sharedMaterial;
		viewAngle = 40f;
		myLineOfSight.viewAngle = viewAngle;
		forceTrackPlayerTime = 0f;
		forceTrackBallTime = 0f;
		forcePathFind = false;
		isFrozen = false;
		isFrozenTimer = 0f;
		isThawing = false;
	}

	/// <summary>
	/// Plays a movement sound every 5 to 10 seconds, an alert every 1 to 4 seconds while shooting
	/// the player, and a lost-player sound on the first frame after SHOOTPLAYER ends. The last
	/// check needs currentBehaviour0 to still hold the previous frame's value, so this runs before
	/// Update copies it.
	/// </summary>
	protected virtual void UpdateAudio()
	{
		audioMoveTimer -= Time.deltaTime;
		if (audioMoveTimer <= 0f)
		{
			audioMoveTimer = 5f + Random.Range(0f, 5f);
			audioControl.PlaySound(AudioAsset.robotMove, 0.4f, Random.Range(0.8f, 1f), -1);
		}
		if (currentBehviour == EnemyBehaviour.SHOOTPLAYER)
		{
			audioAlertTimer -= Time.deltaTime;
			if (audioAlertTimer <= 0f)
			{
				audioAlertTimer = 1f + Random.Range(0f, 3f);
				audioControl.PlaySound(AudioAsset.robotAlert);
			}
		}
		if (currentBehviour != EnemyBehaviour.SHOOTPLAYER && currentBehaviour0 == EnemyBehaviour.SHOOTPLAYER)
		{
			audioControl.PlaySound(AudioAsset.robotLostPlayer, 0.15f, Random.Range(0.8f, 1f), 0);
		}
	}

	protected virtual void ActivateInternal()
	{
	}

	/// <summary>
	/// Resets the enemy to patrol from startWaypointNode; with WAIT and waitTime 0, the next
	/// UpdateBehaviour chooses FOLLOWPATH.
	/// </summary>
	public virtual void Activate()
	{
		myCurrentWaypointNode = startWaypointNode;
		currentBehviour = EnemyBehaviour.WAIT;
		currentBehaviour0 = EnemyBehaviour.WAIT;
		waitTime = 0f;
		// A new empty PathData makes FollowPath's first call compute a path to the starting
		// waypoint.
		myPath = new PathData();
		Vector3 position = base.transform.position;
		groundPosition = 0.01f;
		position.y = groundPosition;
		isActive = true;
		isDead = false;
		if (!myShadow)
		{
			CreateShadow();
		}
		myShadow.SetState(true);
		myLineOfSight.SetState(true);
		forceTrackBallTime = 0f;
		forceTrackPlayerTime = 0f;
		trackBallTimer = 0f;
		canSeeBall = false;
		canSeeBall0 = false;
		canSeePlayer = false;
		canSeePlayer0 = false;
		isThawing = false;
		stuckTest = 0.75f;
		stuckTestTimer = stuckTest;
		// Subclass hook runs after the base reset so it can override any of these values.
		ActivateInternal();
		// Randomized first delays keep several enemies from playing the same sound in the same
		// frame.
		audioMoveTimer = 3f + Random.Range(0f, 3f);
		audioAlertTimer = 1f + Random.Range(0f, 3f);
		audioBulletTimer = 1f + Random.Range(0f, 3f);
	}

	private void Update()
	{
		// Velocity is zeroed every frame, including while paused or dead, so collisions cannot
		// push the enemy; all movement goes through the transform.
		base.rigidbody.velocity = Vector3.zero;
		base.rigidbody.angularVelocity = Vector3.zero;
		if (!isDead && !isPaused && isActive)
		{
			if (isFrozen)
			{
				// A frozen enemy skips everything else, including the end-of-frame copies into the
				// fields ending in 0.
				UpdateFrozen();
				return;
			}
			CheckPlayerVisibility();
			canSeeBall = CheckBallVisibility();
			// First frame of seeing the ball starts the ball-tracking countdown.
			if (canSeeBall && !canSeeBall0)
			{
				trackBallTimer = timeTracksBall;
			}
			// Order matters: visibility feeds UpdateBehaviour, and UpdateLineOfSight must compare
			// the new behaviour with currentBehaviour0 before it is overwritten below.
			UpdateBehaviour();
			UpdateLineOfSight();
			if (currentBehviour == EnemyBehaviour.FOLLOWPATH)
			{
				FollowPath();
			}
			if (currentBehviour == EnemyBehaviour.LOST)
			{
				UpdateLost();
			}
			if (currentBehviour == EnemyBehaviour.TRACKBALL)
			{
				TrackBall();
			}
			if (currentBehviour == EnemyBehaviour.TRACKPLAYER)
			{
				TrackPlayer();
			}
			if (currentBehviour == EnemyBehaviour.SHOOTPLAYER)
			{
				ShootPlayer();
			}
			if (currentBehviour == EnemyBehaviour.WAIT)
			{
				Wait();
			}
			UpdateAnimation();
			UpdateLookTarget();
			UpdateAudio();
			// Stored last so every method above can compare this frame's values with the previous
			// frame's.
			canSeePlayer0 = canSeePlayer;
			currentBehaviour0 = currentBehviour;
			canSeeBall0 = canSeeBall;
			position0 = base.transform.position;
			animationState0 = animationState;
		}
	}

	/// <summary>
	/// Uses squared distance, so 0.001 means roughly 0.03 units of movement resets the timer; 0.75
	/// seconds of following a path without that much movement reports the enemy as stuck.
	/// </summary>
	protected virtual void CheckStuck()
	{
		distanceMoved = (base.transform.position - position0).sqrMagnitude;
		if (currentBehviour == EnemyBehaviour.FOLLOWPATH)
		{
			if (distanceMoved > 0.001f)
			{
				stuckTestTimer = stuckTest;
				return;
			}
			stuckTestTimer -= Time.deltaTime;
			if (stuckTestTimer <= 0f)
			{
				DrawAABB(base.collider.bounds, Color.red);
				print("I'm Stuck");
			}
		}
	}

	/// <summary>
	/// Later assignments override earlier ones, so priority rises from FOLLOWPATH to LOST, WAIT,
	/// TRACKBALL, forced TRACKPLAYER and then a real sighting. While a shooting burst still has
	/// time left, the whole choice is skipped so the burst finishes.
	/// </summary>
	protected virtual void UpdateBehaviour()
	{
		if (currentBehaviour0 == EnemyBehaviour.SHOOTPLAYER && shootPlayerTimer > 0f)
		{
			return;
		}
		currentBehviour = EnemyBehaviour.FOLLOWPATH;
		if (isLost)
		{
			currentBehviour = EnemyBehaviour.LOST;
		}
		if (waitTime > 0f)
		{
			currentBehviour = EnemyBehaviour.WAIT;
		}
		if (trackBallTimer > 0f && isNewBallToTrack)
		{
			currentBehviour = EnemyBehaviour.TRACKBALL;
		}
		if (forceTrackBallTime > 0f)
		{
			forceTrackBallTime -= Time.deltaTime;
		}
		// Seeing the ball directly makes the collision-forced ball turning unnecessary.
		if (canSeeBall)
		{
			forceTrackBallTime = 0f;
		}
		if (canSeePlayer)
		{
			forceTrackPlayerTime = 0f;
		}
		if (forceTrackPlayerTime > 0f)
		{
			forceTrackPlayerTime -= Time.deltaTime;
			currentBehviour = EnemyBehaviour.TRACKPLAYER;
		}
		// Example: the player steps into view, trackPlayerTimer becomes 0.5, TrackPlayer counts it
		// down, and after 0.5 seconds of continuous sight SHOOTPLAYER starts with shootPlayerTimer
		// at 3.
		if (canSeePlayer)
		{
			if (!canSeePlayer0)
			{
				trackPlayerTimer = timeTracksPlayer;
			}
			currentBehviour = EnemyBehaviour.TRACKPLAYER;
			if (trackPlayerTimer <= 0f)
			{
				currentBehviour = EnemyBehaviour.SHOOTPLAYER;
				shootPlayerTimer = timeShootsPlayer;
			}
		}
	}

	protected virtual void Wait()
	{
		waitTime -= Time.deltaTime;
	}

	/// <summary>
	/// Puts the enemy into WAIT from the next UpdateBehaviour until the time runs out; a
	/// non-positive time has no effect.
	/// </summary>
	internal void InitializeWait(float time)
	{
		waitTime = time;
	}

	/// <summary>
	/// The head follows the ball or the player only while that target is both being tracked and
	/// currently visible; otherwise it scans.
	/// </summary>
	protected virtual void UpdateLookTarget()
	{
		if (currentBehviour == EnemyBehaviour.TRACKBALL && canSeeBall)
		{
			enemyLookTarget.TrackObject(thePlayer.playerBall.transform);
		}
		else if (currentBehviour == EnemyBehaviour.TRACKPLAYER && canSeePlayer)
		{
			enemyLookTarget.TrackObject(thePlayer.transform);
		}
		else
		{
			enemyLookTarget.Scan();
		}
	}

	/// <summary>
	/// Repaths to the ball once per second, turns toward the ball while it is seen or a collision
	/// forced it, and moves along the path with the normal turning rules.
	/// </summary>
	protected virtual void TrackBall()
	{
		trackBallTimer -= Time.deltaTime;
		updateTrackBallPathTimer -= Time.deltaTime;
		if (updateTrackBallPathTimer <= 0f)
		{
			updateTrackBallPathTimer = 1f;
			pathGrid.FindPath(ref myPath, base.transform.position, thePlayer.playerBall.transform.position, filterFlags, false);
			// A path needs at least two entries because movement starts at index Length-2;
			// anything shorter is reset and treated as no path.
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
		if (canSeeBall || forceTrackBallTime > 0f)
		{
			Vector3 ballPosition = thePlayer.playerBall.transform.position;
			ballPosition.y = groundPosition;
			Vector3 myPosition = base.transform.position;
			myPosition.y = groundPosition;
			ballPosition -= myPosition;
			directionNode.rotation = Quaternion.Slerp(directionNode.rotation, Quaternion.LookRotation(ballPosition), Time.deltaTime * 5f);
		}
		// When the chase times out, the ball is not chased again until the player has held it once
		// more.
		if (trackBallTimer <= 0f)
		{
			isNewBallToTrack = false;
			myPath.ResetMe();
		}
		if (myPath != null && myPath.goalPath.Length != 0)
		{
			CheckPathForEnemy();
			Vector3 nextNodePosition = myPath.goalPath[pathPosition];
			nextNodePosition.y = groundPosition;
			Vector3 myPosition = base.transform.position;
			myPosition.y = groundPosition;
			Vector3 moveStep = nextNodePosition - myPosition;
			moveStep.Normalize();
			moveStep *= mySpeed * Time.deltaTime;
			CheckTurn(moveStep);
			base.transform.position = myPosition + moveStep;
			// Squared threshold 0.02 means a node counts as reached within about 0.14 units.
			if ((base.transform.position - nextNodePosition).sqrMagnitude < 0.02f)
			{
				pathPosition--;
				if (pathPosition < 0)
				{
					myPath.ResetMe();
				}
			}
		}
	}

	/// <summary>
	/// Turns off bullets, gun flash and shell casings mid-burst; disabledShootFx makes the shoot
	/// methods do this only once per burst.
	/// </summary>
	protected void TurnOffShootFX()
	{
		disabledShootFx = true;
		foreach (EnemyBullets bullet in enemyBullets)
		{
			bullet.SetState(false);
		}
		myGunFlash.renderer.enabled = false;
		myGunFlash.animation.Stop();
		shellCasing1.emit = false;
		shellCasing2.emit = false;
		audioSource.Stop();
		audioControl.PlaySound(AudioAsset.bullet);
	}

	/// <summary>
	/// On entering SHOOTBALL the bullets, flash and casings start; bullets update during the first
	/// second of the 3-second burst, the effects then stop, and the line of sight returns when the
	/// timer runs out.
	/// </summary>
	protected virtual void ShootBall()
	{
		if (currentBehaviour0 != EnemyBehaviour.SHOOTBALL)
		{
			disabledShootFx = false;
			shootBallTimer = timeShootsBall;
			foreach (EnemyBullets bullet in enemyBullets)
			{
				bullet.SetState(true);
			}
			myGunFlash.renderer.enabled = true;
			myLineOfSight.renderer.enabled = false;
			myGunFlash.animation.Play();
			shellCasing1.emit = true;
			shellCasing1.renderer.enabled = true;
			shellCasing2.emit = true;
			shellCasing2.renderer.enabled = true;
			audioSource.Play();
		}
		if (shootBallTimer > 2f)
		{
			foreach (EnemyBullets bullet in enemyBullets)
			{
				bullet.UpdateMe();
			}
			audioBulletTimer -= Time.deltaTime;
			if (audioBulletTimer <= 0f)
			{
				audioBulletTimer = 1f + Random.Range(0f, 2f);
				audioControl.PlaySound(AudioAsset.bullet);
			}
		}
		else if (!disabledShootFx)
		{
			TurnOffShootFX();
		}
		shootBallTimer -= Time.deltaTime;
		if (shootBallTimer <= 0f)
		{
			myLineOfSight.renderer.enabled = true;
			shellCasing1.renderer.enabled = false;
			shellCasing2.renderer.enabled = false;
		}
	}

	/// <summary>
	/// Same burst pattern as ShootBall over the 3-second timeShootsPlayer: bullets fire and the
	/// enemy turns toward a visible player at twice TrackPlayer's rate for the first 1.5 seconds,
	/// then the effects stop.
	/// </summary>
	protected virtual void ShootPlayer()
	{
		if (currentBehaviour0 != EnemyBehaviour.SHOOTPLAYER)
		{
			disabledShootFx = false;
			foreach (EnemyBullets bullet in enemyBullets)
			{
				bullet.SetState(true);
			}
			myGunFlash.renderer.enabled = true;
			myLineOfSight.renderer.enabled = false;
			myGunFlash.animation.Play();
			shellCasing1.emit = true;
			shellCasing1.renderer.enabled = true;
			shellCasing2.emit = true;
			shellCasing2.renderer.enabled = true;
			audioSource.Play();
		}
		if (shootPlayerTimer > 1.5f)
		{
			foreach (EnemyBullets bullet in enemyBullets)
			{
				bullet.UpdateMe();
			}
			audioBulletTimer -= Time.deltaTime;
			if (audioBulletTimer <= 0f)
			{
				audioBulletTimer = 1f + Random.Range(0f, 2f);
				audioControl.PlaySound(AudioAsset.bullet);
			}
			if (canSeePlayer && !thePlayer.isDead)
			{
				Vector3 playerPosition = thePlayer.transform.position;
				playerPosition.y = groundPosition;
				Vector3 myPosition = base.transform.position;
				myPosition.y = groundPosition;
				playerPosition -= myPosition;
				directionNode.rotation = Quaternion.Slerp(directionNode.rotation, Quaternion.LookRotation(playerPosition), Time.deltaTime * 20f);
			}
		}
		else if (!disabledShootFx)
		{
			TurnOffShootFX();
		}
		shootPlayerTimer -= Time.deltaTime;
		if (shootPlayerTimer <= 0f)
		{
			myLineOfSight.renderer.enabled = true;
			shellCasing1.renderer.enabled = false;
			shellCasing2.renderer.enabled = false;
			// Clearing both flags makes a still-visible player count as a new sighting next frame,
			// so trackPlayerTimer restarts at 0.5 and the enemy pauses before another burst.
			if (canSeePlayer && !thePlayer.isDead)
			{
				canSeePlayer = false;
				canSeePlayer0 = false;
			}
		}
	}

	/// <summary>
	/// Crossfades or plays only when the state changes; SHOOT lasts only while shooting effects are
	/// on, so it drops back to move after the first 1.5 seconds of a burst.
	/// </summary>
	internal virtual void UpdateAnimation()
	{
		animationState = EnemyAnimationState.MOVE;
		if (currentBehviour == EnemyBehaviour.SHOOTPLAYER && !disabledShootFx)
		{
			animationState = EnemyAnimationState.SHOOT;
		}
		if (animationState != animationState0)
		{
			if (animationState == EnemyAnimationState.MOVE)
			{
				myAnimationNode.CrossFade("move", 0.6f);
			}
			if (animationState == EnemyAnimationState.SHOOT)
			{
				myAnimationNode.Play("shoot");
			}
		}
		enemyHead.LookAt(enemyLookTarget.GetPosition());
		Debug.DrawLine(base.transform.position, base.transform.position + enemyHead.forward * 5f, Color.red);
	}

	/// <summary>
	/// Only rotates toward the player; the enemy stands still while the countdown to shooting runs.
	/// </summary>
	protected virtual void TrackPlayer()
	{
		Vector3 playerPosition = thePlayer.transform.position;
		playerPosition.y = groundPosition;
		Vector3 myPosition = base.transform.position;
		myPosition.y = groundPosition;
		playerPosition -= myPosition;
		directionNode.rotation = Quaternion.Slerp(directionNode.rotation, Quaternion.LookRotation(playerPosition), Time.deltaTime * 10f);
		trackPlayerTimer -= Time.deltaTime;
	}

	/// <summary>
	/// A player that is inactive, dead, in or just out of a manhole, or cloaked is never seen.
	/// Otherwise sight needs an unblocked line cast against layerMask and the player inside
	/// viewAngle.
	/// </summary>
	protected virtual void CheckPlayerVisibility()
	{
		couldSeePlayer = false;
		canSeePlayer = false;
		if (!thePlayer.isActive || thePlayer.isDead || thePlayer.isInManhole || thePlayer.isCloaked || thePlayer.wasInManholeTimer > 0f)
		{
			return;
		}
		int layerMask = 768;
		if (!Physics.Linecast(base.transform.position, thePlayer.transform.position, layerMask))
		{
			couldSeePlayer = true;
			if (Vector3.Angle(lookDirectionNode.forward, thePlayer.transform.position - base.transform.position) <= viewAngle)
			{
				canSeePlayer = true;
			}
		}
		// The first sighting plays an alert and cancels any ball chase and its repath countdown.
		if (canSeePlayer && !canSeePlayer0)
		{
			audioControl.PlaySound(AudioAsset.robotAlert);
			trackBallTimer = 0f;
			updateTrackBallPathTimer = 0f;
		}
	}

	/// <summary>
	/// While the player holds the ball this arms isNewBallToTrack and reports no sight; a released
	/// ball is then seen with the same line and angle test used for the player.
	/// </summary>
	protected bool CheckBallVisibility()
	{
		if (!thePlayer.isActive || thePlayer.isDead)
		{
			return false;
		}
		if (thePlayer.GetHasBall())
		{
			isNewBallToTrack = true;
			return false;
		}
		if (!isNewBallToTrack)
		{
			return false;
		}
		int layerMask = 768;
		if (!Physics.Linecast(base.transform.position, thePlayer.playerBall.transform.position, layerMask) && Vector3.Angle(lookDirectionNode.forward, thePlayer.playerBall.transform.position - base.transform.position) <= viewAngle)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Material changes only when the behaviour changes: the default, orange while tracking the
	/// ball, red while tracking or shooting the player.
	/// </summary>
	protected virtual void UpdateLineOfSight()
	{
		if (currentBehviour != currentBehaviour0)
		{
			myLineOfSight.renderer.sharedMaterial = lineOfSightMaterial;
			if (currentBehviour == EnemyBehaviour.TRACKBALL)
			{
				myLineOfSight.renderer.sharedMaterial = lineOfSightMaterialOrange;
			}
			if (currentBehviour == EnemyBehaviour.TRACKPLAYER || currentBehviour == EnemyBehaviour.SHOOTPLAYER)
			{
				myLineOfSight.renderer.sharedMaterial = lineOfSightMaterialRed;
			}
		}
	}

	/// <summary>
	/// Repaths to the current destination with the other enemy's footprint applied: its grid cells
	/// are set false for the search and back to true afterward using the same gridAABB.
	/// </summary>
	protected void FindPathAroundEnemy(Enemy whichEnemy)
	{
		Vector3 destination;
		if (!useRandomPathFinder)
		{
			destination = myWaypointPath.waypointNodes[myCurrentWaypointNode].transform.position;
		}
		else
		{
			destination = currentRandomWaypoint;
		}
		whichEnemy.UpdateGridWithMyVolume(false);
		pathGrid.FindPath(ref myPath, base.transform.position, destination, filterFlags, oversizedEnemy);
		whichEnemy.UpdateGridWithMyVolume(true);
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

	/// <summary>
	/// With reset false, finds the grid cells under the collider, stores them in gridAABB and sets
	/// them false; with reset true, sets the stored cells back to true.
	/// </summary>
	internal void UpdateGridWithMyVolume(bool reset)
	{
		if (!pathGrid)
		{
			return;
		}
		if (reset)
		{
			pathGrid.SetNodesInVolume(gridAABB, true);
			return;
		}
		pathGrid.FindNodesInVolume(base.collider.bounds, ref gridAABB);
		pathGrid.SetNodesInVolume(gridAABB, false);
	}

	/// <summary>
	/// Requests a repath on the next path update. It is cancelled only when a hazard on the path
	/// will last less time than the enemy needs to reach it: for example, 10 nodes at 0.5 spacing
	/// is 5 units, about 16.7 seconds at 0.3 speed, so a hazardTime of 5 cancels it.
	/// </summary>
	internal virtual void ForceFindPath()
	{
		forcePathFind = true;
		if (myPath == null || (myPath.filterFlagsCrossed & filterFlags) == 0 || inKillShapeVolume)
		{
			return;
		}
		Vector3 hazardPosition = Vector3.zero;
		int hazardPathPosition = 0;
		float hazardTime = 0f;
		if (myPath.GetClosestHazardOnPath(base.transform.position, ref hazardPosition, ref hazardPathPosition, ref hazardTime) && hazardTime > 0f)
		{
			float distanceToHazard = (float)hazardPathPosition * pathGrid.distanceBetweenNodes;
			float timeToHazard = distanceToHazard / mySpeed;
			if (timeToHazard > hazardTime)
			{
				forcePathFind = false;
			}
			if (forcePathFind)
			{
				if (myCurrentWaypointNode == forceUpdateCurrentWaypoint)
				{
					forceUpdateTimesWaypointHasBeenTheSame++;
				}
				else
				{
					forceUpdateTimesWaypointHasBeenTheSame = 0;
				}
				forceUpdateCurrentWaypoint = myCurrentWaypointNode;
				// The third consecutive forced repath toward the same waypoint skips it;
				// pathPosition 0 makes GoToNextWaypoint's decrement finish the path and advance.
				if (forceUpdateTimesWaypointHasBeenTheSame >= 2)
				{
					pathPosition = 0;
					GoToNextWaypoint();
					forceUpdateTimesWaypointHasBeenTheSame = 0;
				}
			}
		}
	}

	/// <summary>
	/// Checks a sphere of radius 0.4 just ahead of the enemy and repaths around each other enemy
	/// found there.
	/// </summary>
	protected void CheckPathForEnemy()
	{
		int layerMask = 32768;
		Collider[] nearbyColliders = Physics.OverlapSphere(base.transform.position + base.transform.forward * 0.4f, 0.4f, layerMask);
		foreach (Collider collider in nearbyColliders)
		{
			if (collider != base.collider && collider.gameObject.layer == 15)
			{
				DrawAABB(collider.bounds);
				FindPathAroundEnemy(collider.GetComponent<Enemy>());
			}
		}
	}

	/// <summary>
	/// Picks a new random destination whenever the path is empty or a repath was forced, walks it
	/// node by node, and waits 1 second after reaching each node.
	/// </summary>
	protected void FollowRandomPath()
	{
		if (myPath.goalPath.Length == 0 || forcePathFind)
		{
			currentRandomWaypoint = randomPath.GetRandomPosition();
			pathGrid.FindPath(ref myPath, base.transform.position, currentRandomWaypoint, filterFlags, oversizedEnemy);
			forcePathFind = false;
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
		pathGrid.DrawPath(myPath.goalPath);
		CheckPathForEnemy();
		if (myPath.goalPath.Length == 0)
		{
			return;
		}
		Vector3 nextNodePosition = myPath.goalPath[pathPosition];
		nextNodePosition.y = groundPosition;
		Vector3 myPosition = base.transform.position;
		myPosition.y = groundPosition;
		Vector3 moveStep = nextNodePosition - myPosition;
		moveStep.Normalize();
		moveStep *= mySpeed * Time.deltaTime;
		base.transform.position = myPosition + moveStep;
		base.transform.rotation = Quaternion.Slerp(base.transform.rotation, Quaternion.LookRotation(moveStep), Time.deltaTime * myTurnSpeed);
		if ((base.transform.position - nextNodePosition).sqrMagnitude < 0.05f)
		{
			pathPosition--;
			if (pathPosition < 0)
			{
				myPath.ResetMe();
			}
			InitializeWait(1f);
		}
	}

	/// <summary>
	/// Repaths to the current waypoint when the path is empty or a repath was forced, then moves
	/// one step toward the next node.
	/// </summary>
	protected virtual void FollowPath()
	{
		if (myPath == null)
		{
			return;
		}
		if (myPath.goalPath.Length == 0 || forcePathFind)
		{
			pathGrid.FindPath(ref myPath, base.transform.position, myWaypointPath.waypointNodes[myCurrentWaypointNode].transform.position, filterFlags, oversizedEnemy);
			forcePathFind = false;
			if (myPath.goalPath.Length > 1)
			{
				pathPosition = myPath.goalPath.Length - 2;
				// After the first path, when waypoint pausing or slow spin is on, a path whose
				// first step is 90 degrees or more off the facing sets slowerSpin, optionally
				// waits 1.5 seconds, and skips moving this frame while keeping the path.
				if (!inKillShapeVolume && (slowSpinAtWaypoints || pauseAtWaypoints) && waypointPauseFlag)
				{
					Vector3 firstStepPosition = myPath.goalPath[pathPosition];
					firstStepPosition.y = base.transform.position.y;
					float angleToFirstStep = Vector3.Angle(lookDirectionNode.forward, firstStepPosition - base.transform.position);
					if (angleToFirstStep >= 90f)
					{
						slowerSpin = true;
						if (pauseAtWaypoints)
						{
							InitializeWait(1.5f);
						}
						return;
					}
				}
				else if (!inKillShapeVolume && (slowSpinAtWaypoints || pauseAtWaypoints))
				{
					waypointPauseFlag = true;
				}
			}
			else
			{
				myPath.ResetMe();
				pathPosition = 0;
			}
		}
		CheckPathForEnemy();
		// An unreachable waypoint is skipped; if the skipping comes back round to the first
		// skipped waypoint without the enemy moving in between, CheckLost marks it lost.
		if (myPath.goalPath.Length == 0)
		{
			CheckLost();
			hasSkippedWaypoint = true;
			GoToNextWaypoint();
			return;
		}
		hasSkippedWaypoint = false;
		Vector3 nextNodePosition = myPath.goalPath[pathPosition];
		nextNodePosition.y = groundPosition;
		Vector3 myPosition = base.transform.position;
		myPosition.y = groundPosition;
		Vector3 moveStep = nextNodePosition - myPosition;
		moveStep.Normalize();
		// With slowerSpin the speed is divided by 1.5: 0.3 units per second becomes 0.2.
		moveStep = ((!slowerSpin) ? (moveStep * (mySpeed * Time.deltaTime)) : (moveStep * (mySpeed / 1.5f * Time.deltaTime)));
		CheckTurn(moveStep);
		base.transform.position = myPosition + moveStep;
		if ((base.transform.position - nextNodePosition).sqrMagnitude < 0.02f)
		{
			GoToNextWaypoint();
		}
	}

	/// <summary>
	/// While slowerSpin is set and the new direction is more than 45 degrees off, turning uses a
	/// third of myTurnSpeed; once within 45 degrees the flag clears and normal turning resumes.
	/// </summary>
	protected virtual void CheckTurn(Vector3 newDirection)
	{
		if (slowerSpin)
		{
			float angleToNewDirection = Vector3.Angle(newDirection, base.transform.forward);
			if (angleToNewDirection > 45f)
			{
				base.transform.rotation = Quaternion.Slerp(base.transform.rotation, Quaternion.LookRotation(newDirection), Time.deltaTime * (myTurnSpeed / 3f));
				return;
			}
		}
		slowerSpin = false;
		base.transform.rotation = Quaternion.Slerp(base.transform.rotation, Quaternion.LookRotation(newDirection), Time.deltaTime * myTurnSpeed);
	}

	/// <summary>
	/// On the first unreachable waypoint this records its index and the enemy's position; on later
	/// consecutive skips, reaching that index again sets isLost and restarts the lost route.
	/// </summary>
	protected virtual void CheckLost()
	{
		if (pickRandomWaypoint)
		{
			return;
		}
		if (!hasSkippedWaypoint)
		{
			waypointLostTest = myCurrentWaypointNode;
			lostWaypoints[lostWaypoints.Length - 1] = base.transform.position;
		}
		else if (myCurrentWaypointNode == waypointLostTest)
		{
			isLost = true;
			lostWaypointPosition = 0;
			return;
		}
		hasSkippedWaypoint = true;
	}

	internal void GetRandomWaypoint()
	{
		// The integer overload excludes the upper bound, so the result is a valid index from 0 to
		// Length-1.
		myCurrentWaypointNode = Random.Range(0, myWaypointPath.waypointNodes.Length);
	}

	/// <summary>
	/// Called whenever a path node is reached; it only changes waypoint after the last node.
	/// Example with 4 nodes and noLoopPath: forward from index 3 goes to 4, so the direction flips
	/// and the index becomes 3; backward from 0 goes to -1 and becomes 1.
	/// </summary>
	protected virtual void GoToNextWaypoint()
	{
		audioControl.PlaySound(AudioAsset.robotRotate, 0.3f, 1f, 0);
		pathPosition--;
		if (pathPosition >= 0)
		{
			return;
		}
		myPath.ResetMe();
		if (pickRandomWaypoint)
		{
			GetRandomWaypoint();
			return;
		}
		if (waypointDirection == WaypointDirection.FORWARD)
		{
			myCurrentWaypointNode++;
			if (myCurrentWaypointNode == myWaypointPath.waypointNodes.Length)
			{
				if (!noLoopPath)
				{
					myCurrentWaypointNode = 0;
				}
				else
				{
					waypointDirection = (WaypointDirection)((int)waypointDirection * -1);
					myCurrentWaypointNode = myWaypointPath.waypointNodes.Length - 1;
				}
			}
		}
		else
		{
			myCurrentWaypointNode--;
			if (myCurrentWaypointNode == -1)
			{
				if (!noLoopPath)
				{
					myCurrentWaypointNode = myWaypointPath.waypointNodes.Length - 1;
				}
				else
				{
					waypointDirection = (WaypointDirection)((int)waypointDirection * -1);
					myCurrentWaypointNode = 1;
				}
			}
		}
	}

	/// <summary>
	/// Walks toward each lost waypoint in turn, skipping unreachable ones. After each completed
	/// leg, or when a repath is forced, it checks whether the patrol waypoint can be reached again.
	/// </summary>
	protected virtual void UpdateLost()
	{
		if (myPath.goalPath.Length == 0)
		{
			pathGrid.FindPath(ref myPath, base.transform.position, lostWaypoints[lostWaypointPosition], filterFlags, oversizedEnemy);
			forcePathFind = false;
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
		// If the patrol waypoint is reachable, forcePathFind stays set and isLost is cleared, so
		// the next frame's FollowPath repaths from there.
		if (forcePathFind)
		{
			if (CheckIfStillLost())
			{
				forcePathFind = false;
			}
			return;
		}
		CheckPathForEnemy();
		if (myPath.goalPath.Length == 0)
		{
			lostWaypointPosition++;
			if (lostWaypointPosition == lostWaypoints.Length)
			{
				lostWaypointPosition = 0;
			}
			return;
		}
		Vector3 nextNodePosition = myPath.goalPath[pathPosition];
		nextNodePosition.y = groundPosition;
		Vector3 myPosition = base.transform.position;
		myPosition.y = groundPosition;
		Vector3 moveStep = nextNodePosition - myPosition;
		moveStep.Normalize();
		moveStep *= mySpeed * Time.deltaTime;
		base.transform.position = myPosition + moveStep;
		base.transform.rotation = Quaternion.Slerp(base.transform.rotation, Quaternion.LookRotation(moveStep), Time.deltaTime * myTurnSpeed);
		if ((base.transform.position - nextNodePosition).sqrMagnitude < 0.05f)
		{
			pathPosition--;
			if (pathPosition < 0 && CheckIfStillLost())
			{
				lostWaypointPosition++;
				if (lostWaypointPosition == lostWaypoints.Length)
				{
					lostWaypointPosition = 0;
				}
			}
		}
	}

	/// <summary>
	/// Returns false and clears isLost when the current patrol waypoint has a usable path;
	/// otherwise it advances the waypoint index with wrap-around so successive checks try each
	/// waypoint.
	/// </summary>
	private bool CheckIfStillLost()
	{
		pathGrid.FindPath(ref myPath, base.transform.position, myWaypointPath.waypointNodes[myCurrentWaypointNode].transform.position, filterFlags, oversizedEnemy);
		if (myPath.goalPath.Length > 1)
		{
			pathPosition = myPath.goalPath.Length - 2;
			isLost = false;
			return false;
		}
		myCurrentWaypointNode++;
		if (myCurrentWaypointNode == myWaypointPath.waypointNodes.Length)
		{
			myCurrentWaypointNode = 0;
		}
		myPath.ResetMe();
		pathPosition = 0;
		return true;
	}

	/// <summary>
	/// Gathers every transform under parent at any depth, drops this enemy's own transform, and
	/// sorts the rest by name with string.CompareTo.
	/// </summary>
	private Transform[] SortTransforms(Transform parent)
	{
		List<Component> components = new List<Component>(parent.GetComponentsInChildren(typeof(Transform)));
		List<Transform> transforms = components.ConvertAll((Component c) => (Transform)c);
		transforms.Remove(base.transform);
		transforms.Sort((Transform a, Transform b) => a.name.CompareTo(b.name));
		return transforms.ToArray();
	}

	internal virtual void DestroyMe(bool displayFx, Vector3 explostionPosition)
	{
		DestroyMe(displayFx, explostionPosition, false);
	}

	/// <summary>
	/// Later calls do nothing once isDead is set. Hides and disables the enemy first, then triggers
	/// effects, reports the kill and coins to the mission manager, and clears frozen state so a
	/// reactivated enemy starts unfrozen.
	/// </summary>
	internal virtual void DestroyMe(bool displayFX, Vector3 explosionPosition, bool autoPickupCoins)
	{
		if (isDead)
		{
			return;
		}
		if (inDoorCollision)
		{
			inDoorCollision.RemoveContact();
		}
		SetState(false);
		explosionPosition.y = base.transform.position.y;
		if (displayFX)
		{
			explosionGroup.transform.position = base.transform.position;
			explosionGroup.Activate();
			missionManager.TurnOnFXLight(new Color(1f, 0.9607843f, 0.7647059f), 10f, 1f, base.transform.position);
		}
		missionManager.DestroyedEnemy(this, true, !noToken);
		missionManager.SpawnCoinExplosion(base.transform.position, autoPickupCoins);
		if (myShadow)
		{
			myShadow.SetState(false);
		}
		isDead = true;
		isActive = false;
		audioControl.PlaySound(AudioAsset.explosion, 1f, 1f, 0);
		audioControl.PlayApplause(false);
		if (audioSource)
		{
			audioSource.Stop();
		}
		myFreezeShadow.SetState(false);
		foreach (FXMaterialFlopper flopper in freezeFloppers)
		{
			flopper.SetState(false);
		}
		isFrozen = false;
		isFrozenTimer = 0f;
		isThawing = false;
		if (!base.rigidbody.isKinematic)
		{
			base.rigidbody.angularVelocity = Vector3.zero;
			base.rigidbody.velocity = Vector3.zero;
		}
	}

	/// <summary>
	/// Toggles every child renderer and collider; bullets and gun flash are switched off in both
	/// cases. The line of sight opacity restarts at zero with a fade-on, so turning it on fades it
	/// in.
	/// </summary>
	internal virtual void SetState(bool on)
	{
		Renderer[] componentsInChildren = GetComponentsInChildren<Renderer>();
		foreach (Renderer renderer in componentsInChildren)
		{
			renderer.enabled = on;
		}
		Collider[] colliders = GetComponentsInChildren<Collider>();
		foreach (Collider collider in colliders)
		{
			collider.enabled = on;
		}
		foreach (EnemyBullets bullet in enemyBullets)
		{
			bullet.SetState(false);
		}
		if (myGunFlash)
		{
			myGunFlash.renderer.enabled = false;
		}
		if (myLineOfSight)
		{
			myLineOfSight.opacity = 0f;
			myLineOfSight.FadeOn();
			myLineOfSight.SetState(on);
		}
		if (audioSource)
		{
			audioSource.Stop();
		}
	}

	/// <summary>
	/// Shows the body and shadow but keeps bullets, gun flash and line of sight hidden; colliders
	/// are left to ActivateCollision.
	/// </summary>
	internal virtual void ActivateRender()
	{
		Renderer[] componentsInChildren = GetComponentsInChildren<Renderer>();
		foreach (Renderer renderer in componentsInChildren)
		{
			renderer.enabled = true;
		}
		if (myShadow)
		{
			myShadow.SetState(true);
		}
		foreach (EnemyBullets bullet in enemyBullets)
		{
			bullet.SetState(false);
		}
		if (myGunFlash)
		{
			myGunFlash.renderer.enabled = false;
		}
		if (myLineOfSight)
		{
			myLineOfSight.renderer.enabled = false;
		}
	}

	internal void ActivateCollision()
	{
		Collider[] componentsInChildren = GetComponentsInChildren<Collider>();
		foreach (Collider collider in componentsInChildren)
		{
			collider.enabled = true;
		}
	}

	/// <summary>
	/// Finds the line of sight on first use and assigns the default material through
	/// renderer.material before fading it in.
	/// </summary>
	internal virtual void FadeInLineOfSight()
	{
		if (!myLineOfSight)
		{
			myLineOfSight = GetComponentInChildren<LineOfSightRenderer>();
		}
		if (myLineOfSight)
		{
			myLineOfSight.renderer.material = lineOfSightMaterial;
			myLineOfSight.SetState(true);
			myLineOfSight.FadeOn();
		}
	}

	/// <summary>
	/// Sets opacity to zero so a later FadeInLineOfSight starts from invisible.
	/// </summary>
	internal virtual void SetupLineOfSightToFade()
	{
		if (!myLineOfSight)
		{
			myLineOfSight = GetComponentInChildren<LineOfSightRenderer>();
		}
		if (myLineOfSight)
		{
			myLineOfSight.opacity = 0f;
		}
	}

	/// <summary>
	/// A layer 11 contact forces TRACKPLAYER for 1 second unless frozen; a layer 14 contact with
	/// the ball armed and not already tracked turns the enemy toward the ball for 1 second and
	/// starts a 6-second ball chase.
	/// </summary>
	private void OnCollisionEnter(Collision collision)
	{
		if (collision.collider.gameObject.layer == 11 && !isFrozen)
		{
			forceTrackPlayerTime = 1f;
		}
		if (currentBehviour != EnemyBehaviour.TRACKBALL && isNewBallToTrack && collision.collider.gameObject.layer == 14)
		{
			forceTrackBallTime = 1f;
			trackBallTimer = timeTracksBall;
		}
	}

	/// <summary>
	/// The 5-second wait keeps the enemy still after the kill.
	/// </summary>
	internal void KillPlayer(EnemyType enemyType)
	{
		thePlayer.KillMe(base.transform.position, 1, enemyType);
		InitializeWait(5f);
		forcedAnimation = EnemyAnimationState.ATTACK;
		forcedAnimationTime = 1f;
	}

	/// <summary>
	/// Counts down the freeze: under 2 seconds the frost shadow melts, under 0.65 seconds the enemy
	/// shakes with a random yaw of up to 7 degrees per frame and plays a thaw sound once, and at
	/// zero it unfreezes. Example: with masterFrozenTime 5, melting starts after 3 seconds and
	/// shaking after 4.35.
	/// </summary>
	protected void UpdateFrozen()
	{
		isFrozenTimer -= Time.deltaTime;
		if (isFrozenTimer <= 0f)
		{
			isFrozen = false;
			SetFrozenMaterials(false);
			audioControl.PlaySound(AudioAsset.frostEscape);
			frozenExplosion.Activate();
		}
		if (isFrozenTimer < 2f)
		{
			myFreezeShadow.MeltMe();
		}
		if (isFrozenTimer < 0.65f)
		{
			base.transform.Rotate(0f, Random.Range(-7f, 7f), 0f);
			if (!isThawing)
			{
				isThawing = true;
				audioControl.PlaySound(AudioAsset.frostHit);
			}
		}
	}

	/// <summary>
	/// Freezes for gameControl.masterFrozenTime, drops any sighting through PlayerInvisible(0) and
	/// cuts shooting; zeroing shootPlayerTimer keeps UpdateBehaviour from holding SHOOTPLAYER after
	/// the thaw.
	/// </summary>
	internal void FreezeMe()
	{
		if (!base.rigidbody.isKinematic)
		{
			base.rigidbody.angularVelocity = Vector3.zero;
			base.rigidbody.velocity = Vector3.zero;
		}
		isFrozen = true;
		isFrozenTimer = gameControl.masterFrozenTime;
		frozenExplosion.transform.position = base.transform.position;
		frozenExplosion.Activate();
		audioControl.PlaySound(AudioAsset.frostHit);
		isThawing = false;
		SetFrozenMaterials(true);
		PlayerInvisible(0f);
		disabledShootFx = true;
		if (enemyBullets != null)
		{
			foreach (EnemyBullets bullet in enemyBullets)
			{
				bullet.SetState(false);
			}
		}
		if (myGunFlash)
		{
			myGunFlash.renderer.enabled = false;
		}
		if (myLineOfSight)
		{
			myLineOfSight.renderer.enabled = false;
		}
		if (myGunFlash)
		{
			myGunFlash.animation.Play();
		}
		shootPlayerTimer = 0f;
		if (shellCasing1)
		{
			shellCasing1.emit = false;
			shellCasing1.renderer.enabled = false;
			shellCasing2.emit = false;
			shellCasing2.renderer.enabled = false;
		}
		if (audioSource)
		{
			audioSource.Stop();
		}
	}

	/// <summary>
	/// Empty hook for subclasses to swap to and from frozen materials.
	/// </summary>
	protected virtual void SetFrozenMaterials(bool on)
	{
	}

	/// <summary>
	/// Always cancels ball tracking; the wait is only set when the player was being seen.
	/// </summary>
	internal virtual void PlayerInvisible(float theWaitTime)
	{
		canSeeBall = false;
		canSeeBall0 = false;
		trackBallTimer = 0f;
		updateTrackBallPathTimer = 0f;
		if (canSeePlayer)
		{
			canSeePlayer = false;
			canSeePlayer0 = false;
			trackPlayerTimer = 0f;
			waitTime = theWaitTime;
		}
	}

	/// <summary>
	/// Meant for repeated calls while the enemy is being hit; each call subtracts the frame time,
	/// so at 60 frames per second about 12 calls exhaust the 0.2 seconds and destroy the enemy.
	/// </summary>
	internal void ShotByPlayer()
	{
		if (!isDead)
		{
			shootDestroyTime -= Time.deltaTime;
			if (shootDestroyTime <= 0f)
			{
				DestroyMe(true, base.transform.position);
			}
		}
	}

	/// <summary>
	/// Stops or resumes the animation; while paused Update skips all AI but still zeroes the
	/// rigidbody velocity.
	/// </summary>
	internal void Pause(bool on)
	{
		if (!on)
		{
			myAnimationNode.Play();
		}
		else
		{
			myAnimationNode.Stop();
		}
		isPaused = on;
	}
}
