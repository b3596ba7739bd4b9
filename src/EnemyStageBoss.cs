/*
 * Runs a stage boss enemy that keeps retargeting the waypoint nearest the player, fires pooled
 * plasma bullets when it has a clear line to the player, and takes three hits before it dies.
 * Awake builds its effects and reads the scene's waypoints, Init links it to GameControl and fills
 * the bullet pool, and Activate starts it in WAIT. Each Update picks one behaviour in
 * UpdateBehaviour, runs it, updates animation, look target and audio, then copies this frame's
 * values into the "0" fields that the next frame compares against. LateUpdate aims the head after
 * animation has posed it and moves a just-fired bullet to the muzzle.
 */
using UnityEngine;

public class EnemyStageBoss : Enemy 
{
	
	/// <summary>
	/// Set by CheckTurn for turns over 40 degrees; while true UpdateBehaviour picks SCAN, and Turn
	/// moves turnLerp from 0 to 1 between turnStart and turnEnd.
	/// </summary>
	private bool isTurning;
	private float fixedTurnSpeed;
	private Quaternion turnStart;
	private Quaternion turnEnd;
	private float turnLerp;
	
	/// <summary>
	/// Shooting is blocked while timerBeforeCanShootAgain is above zero; Update counts it down each
	/// frame.
	/// </summary>
	private float fixedTimeBeforeCanShootAgain;
	private float timerBeforeCanShootAgain;
	
	/// <summary>
	/// Starts at zero, so the first active Update looks up the nearest waypoint at once, then every
	/// two seconds.
	/// </summary>
	private float timeBeforeCheckPlayerPosition;
	
	/// <summary>
	/// Round-robin index into plasmaBullets; with three bullets the fourth shot reuses the first.
	/// </summary>
	private int plasmaBulletArrayPos;
	private PlasmaBullet[] plasmaBullets;
	private Transform gunMuzzlePosition;
	
	private bool spinTurret;
	private float spinLerp;
	private float spinSpeed;
	
	internal ParticleEmitter seekShockwave;
	
	/// <summary>
	/// Set to 3 in Init; each DestroyMe call removes one.
	/// </summary>
	internal int numLives;
	private FXFade stageBossGunFlash;
	
	private ParticleEmitter smoke;
	private ParticleEmitter sparks;
	private FXFade shockwave;
	
	/// <summary>
	/// Set when a bullet fires so LateUpdate can move it onto the muzzle after animation has moved
	/// the head this frame.
	/// </summary>
	private bool updateLateBullet;
	private PlasmaBullet whichUpdateLateBullet;
	
	private FXTrigger explosionLarge;
	
	void Awake()
	{
		// Make sure these are all set before enemy manager copies everything
		timeTracksPlayer = .5f;
		timeShootsPlayer = 1;
		fixedTimeBeforeCanShootAgain = .5f;		// Time before he can shoot again after losing line of sight of the player
		
		timerBeforeCanShootAgain = 0;
		
		mySpeed = 0.59999996f;
		myTurnSpeed = 4;
		
		GameObject shadowObject;
		// The shadow is a separate object that follows through myParent and stays hidden until
		// Activate.
		shadowObject = (GameObject)Instantiate(Resources.Load("EnemyMobileShadow"), transform.position, transform.rotation);
		myShadow = shadowObject.GetComponent<PlayerShadow>();
		myShadow.myParent = transform;
		myShadow.SetState(false);
		
		stageBossGunFlash = transform.FindChild("EnemyMobileGunFlash").GetComponent<FXFade>();
		
		GameObject explosionObject;
		explosionObject = (GameObject)Instantiate(Resources.Load("ExplosionGroup"), transform.position, transform.rotation);
		explosionGroup = explosionObject.GetComponent<FXTrigger>();
		
		myAnimationNode = transform.FindChild("EnemyStageBoss").GetComponent<Animation>();
		
		gridAABB = new Int2[2];
		gridAABB[0] = new Int2(-1, -1);
		gridAABB[1] = new Int2(-1, -1);
		
		animationState = EnemyAnimationState.MOVE;
		animationState0 = EnemyAnimationState.NULL;
		
		// The direction that we're currently pointing
		directionNode = transform;
		
		// We need to rotate the head as often as possible so that it 
		// matches the direction the player is at
		enemyHead = myAnimationNode.transform.FindChild("EnemyStageBoss").FindChild("EnemyStageBossHead");
		enemyLookTarget = GetComponentInChildren<EnemyLookTarget>();
		lookDirectionNode = enemyHead;
		
		seekShockwave = enemyHead.FindChild("EnemyHunterShockwave").GetComponent<ParticleEmitter>();
		seekShockwave.emit = false;
		
		// One extra slot closes the list into a loop: four LostWaypoints give five entries, with
		// the last equal to the first.
		LostWaypoint[] lwp = (LostWaypoint[])FindObjectsOfType(typeof(LostWaypoint));
		lostWaypoints = new Vector3[lwp.Length + 1];
		for(int i = 0; i < lwp.Length; ++i)
		{
			lostWaypoints[i] = lwp[i].transform.position;
		}
		lostWaypoints[lostWaypoints.Length - 1] = lostWaypoints[0];
		
		gunMuzzlePosition = enemyHead.FindChild("EnemyStageBossHeadGun").FindChild("EnemyStageBossMuzzlePos");
		enemyBullets = new EnemyBullets[0];
		
		smoke = transform.FindChild("EnemyStageBossSmoke").GetComponent<ParticleEmitter>();
		sparks = transform.FindChild("EnemyStageBossSparks").GetComponent<ParticleEmitter>();
		
		shockwave = transform.FindChild("EnemyStageBossShockwave").GetComponent<FXFade>();
		
		// Freeze code
		GameObject frostExplodeObject;
		frostExplodeObject = (GameObject)Instantiate(Resources.Load("FrostExplode") as GameObject);
		frozenExplosion = frostExplodeObject.GetComponent<FXTrigger>();
		
		GameObject freezeShadowObject;
		freezeShadowObject = (GameObject)Instantiate(Resources.Load("PlayerBallFreezeShadow"), transform.position, Quaternion.Euler(0, 0, 0));
		myFreezeShadow = freezeShadowObject.GetComponent<BallFrostShadow>();
		myFreezeShadow.myParent = transform;
		myFreezeShadow.SetState(false);
		
		freezeFloppers = GetComponentsInChildren<FXMaterialFlopper>();
		
		// With no flags configured, index 1 is used; each index becomes one bit, so {1, 3} adds 2
		// | 8 = 10 to filterFlags.
		if(publicfilterFlags.Length == 0)
		{
			publicfilterFlags = new int[1];
			publicfilterFlags[0] = 1;
		}
		
		for(int i = 0; i < publicfilterFlags.Length; ++i)
		{
			filterFlags = filterFlags | (1 << publicfilterFlags[i]);
		}
		
		explosionLarge = transform.FindChild("ExplosionLarge").GetComponent<FXTrigger>();
	}
	
	public override void Init()
	{
		// Needs the main camera to carry a GameControl.
		gameControl = Camera.main.GetComponent<GameControl>();
		
		audioControl = gameControl.GetAudioControl();
		
		missionManager = gameControl.missionManager;
		thePlayer = gameControl.thePlayer;
		pathGrid = gameControl.pathGrid;
		
		viewAngle = 40;
		
		forceTrackPlayerTime = 0;
		forceTrackBallTime = 0;
		forcePathFind = false;
		
		// GoToNextWaypoint returns at once unless isActive is already true.
		GoToNextWaypoint();
		
		numLives = 3;
		
		int numPlasmaBullets = 3;
		
		plasmaBullets = new PlasmaBullet[numPlasmaBullets];
		
		GameObject plasmaBulletObject;
		for(int i = 0; i < numPlasmaBullets; ++i)
		{
			// Bullets are created once and hidden, then reused by ShootPlayer.
			plasmaBulletObject = (GameObject)Instantiate(Resources.Load("PlasmaBullet"));
			plasmaBullets[i] = plasmaBulletObject.GetComponent<PlasmaBullet>();
			plasmaBullets[i].Init(EnemyType.StageBoss);
			plasmaBullets[i].SetState(false);
		}
	}
	
	public override void Activate()
	{
		// From EnemyManager
		myPath = new PathData();
		myCurrentWaypointNode = startWaypointNode;
		
		// WAIT with waitTime 0 lets UpdateBehaviour leave WAIT on the first frame.
		currentBehviour = EnemyBehaviour.WAIT;
		currentBehaviour0 = EnemyBehaviour.WAIT;
		waitTime = 0;
		
		myPath = new PathData();
		
		Vector3 newPos = transform.position;
		groundPosition = 0.01f;
		newPos.y = groundPosition;
		
		isActive = true;
		isDead = false;
		myShadow.SetState(true);
		
		forceTrackBallTime = 0;
		forceTrackPlayerTime = 0;
		trackBallTimer = 0;
		
		canSeeBall = false;
		canSeeBall0 = false;
		canSeePlayer = false;
		canSeePlayer0 = false;
		
		stuckTest = 0.1f;
		stuckTestTimer = stuckTest;
		
		ActivateInternal();
	}
	
	/// <summary>
	/// Linear scan on squared distances, which rank the same as real distances; ties keep the lower
	/// index, and node 0 must exist.
	/// </summary>
	private int FindClosestWaypointToPlayer()
	{
		int retval = 0;
		float minDist = (thePlayer.transform.position - myWaypointPath.waypointNodes[0].transform.position).sqrMagnitude;
		float dist;
		
		for(int i = 1; i < myWaypointPath.waypointNodes.Length; ++i)
		{
			dist = (thePlayer.transform.position - myWaypointPath.waypointNodes[i].transform.position).sqrMagnitude;
			if(dist < minDist)
			{
				retval = i;
				minDist = dist;
			}
		}
		
		return retval;
	}
	
	protected override void GoToNextWaypoint()
	{
		if(!isActive)
		{
			return;
		}
		
		// Once pathPosition drops below zero the path is used up, so it is reset and the waypoint
		// nearest the player becomes the target.
		pathPosition--;
		if(pathPosition < 0)
		{
			myPath.ResetMe();
			// Pick the closest waypoint to the player when we don't have a path to follow
			myCurrentWaypointNode = FindClosestWaypointToPlayer();
		}
	}
	
	void Update () 
	{
		// Velocities are zeroed every frame, even when dead or paused, so collisions never push
		// the boss.
		rigidbody.velocity = Vector3.zero;
		rigidbody.angularVelocity = Vector3.zero;
		
		if(isDead)
		{
			return;
		}
		
		if(!isActive)
		{
			return;
		}
		
		if(isPaused)
		{
			return;
		}
		
		if(isFrozen)
		{
			UpdateFrozen();
			return;
		}
		
		CheckPlayerVisibility();
		
		timeBeforeCheckPlayerPosition -= Time.deltaTime;
		if(timeBeforeCheckPlayerPosition <= 0)
		{
			timeBeforeCheckPlayerPosition = 2;
			int newPathPos = FindClosestWaypointToPlayer();
			// A new nearest waypoint drops the current path so the boss heads for the new node.
			if(myCurrentWaypointNode != newPathPos)
			{
				pathPosition = 0;
				myPath.ResetMe();
				myCurrentWaypointNode = newPathPos;
			}
		}
		
		UpdateBehaviour();
		
		if(currentBehviour == EnemyBehaviour.FOLLOWPATH)
		{
			FollowPath();
		}
		if(currentBehviour == EnemyBehaviour.LOST)
		{
			UpdateLost();
		}
		if(currentBehviour == EnemyBehaviour.TRACKBALL)
		{
			TrackBall();
		}
		if(currentBehviour == EnemyBehaviour.SHOOTPLAYER)
		{
			ShootPlayer();
		}
		if(currentBehviour == EnemyBehaviour.SCAN)
		{
			Turn();
		}
		if(currentBehviour == EnemyBehaviour.WAIT)
		{
			Wait();
		}
		
		UpdateAnimation();
		UpdateLookTarget();
		UpdateAudio();
		
		// Leaving SCAN mid-turn cancels the turn so a stale rotation doesn't resume later.
		if(currentBehaviour0 == EnemyBehaviour.SCAN && currentBehviour != EnemyBehaviour.SCAN)
		{
			// Turn off scanning
			isTurning = false;
			turnLerp = 0;
		}
		
		// Remember last position, for rotation
		canSeePlayer0 = canSeePlayer;
		currentBehaviour0 = currentBehviour;
		canSeeBall0 = canSeeBall;
		position0 = transform.position;
		
		animationState0 = animationState;
		
		if(timerBeforeCanShootAgain > 0)
		{
			timerBeforeCanShootAgain -= Time.deltaTime;
		}
	}
	
	protected override void CheckLost()
	{
	}
	
	protected override void Wait()
	{
		// UpdateBehaviour holds WAIT while this is above zero, and UpdateAnimation switches to
		// RESPAWNING below one second.
		waitTime -= Time.deltaTime;
	}
	
	protected override void ActivateInternal()
	{
		isTurning = false;
		turnLerp = 0;
	}
	
	private void Turn()
	{
		// Example: with fixedTurnSpeed 0.7 the turn takes about 1.43 seconds; clamping at 1 clears
		// isTurning, so SCAN ends on the next UpdateBehaviour.
		turnLerp += Time.deltaTime * fixedTurnSpeed;
		if(turnLerp >= 1)
		{
			turnLerp = 1;
			isTurning = false;
		}
		
		transform.rotation = Quaternion.Lerp(turnStart, turnEnd, turnLerp);
	}
	
	protected override void ShootPlayer()
	{
		// Update the shootPlayerTimer
		if(currentBehaviour0 != EnemyBehaviour.SHOOTPLAYER)
		{
			// Fires only on the first frame of SHOOTPLAYER, so each shooting spell gives one
			// bullet, aimed where the look target points.
			plasmaBullets[plasmaBulletArrayPos].Activate(enemyLookTarget.GetDirection(), gunMuzzlePosition.position);
			updateLateBullet = true;
			whichUpdateLateBullet = plasmaBullets[plasmaBulletArrayPos];
			plasmaBulletArrayPos++;
			if(plasmaBulletArrayPos == plasmaBullets.Length)
			{
				plasmaBulletArrayPos = 0;
			}
			
			stageBossGunFlash.Activate();
			// White light at the muzzle to match the gun flash.
			missionManager.TurnOnFXLight(new Color(1, 1, 1, 1), 2, 0.5f, gunMuzzlePosition.position);
		}
		
		shootPlayerTimer -= Time.deltaTime;
		// The cooldown is then 0.5 plus 0 to 2 seconds, so 0.5 to 2.5 seconds before SHOOTPLAYER
		// can be chosen again.
		if(shootPlayerTimer <= 0)
		{
			print("finish shooting");
			timerBeforeCanShootAgain = fixedTimeBeforeCanShootAgain + Random.Range(0, 2f);
		}
	}
	
	protected override void UpdateLookTarget()
	{
		// Priority: a visible ball while tracking it, then a visible player, else scanning.
		if(currentBehviour == EnemyBehaviour.TRACKBALL && canSeeBall)
		{
			enemyLookTarget.TrackObject(thePlayer.playerBall.transform);
			return;
		}
		
		if(canSeePlayer)
		{
			enemyLookTarget.TrackObject(thePlayer.transform);
			return;
		}

		enemyLookTarget.Scan();
	}
	
	internal override void DestroyMe(bool displayFX, Vector3 explosionPosition, bool autoPickupCoins)
	{
		// With three lives, the first two hits explode and force a five second wait, and the third
		// kills; smoke starts after the first hit and sparks once one life is left.
		numLives--;
		
		// Keeps the explosion at the boss's height.
		explosionPosition.y = transform.position.y;
		
		missionManager.FlashLightning();
		audio.Stop();
		audioControl.PlaySound(AudioAsset.explosion);
		
		if(numLives > 0)
		{
			// Show going boom
			explosionGroup.transform.position = explosionPosition;
			explosionGroup.Activate();
			
			// Forces WAIT; the shock wave stays hidden until the RESPAWNING animation shows it
			// again.
			waitTime = 5;

			seekShockwave.renderer.enabled = false;
			smoke.emit = true;
			if(numLives == 1)
			{
				sparks.emit = true;
			}
			shockwave.Activate();
			
		}
		else
		{
			// Boom
			explosionLarge.Activate();
			
			missionManager.DestroyedEnemy(this, false, !noToken);
			
			missionManager.SpawnCoinExplosion(transform.position);
			
			// Hides every renderer and collider, so the dead boss can no longer be hit.
			SetState(false);
			myShadow.SetState(false);
			isDead = true;
			shockwave.Activate();
		}
	}
	
	protected override void CheckPlayerVisibility()
	{
		// Both flags are cleared first, so every early return leaves the player unseen.
		couldSeePlayer = false;
		canSeePlayer = false;
		
		if(!thePlayer.isActive)
		{
			return;
		}
		
		if(thePlayer.isDead)
		{
			return;
		}
		
		if(thePlayer.isInManhole)
		{
			return;
		}
		
		if(thePlayer.isCloaked)
		{
			return;
		}
		
		// Layers 8 and 9 block sight: the mask is 256 | 512 = 768, and any hit on them between
		// boss and player hides the player.
		int mask = 1 << 8 | 1 << 9;
		
		if(!Physics.Linecast(transform.position, thePlayer.transform.position, mask))
		{
			couldSeePlayer = true;
			canSeePlayer = true;
		}
	}
	
	protected override void UpdateBehaviour()
	{
		// If we're shooting the player, we won't change behaviours unless
		// the fire timer runs out
		if(currentBehaviour0 == EnemyBehaviour.SHOOTPLAYER && shootPlayerTimer > 0 && waitTime <= 0)
		{
			return;
		}
		
		// Later checks override earlier ones, so priority rises from FOLLOWPATH through LOST,
		// SCAN, TRACKBALL and SHOOTPLAYER to WAIT.
		currentBehviour = EnemyBehaviour.FOLLOWPATH;
		
		if(isLost)
		{
			currentBehviour = EnemyBehaviour.LOST;
		}
		
		if(isTurning)
		{
			currentBehviour = EnemyBehaviour.SCAN;
		}
		
		if(trackBallTimer > 0 && isNewBallToTrack)
		{
			currentBehviour = EnemyBehaviour.TRACKBALL;
		}
		
		if(forceTrackBallTime > 0)
		{
			forceTrackBallTime -= Time.deltaTime;
		}
		
		if(canSeeBall)
		{
			forceTrackBallTime = 0;
		}
		
		// Newly seeing the player adds a delay capped at 0.5: from 0 it becomes 0.5, so the boss
		// waits half a second before firing.
		if(canSeePlayer && !canSeePlayer0)
		{
			timerBeforeCanShootAgain += 1;
			if(timerBeforeCanShootAgain > fixedTimeBeforeCanShootAgain)
			{
				timerBeforeCanShootAgain = fixedTimeBeforeCanShootAgain;
			}
		}
		
		if(canSeePlayer && waitTime <= 0 && timerBeforeCanShootAgain <= 0)
		{
			currentBehviour = EnemyBehaviour.SHOOTPLAYER;
			// Runs only on entry, since later frames return early while the timer is above zero;
			// timeShootsPlayer is 1 second.
			shootPlayerTimer = timeShootsPlayer;
		}
		
		if(waitTime > 0)
		{
			currentBehviour = EnemyBehaviour.WAIT;
		}
	}
	
	protected override void CheckTurn(Vector3 newDirection)
	{
		// Over 40 degrees the boss turns on the spot at 1 - angle/180 + 0.2 per second: 90 degrees
		// gives 0.7 (about 1.4 seconds), 180 gives 0.2 (5 seconds).
		float turnAngle = Vector3.Angle(newDirection, transform.forward);
		
		if(turnAngle > 40)
		{
			// Turn on the spot towards the new direction
			turnEnd = Quaternion.LookRotation(newDirection);
			turnStart = transform.rotation;
			turnLerp = 0;
			
			isTurning = true;
			
			fixedTurnSpeed = turnAngle / 180.0f;
			fixedTurnSpeed = 1 - fixedTurnSpeed;
			fixedTurnSpeed += 0.2f;
			return;
		}
		
		// Small turns ease in a little each frame at rate deltaTime times myTurnSpeed.
		transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(newDirection), Time.deltaTime * myTurnSpeed);
	}

	internal override void UpdateAnimation()
	{
		// Set this up first
		animationState = EnemyAnimationState.MOVE;
		
		// Setup a forced animation
		if(currentBehviour == EnemyBehaviour.SHOOTPLAYER && currentBehaviour0 != EnemyBehaviour.SHOOTPLAYER)
		{
			animationState = EnemyAnimationState.SHOOT;
			forcedAnimation = EnemyAnimationState.SHOOT;
			// Holds the shoot animation for 0.66 seconds whatever the behaviour does meanwhile.
			forcedAnimationTime = 0.66f;
		}
		
		if(currentBehviour == EnemyBehaviour.SCAN)
		{
			animationState = EnemyAnimationState.TURNLEFT;
		}
		
		if(currentBehviour == EnemyBehaviour.WAIT)
		{
			animationState = EnemyAnimationState.RESPAWNWAIT;
			if(waitTime < 1)
			{
				animationState = EnemyAnimationState.RESPAWNING;
			}
		}
		
		if(forcedAnimationTime > 0)
		{
			forcedAnimationTime -= Time.deltaTime;
			animationState = forcedAnimation;
		}
		
		// Clips start only on a state change, so Play and CrossFade don't restart every frame.
		if(animationState != animationState0)
		{
			if(animationState == EnemyAnimationState.MOVE)
			{
				myAnimationNode.CrossFade("Move", 0.6f);
			}
			if(animationState == EnemyAnimationState.SHOOT)
			{
				myAnimationNode.Play("Shoot");
			}
			if(animationState == EnemyAnimationState.TURNLEFT)
			{
				myAnimationNode.CrossFade("MoveLeft", 0.2f);
			}
			if(animationState == EnemyAnimationState.TURNRIGHT)
			{
				myAnimationNode.CrossFade("MoveRight", 0.2f);
			}
			if(animationState == EnemyAnimationState.RESPAWNWAIT)
			{
				myAnimationNode.Play("Hit");
			}
			if(animationState == EnemyAnimationState.RESPAWNING)
			{
				// End of the hit wait: sound, the reactivate clip, and the shock wave hidden by
				// DestroyMe shown again.
				audio.Play();
				audioControl.PlaySound(AudioAsset.robotLostPlayer2, 0.5f, 1, 0);
				myAnimationNode.CrossFade("Activate", 0.5f);
				seekShockwave.renderer.enabled = true;
			}
		}
		
		Debug.DrawLine(transform.position, transform.position + enemyHead.forward * 5, Color.red);
	}
	
	void LateUpdate()
	{
		if(isFrozen)
		{
			return;
		}
		
		if(isDead)
		{
			return;
		}
		
		if(!isActive)
		{
			return;
		}
		
		// The head isn't aimed during WAIT, so the hit and reactivate clips keep control of it.
		if(currentBehviour != EnemyBehaviour.WAIT)
		{
			enemyHead.LookAt(enemyLookTarget.GetPosition());
		}
		
		if(updateLateBullet)
		{
			// Placed in LateUpdate so the bullet starts from the muzzle where animation left it
			// this frame.
			whichUpdateLateBullet.transform.position = gunMuzzlePosition.position;
			updateLateBullet = false;
			whichUpdateLateBullet = null;
		}
	}
	
	void OnCollisionEnter(Collision collision)
	{
		// Touching layer 11 kills the player unless the boss is waiting or frozen.
		if(collision.collider.gameObject.layer == 11)
		{
			if(currentBehviour != EnemyBehaviour.WAIT && !isFrozen)
			{
				// Looks like hitting the player does not crash the enemy
				enemyLookTarget.Spin(0.5f);
				thePlayer.KillMe(transform.position, 0, EnemyType.StageBoss);
			}
		}
		
		// Check if got player's ball
		if(collision.collider.gameObject.layer == 14)
		{
			// Track the ball for a while, since we can't see it
			forceTrackBallTime = 1;
			// Refills the tracking window, which UpdateBehaviour uses to pick TRACKBALL.
			trackBallTimer = timeTracksBall;
		}
	}
	
	internal override void SetState(bool on)
	{
		Renderer[] allRenders = GetComponentsInChildren<Renderer>();
		foreach(Renderer aRenderer in allRenders)
		{
			aRenderer.enabled = on;
		}
		
		Collider[] myColliders = GetComponentsInChildren<Collider>();
		foreach(Collider aCollider in myColliders)
		{
			aCollider.enabled = on;
		}
		
		// After everything is enabled, the gun flash and shock wave are hidden again so they show
		// only when triggered.
		stageBossGunFlash.renderer.enabled = false;
		shockwave.renderer.enabled = false;
		
		explosionLarge.SetState(false);
	}
	
	internal override void ActivateRender()
	{
		Renderer[] allRenders = GetComponentsInChildren<Renderer>();
		foreach(Renderer aRenderer in allRenders)
		{
			aRenderer.enabled = true;
		}
		
		myShadow.SetState(true);
		
		stageBossGunFlash.renderer.enabled = false;
		shockwave.renderer.enabled = false;
		
		explosionLarge.SetState(false);
	}
	
	protected override void SetFrozenMaterials(bool on)
	{
		// Always clear this data, since a ball is frozen, we can't track it
		trackBallTimer = 0;
		
		if(on)
		{
			// Animation stops while frozen; Play resumes it when unfrozen.
			myAnimationNode.Stop();
			
			myFreezeShadow.SetState(true);
			
			foreach(FXMaterialFlopper amp in freezeFloppers)
			{
				amp.SetState(true);
			}
			
			seekShockwave.enabled = false;
		}
		else
		{
			myAnimationNode.Play();
			
			myFreezeShadow.SetState(false);
			
			foreach(FXMaterialFlopper amp in freezeFloppers)
			{
				amp.SetState(false);
			}
			
			seekShockwave.enabled = true;
		}
	}
	
	internal override void FadeInLineOfSight() {}
	internal override void SetupLineOfSightToFade() {}
}
