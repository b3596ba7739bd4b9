using UnityEngine;

public class EnemySeeker : Enemy {

	// enemy seeker variables
	private float shootPlayerTime;							// how long to shoot the player
	private float seekPlayerTimer;							// how to update the player's position
	private float seekPlayerTime;							// how to update the player's position
	private float seekPlayerPathID;							// the path id
	
	private float speedSeek;								// speed when seeking player
	private float speedNormal;								// speed normal
	
	private bool trackPlayerAfterHittingLastPosition;	// track the player even though it doesnt see him at first
	
	private Vector3 lastPlayerPosition;						// last known position of the player
	
	private Renderer enemySeekerElectric;					// this is the renderer of the electric circle
	private ParticleRenderer enemySeekerElectricParticles;	// these are the electric particles
	
	private void Awake() {
		// set variables
        timeTracksPlayer = 0.20f;
        speedNormal = 0.36f;
        speedSeek = 1.02f;
        mySpeed = speedNormal;
        myTurnSpeed = 3.00f;
		
		// effects
        GameObject temp = Instantiate(Resources.Load("ExplosionGroup"), transform.position, transform.rotation) as GameObject;
        explosionGroup = temp.GetComponent<FXTrigger>();
        
		// animation
		myAnimationNode = transform.FindChild("EnemySeeker").GetComponent<Animation>();
		
		// create grid array
		gridAABB = new Int2[2];
		gridAABB[0] = new Int2(-1, -1);
		gridAABB[1] = new Int2(-1, -1);
		
		// init animation
		animationState = EnemyAnimationState.MOVE;
		animationState0 = EnemyAnimationState.NULL;
		
		// rotateable
		directionNode = transform;
		lookDirectionNode = transform;
		
		// time to shoot
		shootPlayerTime = 4.00f;
		shootPlayerTimer = shootPlayerTime;
		
		// seek player timer
		seekPlayerTimer = 0.00f;
		seekPlayerTime = 10.00f;
		
		// reset track player after hitting last position
		trackPlayerAfterHittingLastPosition = false;
		
		// slow down the rotation
		rigidbody.angularDrag = 0.50f;
		
		// get lost waypoints
		LostWaypoint[] temp2 = (LostWaypoint[])FindObjectsOfType(typeof(LostWaypoint));
		// One extra slot repeats the first waypoint, so the list closes into a loop. With no
		// LostWaypoint in the scene the array has one slot and reading index 0 fails.
		lostWaypoints = new Vector3[temp2.Length + 1];
		for (int i = 0; i < temp2.Length; i++) {
			lostWaypoints[i] = temp2[i].transform.position;
		}
		// Runs after the loop, so index 0 already holds the first waypoint.
		lostWaypoints[lostWaypoints.Length - 1] = lostWaypoints[0];
		
		GameObject tempFrozen = Instantiate(Resources.Load("FrostExplode")) as GameObject;
		frozenExplosion = tempFrozen.GetComponent<FXTrigger>();
		
		GameObject temp3 = Instantiate(Resources.Load("PlayerBallFreezeShadow"), transform.position, Quaternion.Euler(0.00f, 0.00f, 0.00f)) as GameObject;
		myFreezeShadow = temp3.GetComponent<BallFrostShadow>();
		myFreezeShadow.myParent = transform;
		myFreezeShadow.SetState(false);
		
		freezeFloppers = GetComponentsInChildren<FXMaterialFlopper>();
		enemySeekerElectric = myAnimationNode.transform.FindChild("EnemySeeker").FindChild("EnemySeekerElectric").renderer;
		enemySeekerElectricParticles = enemySeekerElectric.GetComponentInChildren<ParticleRenderer>();
		
		// flags
		if (publicfilterFlags.Length == 0) {
			publicfilterFlags = new int[]{1};
		}
		for (int i = 0; i < publicfilterFlags.Length; i++) {
			filterFlags = filterFlags | 1 << publicfilterFlags[i];
		}
	}
	
	public override void Init() {
		// normal init for all enemies
        gameControl = Camera.main.GetComponent<GameControl>();
        audioControl = gameControl.GetAudioControl();
        missionManager = gameControl.missionManager;
        thePlayer = gameControl.thePlayer;
		pathGrid = gameControl.pathGrid;
		
		// create the shadow
		GameObject tempShadow = Instantiate(Resources.Load("EnemyMobileShadow"), transform.position, transform.rotation) as GameObject;
		myShadow = tempShadow.GetComponent<PlayerShadow>();
		myShadow.myParent = transform;
		myShadow.SetState(false);
		
		// load materials
		lineOfSightMaterialRed = Resources.Load("Materials/LineOfSightRed") as Material;
		lineOfSightMaterialOrange = Resources.Load("Materials/LineOfSightOrange") as Material;
		
		// line of sight object
		myLineOfSight = GetComponentInChildren<LineOfSightRenderer>();
		lineOfSightMaterial = myLineOfSight.renderer.sharedMaterial;
		
		// set viewAngle
		viewAngle = 40.00f;
		myLineOfSight.viewAngle = viewAngle;
		
		// forced to attack or track ball timer
		forceTrackPlayerTime = 0.00f;
		forceTrackBallTime = 0.00f;
	}
	
	// called when the Kill Shape activates it
	protected override void ActivateInternal() {
		mySpeed = speedNormal;
	}
	
	private void Update() {
		// attached to an elevator
		// velocity is not the correct way to move, it is better that the elevator moves the objects attached.
		
		rigidbody.velocity = Vector3.zero;
		
		if (isDead == true)
			return;
			
		if (isActive == false)
			return;
			
		if (isPaused == true)
			return;
						
		if (isFrozen == true) {
			UpdateFrozen();
			return;
		}
		
		// check visibility
		CheckPlayerVisibility();
		
		// check ball visibility
		if (currentBehviour != EnemyBehaviour.SHOOTPLAYER) {
			canSeeBall = CheckBallVisibility();
			if (canSeeBall == true && canSeeBall0 == false) {
				// A newly spotted ball (a false-to-true edge) starts a six-second tracking window.
				trackBallTimer = timeTracksBall;
			}
		}
	
		// decide how to behave
		UpdateBehaviour();
		
		// line of sight material
		UpdateLineOfSight();
		
		// behaviour dependent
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
		if (currentBehviour == EnemyBehaviour.WAIT) {
			Wait();
		}
		
		UpdateAnimation();
		UpdateAudio();
		
		// set references for the next frame
		canSeePlayer0 = canSeePlayer;
		// These hold last frame's values for the edge checks in the next Update.
		currentBehaviour0 = currentBehviour;
		canSeeBall0 = canSeeBall;
		position0 = transform.position;
		animationState0 = animationState;
		
		// draw path
		pathGrid.DrawPath(myPath.goalPath);
	}
	
	protected override void CheckStuck() {
		// check for stuck state
		distanceMoved = (transform.position - position0).magnitude;
		
		if (currentBehviour == EnemyBehaviour.FOLLOWPATH || currentBehviour == EnemyBehaviour.SHOOTPLAYER) {
			if (distanceMoved != 0.00f) {
				stuckTestTimer = stuckTest;
			} else {
				stuckTestTimer -= Time.deltaTime;
				
				// The stuck branch is empty, so reaching zero has no effect.
				if (stuckTestTimer <= 0.00f) {
				}
			}
		} else {
			stuckTestTimer = stuckTest;
		}
	}
	
	// set the animation state and call functions
	internal override void UpdateAnimation() {
		// animation
		animationState = EnemyAnimationState.MOVE;
		
		if (currentBehviour == EnemyBehaviour.WAIT) {
			animationState = EnemyAnimationState.SCAN;
		}
		
		if (forcedAnimationTime > 0.00f) {
			forcedAnimationTime -= Time.deltaTime;
			animationState = forcedAnimation;
		}
		
		// check for animation
		if (animationState != animationState0) {
			if (animationState == EnemyAnimationState.MOVE)
				myAnimationNode.CrossFade("move", 0.60f);
			if (animationState == EnemyAnimationState.ATTACK)
				myAnimationNode.Play("attack");
			if (animationState == EnemyAnimationState.SCAN)
				myAnimationNode.CrossFade("wait", 0.60f);
		}		
	}
	
	protected override void ShootPlayer() {
		// A dead or hidden player ends the chase at once, with a 1.5 second wait.
		if (thePlayer.isDead == true || thePlayer.isInManhole == true) {
			shootPlayerTimer = 0.00f;
			mySpeed = speedNormal;
			myPath.ResetMe();
			pathPosition = 0;
			InitializeWait(1.50f);
			return;
		}
		
		
		// original
		if (currentBehaviour0 != EnemyBehaviour.SHOOTPLAYER) {
			shootPlayerTimer = shootPlayerTime;
			seekPlayerTimer = 0.00f;
			lastPlayerPosition = thePlayer.transform.position;
			lastPlayerPosition.y = thePlayer.groundPosition;
		}
		
		// faster speed when attacking
		mySpeed = speedSeek;
		
		// track the player even though he cant see him right now
		if (trackPlayerAfterHittingLastPosition == false && canSeePlayer == false) {
			// The player counts as lost only when the seeker has no active path or its path was
			// built while the player was out of sight.
			if (pathPosition == 0 || myPath.timeCreatedPath != seekPlayerPathID) {
				trackPlayerAfterHittingLastPosition = true;
			}
		}
		
		// original
		if (canSeePlayer == true) {
			lastPlayerPosition = thePlayer.transform.position;
			lastPlayerPosition.y = thePlayer.groundPosition;
			shootPlayerTimer = shootPlayerTime;
			trackPlayerAfterHittingLastPosition = false;
		} else {
			if (trackPlayerAfterHittingLastPosition == true) {
				// While lost, the timer runs down but the player's position is still followed,
				// except in a manhole.
				shootPlayerTimer -= Time.deltaTime;
				if (thePlayer.isInManhole == false) {
					lastPlayerPosition = thePlayer.transform.position;
					lastPlayerPosition.y = thePlayer.groundPosition;
				}
			}
			
			// normal speed
			if (shootPlayerTimer < 0.50f)
				mySpeed = speedNormal;
			
			// start waiting if the chase has gone on for a long time
			if (shootPlayerTimer <= 0.00f) {
				shootPlayerTimer = 0.00f;
				mySpeed = speedNormal;
				myPath.ResetMe();
				pathPosition = 0;
				InitializeWait(2.00f);
				return;
			}
		}
		
		// seekPlayerTimer grows at ten per second, so the path is rebuilt about every 0.1 seconds.
		seekPlayerTimer += Time.deltaTime * seekPlayerTime;
		if (seekPlayerTimer >= 1.00f) {
			seekPlayerTimer = 0.00f;
			pathGrid.FindPath(ref myPath, transform.position, lastPlayerPosition, filterFlags, false);
			if (myPath.goalPath.Length > 1) {
				// The path is walked from the end of goalPath toward index 0; the last entry is
				// skipped and the walk starts at the second-last one.
				pathPosition = myPath.goalPath.Length - 2;
			} else {
				myPath.ResetMe();
				pathPosition = 0;
			}
			
			// if he sees the player, set the seek player path id so that if he updates the path, he will still be able to see him, so we dont count him lost
			if (canSeePlayer == true) {
				// Records the path built while the player was in view, so a later rebuild is not
				// mistaken for a loss of sight.
				seekPlayerPathID = myPath.timeCreatedPath;
			}
		}
		
		if (myPath.goalPath.Length == 0)
			return;
		
		// find destination and direction
		Vector3 destination = myPath.goalPath[pathPosition];
		// Height is taken from groundPosition so the move stays flat.
		destination.y = groundPosition;
		
		// find position
		Vector3 position = transform.position;
		position.y = groundPosition;
		
		// find direction
		Vector3 direction = destination - position;
		direction.Normalize();
		
		// move towards point
		direction *= mySpeed * Time.deltaTime;
		transform.position = position + direction;
		
		// turn towards direction
		transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(direction), Time.deltaTime * myTurnSpeed);
		
		// next path if we are close enough
		if ((transform.position - destination).sqrMagnitude < 0.05f) {
			pathPosition--;
			if (pathPosition < 0)
			{
				myPath.ResetMe();
				pathPosition = 0;
				// A path that ends sets the timer to 1, so the next frame searches again.
				seekPlayerTimer = 1.00f;
				if (canSeePlayer == false) {
					shootPlayerTimer = 0.00f;
					mySpeed = speedNormal;
					InitializeWait(2.00f);
				}
			}
		}
	}

	// do not have him wait unless the enemy finished shooting the player	
	protected override void UpdateBehaviour() {
		// Once shooting starts, the state is held until shootPlayerTimer runs out; ShootPlayer
		// itself ends the chase.
		if (currentBehaviour0 == EnemyBehaviour.SHOOTPLAYER && shootPlayerTimer > 0.00f) {
			return;
		}
		
		// default
		currentBehviour = EnemyBehaviour.FOLLOWPATH;
	
		// waiting
		if (waitTime > 0.00f) {
			currentBehviour = EnemyBehaviour.WAIT;
		}
		
		// is lost
		if (isLost == true) {
			currentBehviour = EnemyBehaviour.LOST;
		}
		
		// sees the ball, track ball
		if (trackBallTimer > 0.00f && isNewBallToTrack == true) {
			currentBehviour = EnemyBehaviour.TRACKBALL;
		}
		
		// force to track player or attack player
		if (forceTrackBallTime > 0.00f)
			forceTrackBallTime -= Time.deltaTime;
		
		if (canSeeBall == true)
			forceTrackBallTime = 0.00f;
		
		if (canSeePlayer == true) {
			forceTrackPlayerTime = 0.00f;
		}
		
		if (forceTrackPlayerTime > 0.00f) {
			forceTrackPlayerTime -= Time.deltaTime;
			currentBehviour = EnemyBehaviour.TRACKPLAYER;
		}
		
		// sees the player, track player or shoot player
		if (canSeePlayer == true) {
			// Sight just gained: restart the track delay before shooting.
			if (canSeePlayer0 == false)
				trackPlayerTimer = timeTracksPlayer;
			
			currentBehviour = EnemyBehaviour.TRACKPLAYER;
			
			if (trackPlayerTimer <= 0.00f) {
				currentBehviour = EnemyBehaviour.SHOOTPLAYER;
				shootPlayerTimer = timeShootsPlayer;
			}
		}
	}


	internal override void SetState(bool on) {
		Renderer[] allRends = GetComponentsInChildren<Renderer>();
		foreach (Renderer t in allRends)
		{
			t.enabled = on;
		}
		Collider[] allColl = GetComponentsInChildren<Collider>();
		foreach (Collider t in allColl)
		{
			t.enabled = on;
		}
		if (myLineOfSight) {
			// The line of sight restarts its fade from fully clear each time the state is toggled.
			myLineOfSight.opacity = 0.00f;
			myLineOfSight.FadeOn();
			myLineOfSight.SetState(on);
		}
		myShadow.SetState(on);
	}
	
	internal override void ActivateRender() {
		Renderer[] allRends = GetComponentsInChildren<Renderer>();
		foreach (Renderer t in allRends)
			t.enabled = true;
		
		myShadow.SetState(true);
		
		// The enemy's renderers show, but its line-of-sight cone stays hidden.
		myLineOfSight.renderer.enabled = false;
	}
	
	protected override void SetFrozenMaterials(bool on) {
		trackBallTimer = 0.00f;
		if (on == true) {
			myAnimationNode.Stop();
			
			myFreezeShadow.SetState(true);
			
			foreach (FXMaterialFlopper t in freezeFloppers) {
				t.SetState(true);
			}

			myLineOfSight.SetState(false);
			
			// turn off the electricity
			enemySeekerElectric.enabled = false;
			enemySeekerElectricParticles.enabled = false;
		} else {
			myAnimationNode.Play();
			
			myFreezeShadow.SetState(false);
			
			foreach (FXMaterialFlopper t in freezeFloppers) {
				t.SetState(false);
			}
			
			myLineOfSight.SetState(true);
			
			// turn on the electricity
			enemySeekerElectric.enabled = true;
			enemySeekerElectricParticles.enabled = true;
		}
	}
	
	internal override void PlayerInvisible(float theWaitTime) {
		canSeeBall = false;
		canSeeBall0 = false;
		trackBallTimer = 0.00f;
		updateTrackBallPathTimer = 0.00f;
		
		// An enemy that was not seeing or tracking the player does not wait at all.
		if (canSeePlayer == false && trackPlayerTimer == 0.00f) {
			theWaitTime = 0.00f;
		}

		canSeePlayer = false;
		if (myPath != null)
			myPath.ResetMe();
		mySpeed = speedNormal;
		shootPlayerTimer = 0.00f;
		trackPlayerTimer = 0.00f;
		waitTime = theWaitTime;
	}
}
