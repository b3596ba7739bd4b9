/*
 * Drives a Unity enemy that each frame picks one behaviour from what it can see and from its
 * timers, then runs that behaviour. Awake wires up child parts, effects and a closed waypoint
 * loop. Update zeroes physics motion and exits early when dead, paused, inactive or frozen;
 * otherwise it checks sight, lets UpdateBehaviour choose, dispatches, and copies this frame's
 * values into the "0" fields for edge checks next frame. For large heading changes CheckTurn
 * starts a timed turn: isTurning makes UpdateBehaviour pick SCAN, and Turn rotates until the turn
 * completes.
 */
using UnityEngine;

public class EnemyAttack : Enemy
{
	/// <summary>
	/// Timed-turn state, set by CheckTurn, advanced by Turn, and reset in ActivateInternal and when
	/// the enemy leaves SCAN.
	/// </summary>
	private bool isTurning;
	private float fixedTurnSpeed;
	private Quaternion turnStart;
	private Quaternion turnEnd;
	private float turnLerp;
														
	private void Awake()
	{
		timeTracksPlayer = 0.5f;
		mySpeed = 0.29999998f;
		myTurnSpeed = 4.0f;
		CreateShadow();
		
		myGunFlash = transform.FindChild("EnemyMobileGunFlash");
		myGunFlash.renderer.enabled = false;

		GameObject explosionG = Instantiate(Resources.Load("ExplosionGroup"), transform.position, transform.rotation) as GameObject;
		explosionGroup = explosionG.GetComponent<FXTrigger>();

		myAnimationNode = transform.FindChild("EnemyMobile").GetComponent<Animation>();
		gridAABB = new Int2[2];
		gridAABB[0] = new Int2(-1, -1);
		gridAABB[1] = new Int2(-1, -1);

		animationState = EnemyAnimationState.MOVE;
		animationState0 = EnemyAnimationState.NULL;

		directionNode = transform;

		shellCasing1 = transform.FindChild("EnemyShellCasings1").GetComponent<ParticleEmitter>();
		shellCasing2 = transform.FindChild("EnemyShellCasings2").GetComponent<ParticleEmitter>();

		enemyBullets = GetComponentsInChildren<EnemyBullets>();
		foreach (EnemyBullets bul in enemyBullets) {
			bul.enemyType = EnemyType.Mobile;
		}

		enemyHead = transform.FindChild("EnemyMobileHead");
		enemyLookTarget = GetComponentInChildren<EnemyLookTarget>();

		lookDirectionNode = transform;

		LostWaypoint[] waypoints = (LostWaypoint[])FindObjectsOfType(typeof(LostWaypoint));
		// One extra slot holds a copy of the first waypoint, so the last entry leads back to the
		// start.
		lostWaypoints = new Vector3[waypoints.Length + 1];
		for (int i = 0; i < waypoints.Length; i++) {
			lostWaypoints[i] = waypoints[i].transform.position;
		}

		lostWaypoints[lostWaypoints.Length - 1] = lostWaypoints[0];			
		
		GameObject frostExplode = Instantiate(Resources.Load("FrostExplode")) as GameObject;
		frozenExplosion = frostExplode.GetComponent<FXTrigger>();

		GameObject fshadowGO = Instantiate(Resources.Load("PlayerBallFreezeShadow"), transform.position, Quaternion.Euler(0.0f, 0.0f, 0.0f)) as GameObject;
		myFreezeShadow = fshadowGO.GetComponent<BallFrostShadow>();
		myFreezeShadow.myParent = transform;
		myFreezeShadow.SetState(false);
		freezeFloppers = GetComponentsInChildren<FXMaterialFlopper>();

		// With no flags configured, the defaults 1 and 2 OR bits 2 and 4 into filterFlags, adding
		// 6.
		if (publicfilterFlags.Length == 0) {
			publicfilterFlags = new int[]{1,2};
		}
		for (int i = 0; i < publicfilterFlags.Length; i++) {
			filterFlags |= 1 << publicfilterFlags[i];	
		}
		forceUpdateTimesWaypointHasBeenTheSame = 0;
		forceUpdateCurrentWaypoint = -1;

		inKillShapeVolume = false;
		
		audioSource = GetComponent<AudioSource>();
	}
	
	private void Update()																			  
	{
		// Physics motion is cleared before the early returns, so the body stays still even while
		// dead, paused or frozen.
		rigidbody.velocity = Vector3.zero;
		rigidbody.angularVelocity = Vector3.zero;
		
		if (isDead) {
			return;
		}

		if (isPaused) {
			return;
		}

		if (isActive == false) {
			return;
		}

		if (isFrozen) {
			UpdateFrozen();
			return;
		}
		
		CheckPlayerVisibility();

		canSeeBall = CheckBallVisibility();

		// Only the frame the ball comes into view restarts the ball-tracking timer.
		if (canSeeBall && canSeeBall0 == false) {
			trackBallTimer = timeTracksBall;
		}
		
		UpdateBehaviour();
		UpdateLineOfSight();

		if (currentBehviour == EnemyBehaviour.FOLLOWPATH) {
			FollowPath();
		}

		if (currentBehviour == EnemyBehaviour.LOST) {
			UpdateLost();
		}
		
		if (currentBehviour == EnemyBehaviour.TRACKBALL) {
			TrackBall();
		}
		
		if (currentBehviour == EnemyBehaviour.TRACKPLAYER) {
			TrackPlayer();
		}
		
		if (currentBehviour == EnemyBehaviour.SHOOTPLAYER) {
			ShootPlayer();
		}

		if (currentBehviour == EnemyBehaviour.SCAN) {
			Turn();
		}
		
		if (currentBehviour == EnemyBehaviour.WAIT) {
			Wait();	
		}
		
		UpdateAnimation();
		UpdateLookTarget();
		
		// Leaving SCAN before the turn finishes cancels it, so the next CheckTurn starts from the
		// current rotation.
		if (currentBehaviour0 == EnemyBehaviour.SCAN && currentBehviour != EnemyBehaviour.SCAN) {
			isTurning = false;
			turnLerp = 0.0f;
		}
		
		canSeePlayer0 = canSeePlayer;
		currentBehaviour0 = currentBehviour;
		canSeeBall0 = canSeeBall;
		position0 = transform.position;
		animationState0 = animationState;	
	}


	protected override void ActivateInternal()
	{
		isTurning = false;
		turnLerp = 0.0f;
	}

	private void Turn()
	{
		// turnLerp runs from 0 to 1 at fixedTurnSpeed per second and is clamped at 1, which also
		// ends the turn.
		turnLerp += Time.deltaTime * fixedTurnSpeed;
		if (turnLerp >= 1.0f) {
			turnLerp = 1.0f;
			isTurning = false;
		}

		transform.rotation = Quaternion.Lerp(turnStart, turnEnd, turnLerp);
	}

	protected override void TrackBall()
	{
		trackBallTimer -= Time.deltaTime;
		
		if (canSeeBall || forceTrackBallTime > 0.0f) {
			
			Vector3 ballPosition = thePlayer.playerBall.transform.position;
			// Both points are flattened to groundPosition, so the slerp changes only yaw.
			ballPosition.y = groundPosition;
		
			Vector3 trackPosition = transform.position;
			trackPosition.y = groundPosition;
		
			ballPosition -= trackPosition;
			
			directionNode.rotation = Quaternion.Slerp(directionNode.rotation, Quaternion.LookRotation(ballPosition), Time.deltaTime * 5.0f);
		}
	
		// When the timer runs out, UpdateBehaviour no longer picks TRACKBALL.
		if (trackBallTimer <= 0.0f) {
			isNewBallToTrack = false;
		}
	}

	protected override void UpdateBehaviour()
	{
		// Once shooting starts, the choice is held while shootPlayerTimer is positive.
		if (currentBehaviour0 == EnemyBehaviour.SHOOTPLAYER && shootPlayerTimer > 0.0f) {
			return;
		}
		
		// Later checks override earlier ones, so priority rises from FOLLOWPATH through LOST,
		// WAIT, SCAN, TRACKBALL, forced TRACKPLAYER, and then the seen-player cases.
		currentBehviour = EnemyBehaviour.FOLLOWPATH;
		
		if (isLost) {
			currentBehviour = EnemyBehaviour.LOST;
		}
		
		if (waitTime > 0.0f) {
			currentBehviour = EnemyBehaviour.WAIT;
		}

		if (isTurning) {
			currentBehviour = EnemyBehaviour.SCAN;
		}
		
		//Track Ball
		if (trackBallTimer > 0.0f && isNewBallToTrack) {
			currentBehviour = EnemyBehaviour.TRACKBALL;
		}
		
		if (forceTrackBallTime > 0.0f) {
			forceTrackBallTime -= Time.deltaTime;
		}
		// Forced tracking only covers spells without direct sight, so seeing the target clears its
		// forced time.
		if (canSeeBall) {
			forceTrackBallTime = 0.0f;
		}
			
		if (canSeePlayer) {
			forceTrackPlayerTime = 0.0f;
		}
		
		if (forceTrackPlayerTime > 0.0f) {
			forceTrackPlayerTime -= Time.deltaTime;
			currentBehviour = EnemyBehaviour.TRACKPLAYER;
		}

		if (canSeePlayer) {
			if (canSeePlayer0 == false) {
				trackPlayerTimer = timeTracksPlayer;
			}
			
			currentBehviour = EnemyBehaviour.TRACKPLAYER;
			
			// A visible player is tracked until trackPlayerTimer (0.5 s from Awake) reaches zero;
			// the enemy then shoots and reloads shootPlayerTimer.
			if (trackPlayerTimer <= 0.0f) {
				currentBehviour = EnemyBehaviour.SHOOTPLAYER;
				shootPlayerTimer = timeShootsPlayer;
			}
		}
	}

	protected override void CheckTurn(Vector3 newDirection)
	{
		float angleDist = Vector3.Angle(newDirection, transform.forward);
		
		// Turns over 40 degrees become a timed turn; smaller ones slerp in place at myTurnSpeed.
		if (angleDist > 40.0f) {
			turnEnd = Quaternion.LookRotation(newDirection);
			turnStart = transform.rotation;
			turnLerp = 0.0f;
			isTurning = true;
			// Speed is 1 - angle/180 + 0.2 per second. At 90 degrees that gives 0.7, so the turn
			// takes about 1.4 s; at 180 degrees it gives 0.2, or 5 s.
			fixedTurnSpeed = angleDist / 180.0f;
			fixedTurnSpeed = 1.0f - fixedTurnSpeed;
			fixedTurnSpeed += 0.2f;
		} else {
			transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(newDirection), Time.deltaTime * myTurnSpeed);	
		}
	}

	protected override void SetFrozenMaterials(bool on)
	{
		// Freezing or thawing always drops any ball tracking in progress.
		trackBallTimer = 0.0f;
		
		if (on) {
			myAnimationNode.Stop();
			myFreezeShadow.SetState(true);
			foreach (FXMaterialFlopper flopper in freezeFloppers) {
				flopper.SetState(true);
			}
			myLineOfSight.SetState(false);
		} else {
			myAnimationNode.Play();
			myFreezeShadow.SetState(false);
			foreach (FXMaterialFlopper flopper in freezeFloppers) {
				flopper.SetState(false);
			}	
			myLineOfSight.SetState(true);	
		}
	}
}
