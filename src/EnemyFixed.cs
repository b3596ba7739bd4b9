/*
 * A stationary turret enemy that turns its platform to scan, turns toward the player's ball, and
 * tracks or shoots the player, with a limited number of respawns. Awake caches child transforms,
 * spawns shadow, explosion and frost effects, and works out yaw limits for a limited scan arc.
 * Update then runs each frame as a chain of early exits: dead, inactive, paused, frozen, waiting
 * to respawn, respawning, and finally normal sensing and behaviour. DestroyMe either kills it for
 * good or starts the respawn wait, and slot 1 of the platform base's materials shows the lives and
 * respawn state.
 */
using System;
using UnityEngine;

public class EnemyFixed : Enemy
{
	private Transform enemyPlatform;

	private Transform enemyBody;

	private Renderer enemyPlatformBase;

	private float respawnTimer;

	private bool respawning;

	private bool respawnWaiting;

	private float respawnWaitTimer;

	public Material lightRespawn;

	public Material lightOff;

	/// <summary>
	/// Material originally in slot 1 of the platform base, captured in Awake so it can be put back
	/// when a respawn finishes.
	/// </summary>
	private Material lightOn;

	/// <summary>
	/// Working copy of the platform base's material array; slot 1 is swapped between lightOn,
	/// lightRespawn and lightOff, and the whole array is assigned back to the renderer to take
	/// effect.
	/// </summary>
	private Material[] platformMaterials;

	private Renderer[] bodyObjects;

	private DynamicCollision myDynamicCollision;

	public bool useLimitedRange;

	/// <summary>
	/// Half-width in degrees of the scan arc around the starting yaw, used only when
	/// useLimitedRange is set.
	/// </summary>
	public float rotationRange;

	/// <summary>
	/// Latch that lets Scan reverse direction and play the rotate sound once per excursion past the
	/// arc, rather than on every frame spent outside it.
	/// </summary>
	private bool isWithinRange;

	private Quaternion startRotation;

	private Quaternion minRotation;

	private Quaternion maxRotation;

	/// <summary>
	/// Set in the Inspector as degrees per frame at 60 fps; Awake multiplies it by 60, so the
	/// default 0.1 becomes 6 degrees per second.
	/// </summary>
	public float rotationSpeed = 0.1f;

	/// <summary>
	/// Respawns remaining; DestroyMe tests for zero before decrementing, so the default 2 means the
	/// turret is destroyed three times before it stays dead.
	/// </summary>
	public int numLives = 2;

	/// <summary>
	/// Respawn timing: respawnWaitTime (10 s) of idle loop, then respawnTime (2 s) of respawn
	/// animation, about 12 s from destruction to a re-enabled collider.
	/// </summary>
	private float respawnTime = 2f;

	private float respawnWaitTime = 10f;

	/// <summary>
	/// Scan yaw sign, +1 or -1.
	/// </summary>
	private int direction = 1;

	public EnemyFixed()
	{
	}

	private void Awake()
	{
		this.timeTracksPlayer = 0.5f;
		this.enemyPlatform = base.transform.FindChild("EnemyFixed").FindChild("EnemyFixedPlatform");
		this.enemyBody = this.enemyPlatform.FindChild("EnemyFixedBody");
		this.myShadow = ((GameObject)UnityEngine.Object.Instantiate(Resources.Load("EnemyMobileShadow"), base.transform.position, base.transform.rotation)).GetComponent<PlayerShadow>();
		this.myShadow.myParent = base.transform;
		this.myShadow.SetState(false);
		this.myGunFlash = this.enemyPlatform.FindChild("EnemyMobileGunFlash");
		this.myGunFlash.renderer.enabled = false;
		this.explosionGroup = ((GameObject)UnityEngine.Object.Instantiate(Resources.Load("ExplosionGroup"), base.transform.position, base.transform.rotation)).GetComponent<FXTrigger>();
		this.myAnimationNode = base.transform.FindChild("EnemyFixed").GetComponent<Animation>();
		this.directionNode = this.enemyPlatform;
		this.lookDirectionNode = this.enemyPlatform;
		this.gridAABB = new Int2[]
		{
			new Int2(-1, -1),
			new Int2(-1, -1)
		};
		this.shellCasing1 = this.enemyPlatform.FindChild("EnemyShellCasings1").GetComponent<ParticleEmitter>();
		this.shellCasing2 = this.enemyPlatform.FindChild("EnemyShellCasings2").GetComponent<ParticleEmitter>();
		this.bodyObjects = this.enemyBody.GetComponentsInChildren<Renderer>();
		this.respawning = false;
		this.enemyPlatformBase = base.transform.FindChild("EnemyFixed").FindChild("EnemyFixedPlatformBase").renderer;
		// Renderer.sharedMaterials returns a new array on each read, so this one is kept, edited
		// and reassigned whole; slot 1 is read as lightOn before SetLivesMaterial shifts its
		// texture offset.
		this.platformMaterials = this.enemyPlatformBase.sharedMaterials;
		this.lightOn = this.platformMaterials[1];
		this.SetLivesMaterial();
		this.enemyBullets = base.GetComponentsInChildren<EnemyBullets>();
		EnemyBullets[] array = this.enemyBullets;
		for (int i = 0; i < array.Length; i++)
		{
			EnemyBullets enemyBullets = array[i];
			enemyBullets.enemyType = EnemyType.Fixed;
		}
		this.myDynamicCollision = base.GetComponentInChildren<DynamicCollision>();
		// A negative mySpeed only picks the starting scan direction; the turning rate comes from
		// rotationSpeed.
		if (this.mySpeed < 0f)
		{
			this.direction = -1;
		}
		// Yaw limits are the starting Euler angles shifted by the range: with start yaw 90 and
		// range 45, minRotation is yaw 45 and maxRotation is yaw 135.
		this.startRotation = this.enemyPlatform.rotation;
		Vector3 eulerAngles = this.startRotation.eulerAngles;
		Vector3 eulerAngles2 = this.startRotation.eulerAngles;
		eulerAngles2.y += this.rotationRange;
		eulerAngles.y -= this.rotationRange;
		this.minRotation = Quaternion.Euler(eulerAngles);
		this.maxRotation = Quaternion.Euler(eulerAngles2);
		this.isWithinRange = true;
		this.frozenExplosion = ((GameObject)UnityEngine.Object.Instantiate(Resources.Load("FrostExplode"))).GetComponent<FXTrigger>();
		this.myFreezeShadow = ((GameObject)UnityEngine.Object.Instantiate(Resources.Load("PlayerBallFreezeShadow"), base.transform.position, Quaternion.Euler(0f, 0f, 0f))).GetComponent<BallFrostShadow>();
		this.myFreezeShadow.myParent = base.transform;
		this.myFreezeShadow.SetState(false);
		this.freezeFloppers = base.GetComponentsInChildren<FXMaterialFlopper>();
		// Converted once here so Scan can scale it by Time.deltaTime.
		this.rotationSpeed *= 60f;
		this.audioSource = base.GetComponent<AudioSource>();
	}

	public override void Activate()
	{
		// A turret that has used up its lives stays inert even if activated again.
		if (this.isDead)
		{
			return;
		}
		// Height that TrackBall flattens both points to before aiming.
		this.groundPosition = 0.01f;
		this.myLineOfSight.SetState(true);
		this.isActive = true;
		this.myPath = new PathData();
	}

	private void SetLivesMaterial()
	{
		// Offsets the lives texture horizontally by 0.125 per life minus 1: numLives 2 gives
		// -0.75, 1 gives -0.875, 0 gives -1. It edits the shared material object itself, so the
		// change shows wherever that material is used.
		float num = 0.125f;
		num *= (float)this.numLives;
		num -= 1f;
		this.enemyPlatformBase.sharedMaterials[1].SetTextureOffset("_MainTex", new Vector2(num, 0f));
	}

	private void Update()
	{
		if (this.isDead)
		{
			return;
		}
		if (!this.isActive)
		{
			return;
		}
		if (this.isPaused)
		{
			return;
		}
		if (this.isFrozen)
		{
			this.UpdateFrozen();
			return;
		}
		// Respawn phases bypass sensing and behaviour; UpdateAnimation still runs so the
		// RespawnLoop or Respawn clip starts, and animationState0 is recorded so that clip starts
		// only once.
		if (this.respawnWaiting)
		{
			this.UpdateAnimation();
			this.animationState0 = this.animationState;
			this.respawnWaitTimer -= Time.deltaTime;
			// When the wait ends, the respawning branch takes over on the next frame, counting
			// down respawnTimer that DestroyMe already loaded.
			if (this.respawnWaitTimer <= 0f)
			{
				this.respawnWaiting = false;
				this.respawning = true;
			}
			return;
		}
		if (this.respawning)
		{
			this.UpdateAnimation();
			this.animationState0 = this.animationState;
			this.respawnTimer -= Time.deltaTime;
			// Back in play: line of sight fades in from zero, the lit material returns to slot 1,
			// and collision is restored; the normal branch resumes next frame.
			if (this.respawnTimer <= 0f)
			{
				this.respawning = false;
				this.myLineOfSight.opacity = 0f;
				this.myLineOfSight.FadeOn();
				this.platformMaterials[1] = this.lightOn;
				this.enemyPlatformBase.sharedMaterials = this.platformMaterials;
				base.collider.enabled = true;
				this.myDynamicCollision.SetMyNodes(false);
			}
			return;
		}
		this.CheckPlayerVisibility();
		this.canSeeBall = this.CheckBallVisibility();
		// On the frame the ball first becomes visible, trackBallTimer restarts at timeTracksBall.
		if (this.canSeeBall && !this.canSeeBall0)
		{
			this.trackBallTimer = timeTracksBall;
		}
		if (!this.canSeePlayer && this.canSeePlayer0)
		{
			this.InitializeWait(1f);
		}
		// Behaviour is chosen first, then the handler matching it runs, then animation is compared
		// against last frame's state.
		this.UpdateBehaviour();
		this.UpdateLineOfSight();
		this.UpdateAudio();
		if (this.currentBehviour == EnemyBehaviour.SCAN)
		{
			this.Scan();
		}
		if (this.currentBehviour == EnemyBehaviour.TRACKBALL)
		{
			this.TrackBall();
		}
		if (this.currentBehviour == EnemyBehaviour.TRACKPLAYER)
		{
			this.TrackPlayer();
		}
		if (this.currentBehviour == EnemyBehaviour.SHOOTPLAYER)
		{
			this.ShootPlayer();
		}
		if (this.currentBehviour == EnemyBehaviour.WAIT)
		{
			this.Wait();
		}
		this.UpdateAnimation();
		// These previous-frame copies drive the edge tests above, such as first sight of the ball
		// and loss of the player.
		this.canSeePlayer0 = this.canSeePlayer;
		this.currentBehaviour0 = this.currentBehviour;
		this.canSeeBall0 = this.canSeeBall;
		this.position0 = base.transform.position;
		this.animationState0 = this.animationState;
	}

	private void Scan()
	{
		// Positive direction turns the platform by +rotationSpeed degrees per second about its y
		// axis.
		this.enemyPlatform.Rotate(0f, this.rotationSpeed * Time.deltaTime * (float)this.direction, 0f);
		if (this.useLimitedRange)
		{
			// Quaternion.Angle is unsigned, so it cannot tell which side of the start the platform
			// is on; the nearer limit decides. Example: range 45, start yaw 90, platform at yaw 44
			// is 46 degrees out and nearer minRotation (45), so direction becomes +1 and it swings
			// back toward 90.
			float num = Quaternion.Angle(this.enemyPlatform.rotation, this.startRotation);
			if (num <= this.rotationRange)
			{
				this.isWithinRange = true;
			}
			else if (this.isWithinRange)
			{
				float num2 = Quaternion.Angle(this.enemyPlatform.rotation, this.minRotation);
				float num3 = Quaternion.Angle(this.enemyPlatform.rotation, this.maxRotation);
				if (num2 < num3)
				{
					this.direction = 1;
				}
				else
				{
					this.direction = -1;
				}
				this.audioControl.PlaySound(AudioAsset.robotRotate, 0.3f, 1f, 0);
				this.isWithinRange = false;
			}
		}
	}

	protected override void UpdateBehaviour()
	{
		// An active shot is not interrupted: while last frame was SHOOTPLAYER and shootPlayerTimer
		// is above zero, the old behaviour stands.
		if (this.currentBehaviour0 == EnemyBehaviour.SHOOTPLAYER && this.shootPlayerTimer > 0f)
		{
			return;
		}
		// Later checks override earlier ones, giving priority SCAN, then WAIT, then TRACKBALL,
		// then TRACKPLAYER or SHOOTPLAYER, and finally forced TRACKPLAYER.
		this.currentBehviour = EnemyBehaviour.SCAN;
		if (this.waitTime > 0f)
		{
			this.currentBehviour = EnemyBehaviour.WAIT;
		}
		// TRACKBALL also needs isNewBallToTrack, which TrackBall clears once trackBallTimer runs
		// out.
		if (this.trackBallTimer > 0f && this.isNewBallToTrack)
		{
			this.currentBehviour = EnemyBehaviour.TRACKBALL;
		}
		if (this.forceTrackBallTime > 0f)
		{
			this.forceTrackBallTime -= Time.deltaTime;
		}
		// Seeing the ball cancels any forced ball tracking left from a collision.
		if (this.canSeeBall)
		{
			this.forceTrackBallTime = 0f;
		}
		if (this.canSeePlayer)
		{
			// On first sight the tracking delay restarts at timeTracksPlayer (0.5 s from Awake);
			// once trackPlayerTimer is at or below zero the turret switches to shooting and arms
			// shootPlayerTimer.
			if (!this.canSeePlayer0)
			{
				this.trackPlayerTimer = this.timeTracksPlayer;
			}
			this.currentBehviour = EnemyBehaviour.TRACKPLAYER;
			if (this.trackPlayerTimer <= 0f)
			{
				this.currentBehviour = EnemyBehaviour.SHOOTPLAYER;
				this.shootPlayerTimer = this.timeShootsPlayer;
			}
		}
		// Forced tracking from a player collision only lasts while the player is unseen, and its
		// one second counts down here.
		if (this.canSeePlayer)
		{
			this.forceTrackPlayerTime = 0f;
		}
		if (this.forceTrackPlayerTime > 0f)
		{
			this.forceTrackPlayerTime -= Time.deltaTime;
			this.currentBehviour = EnemyBehaviour.TRACKPLAYER;
		}
	}

	internal override void UpdateAnimation()
	{
		// Priority from lowest: SCAN, SHOOT (unless shoot effects are disabled), RESPAWNING,
		// RESPAWNWAIT. Clips start only when the state differs from animationState0, so a clip is
		// not restarted every frame.
		this.animationState = EnemyAnimationState.SCAN;
		if (this.currentBehviour == EnemyBehaviour.SHOOTPLAYER && !this.disabledShootFx)
		{
			this.animationState = EnemyAnimationState.SHOOT;
		}
		if (this.respawning)
		{
			this.animationState = EnemyAnimationState.RESPAWNING;
		}
		if (this.respawnWaiting)
		{
			this.animationState = EnemyAnimationState.RESPAWNWAIT;
		}
		if (this.animationState != this.animationState0)
		{
			if (this.animationState == EnemyAnimationState.SCAN)
			{
				this.myAnimationNode.CrossFade("Move", 0.6f);
			}
			if (this.animationState == EnemyAnimationState.SHOOT)
			{
				this.myAnimationNode.Play("Shoot");
			}
			if (this.animationState == EnemyAnimationState.RESPAWNWAIT)
			{
				this.myAnimationNode.Play("RespawnLoop");
			}
			if (this.animationState == EnemyAnimationState.RESPAWNING)
			{
				this.myAnimationNode.Play("Respawn");
			}
		}
	}

	internal override void DestroyMe(bool displayFx, Vector3 explostionPosition)
	{
		this.DestroyMe(displayFx, explostionPosition, false);
	}

	internal override void DestroyMe(bool displayFX, Vector3 explosionPosition, bool autoPickupCoins)
	{
		// The explosion is placed 0.2 units above the turret's origin.
		if (displayFX)
		{
			this.explosionGroup.transform.position = base.transform.position + new Vector3(0f, 0.2f, 0f);
			this.explosionGroup.Activate();
			this.audioControl.PlaySound(AudioAsset.explosion, 1f, 1f, 0);
			this.audioControl.PlayApplause(false);
		}
		// numLives is tested before the decrement at the end, so zero here means no respawns are
		// left.
		if (this.numLives == 0)
		{
			// Final death: report to the mission manager, hide the line of sight and every body
			// renderer, and switch the light to lightOff.
			this.missionManager.DestroyedEnemy(this, false, !this.noToken);
			this.myLineOfSight.SetState(false);
			this.isDead = true;
			Renderer[] array = this.bodyObjects;
			for (int i = 0; i < array.Length; i++)
			{
				Renderer renderer = array[i];
				renderer.enabled = false;
			}
			this.platformMaterials[1] = this.lightOff;
			this.enemyPlatformBase.sharedMaterials = this.platformMaterials;
			this.enemyPlatformBase.sharedMaterials[1] = this.lightOff;
		}
		else
		{
			// Respawn path: both timers are reloaded, sight flags are cleared so no stale edge
			// fires afterwards, and animationState0 is set to SCAN so the next UpdateAnimation
			// sees RESPAWNWAIT as a change and plays RespawnLoop.
			this.missionManager.DestroyedEnemy(this, false, !this.noToken);
			this.respawnWaiting = true;
			this.respawning = false;
			this.respawnWaitTimer = this.respawnWaitTime;
			this.respawnTimer = this.respawnTime;
			this.myLineOfSight.opacity = 0f;
			// Called before numLives is decremented below, so it uses the count before this hit,
			// e.g. 2 gives an offset of -0.75.
			this.SetLivesMaterial();
			this.canSeePlayer = false;
			this.canSeePlayer0 = false;
			this.canSeeBall = false;
			this.canSeeBall0 = false;
			this.currentBehviour = EnemyBehaviour.SCAN;
			this.animationState = EnemyAnimationState.SCAN;
			this.animationState0 = EnemyAnimationState.SCAN;
			this.platformMaterials[1] = this.lightRespawn;
			this.enemyPlatformBase.sharedMaterials = this.platformMaterials;
		}
		// In both cases the collider goes off and SetMyNodes(true) is called; Update reverses both
		// with the collider and SetMyNodes(false) when respawning ends.
		base.collider.enabled = false;
		this.myDynamicCollision.SetMyNodes(true);
		this.numLives--;
	}

	private void OnCollisionEnter(Collision collision)
	{
		// A bump from the player forces one second of player tracking; a bump from the ball forces
		// one second of ball tracking and restarts trackBallTimer, so TrackBall keeps turning
		// toward it even while canSeeBall is false.
		if (collision.collider.CompareTag("Player"))
		{
			this.forceTrackPlayerTime = 1f;
		}
		if (collision.collider.CompareTag("PlayerBall"))
		{
			this.forceTrackBallTime = 1f;
			this.trackBallTimer = timeTracksBall;
		}
	}

	protected override void SetFrozenMaterials(bool on)
	{
		// Either way ball tracking is cancelled. Freezing stops the animation, shows the frost
		// shadow and effects and hides line of sight; thawing replays the default clip and
		// restores them.
		this.trackBallTimer = 0f;
		if (on)
		{
			this.myAnimationNode.Stop();
			this.myFreezeShadow.SetState(true);
			FXMaterialFlopper[] array = this.freezeFloppers;
			for (int i = 0; i < array.Length; i++)
			{
				FXMaterialFlopper fXMaterialFlopper = array[i];
				fXMaterialFlopper.SetState(true);
			}
			this.myLineOfSight.SetState(false);
		}
		else
		{
			this.myAnimationNode.Play();
			this.myFreezeShadow.SetState(false);
			FXMaterialFlopper[] array2 = this.freezeFloppers;
			for (int i = 0; i < array2.Length; i++)
			{
				FXMaterialFlopper fXMaterialFlopper2 = array2[i];
				fXMaterialFlopper2.SetState(false);
			}
			this.myLineOfSight.SetState(true);
		}
	}

	protected override void TrackBall()
	{
		// Both points are dropped to groundPosition so the look vector is horizontal and only yaw
		// changes; Slerp with Time.deltaTime * 5 closes about a twelfth of the gap per frame at 60
		// fps.
		this.trackBallTimer -= Time.deltaTime;
		if (this.canSeeBall || this.forceTrackBallTime > 0f)
		{
			Vector3 position = this.thePlayer.playerBall.transform.position;
			position.y = this.groundPosition;
			Vector3 position2 = base.transform.position;
			position2.y = this.groundPosition;
			position -= position2;
			this.directionNode.rotation = Quaternion.Slerp(this.directionNode.rotation, Quaternion.LookRotation(position), Time.deltaTime * 5f);
		}
		// When the timer runs out the ball is no longer new, so UpdateBehaviour stops picking
		// TRACKBALL until isNewBallToTrack is set again.
		if (this.trackBallTimer <= 0f)
		{
			this.isNewBallToTrack = false;
		}
	}
}
