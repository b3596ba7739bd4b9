/*
 * A chasing enemy that repaths to the player about once a second and walks the resulting grid
 * path, and waits then follows a path when the player dies, deactivates, is in a manhole or
 * cloaks. Init pulls shared services from the main camera's GameControl, Activate resets the path
 * and marks the hunter live, and Update runs behaviour, animation and audio each frame while
 * zeroing rigidbody velocity. The body turns green on leaving the chase and back to its original
 * material when the chase resumes, with the shockwave emitter switched alongside.
 */
using System;
using UnityEngine;

public class EnemyHunter : Enemy
{
	private Vector3 lastPlayerPosition;

	/// <summary>
	/// Climbs by seekPlayerTime per second; each time it reaches 1 a new path to the player is
	/// requested.
	/// </summary>
	private float seekPlayerTimer;

	private float seekPlayerTime;

	private ParticleEmitter trackingShockwave;

	public Material materialGreen;

	/// <summary>
	/// Material captured in Awake so it can be restored after materialGreen.
	/// </summary>
	private Material originalMaterial;

	private Renderer renderObject;

	private Renderer renderObjectHead;

	private Renderer electricMesh;

	private ParticleRenderer electricParticles;

	public EnemyHunter()
	{
	}

	private void Awake()
	{
		this.timeTracksPlayer = 0.1f;
		// Speed in units per second, applied with Time.deltaTime in ShootPlayer, and the turn rate
		// for its Slerp.
		this.mySpeed = 0.42000002f;
		this.myTurnSpeed = 5f;
		// Reuses a shadow already assigned; Init makes the same check, so only one is created.
		if (!this.myShadow)
		{
			this.myShadow = ((GameObject)UnityEngine.Object.Instantiate(Resources.Load("EnemyMobileShadow"), base.transform.position, base.transform.rotation)).GetComponent<PlayerShadow>();
			this.myShadow.myParent = base.transform;
		}
		this.myShadow.SetState(false);
		this.explosionGroup = ((GameObject)UnityEngine.Object.Instantiate(Resources.Load("ExplosionGroup"), base.transform.position, base.transform.rotation)).GetComponent<FXTrigger>();
		this.myAnimationNode = base.transform.FindChild("EnemyHunter").GetComponent<Animation>();
		this.renderObject = this.myAnimationNode.transform.FindChild("EnemyHunter").renderer;
		this.renderObjectHead = this.renderObject.transform.FindChild("EnemyHunterHead").renderer;
		this.originalMaterial = this.renderObject.material;
		this.electricMesh = this.renderObjectHead.transform.FindChild("EnemySeekerElectric").renderer;
		this.electricParticles = this.electricMesh.GetComponentInChildren<ParticleRenderer>();
		this.gridAABB = new Int2[]
		{
			new Int2(-1, -1),
			new Int2(-1, -1)
		};
		this.animationState = EnemyAnimationState.MOVE;
		this.animationState0 = EnemyAnimationState.NULL;
		this.directionNode = base.transform;
		this.lookDirectionNode = base.transform;
		this.seekPlayerTimer = 0f;
		this.seekPlayerTime = 1f;
		// Every LostWaypoint in the scene is collected, with one extra slot repeating the first so
		// the list closes into a loop; with none in the scene the array has just that slot,
		// holding a zero vector.
		LostWaypoint[] array = (LostWaypoint[])UnityEngine.Object.FindObjectsOfType(typeof(LostWaypoint));
		this.lostWaypoints = new Vector3[array.Length + 1];
		for (int i = 0; i < array.Length; i++)
		{
			this.lostWaypoints[i] = array[i].transform.position;
		}
		this.lostWaypoints[this.lostWaypoints.Length - 1] = this.lostWaypoints[0];
		// An empty filter list defaults to flag 1. Each entry sets one bit: {1} adds 2, {1, 3}
		// adds 2 | 8 = 10.
		if (this.publicfilterFlags.Length == 0)
		{
			this.publicfilterFlags = new int[]
			{
				1
			};
		}
		for (int j = 0; j < this.publicfilterFlags.Length; j++)
		{
			this.filterFlags |= 1 << this.publicfilterFlags[j];
		}
		this.trackingShockwave = base.transform.FindChild("EnemyHunterShockwave").GetComponent<ParticleEmitter>();
		this.frozenExplosion = ((GameObject)UnityEngine.Object.Instantiate(Resources.Load("FrostExplode"))).GetComponent<FXTrigger>();
		this.myFreezeShadow = ((GameObject)UnityEngine.Object.Instantiate(Resources.Load("PlayerBallFreezeShadow"), base.transform.position, Quaternion.Euler(0f, 0f, 0f))).GetComponent<BallFrostShadow>();
		this.myFreezeShadow.myParent = base.transform;
		this.myFreezeShadow.SetState(false);
		this.freezeFloppers = base.GetComponentsInChildren<FXMaterialFlopper>();
	}

	public override void Init()
	{
		if (!this.myShadow)
		{
			this.myShadow = ((GameObject)UnityEngine.Object.Instantiate(Resources.Load("EnemyMobileShadow"), base.transform.position, base.transform.rotation)).GetComponent<PlayerShadow>();
			this.myShadow.myParent = base.transform;
		}
		// Requires a main camera carrying GameControl; the behaviour starts as TRACKPLAYER, which
		// UpdateBehaviour replaces on the first active update.
		this.gameControl = Camera.main.GetComponent<GameControl>();
		this.audioControl = this.gameControl.GetAudioControl();
		this.missionManager = this.gameControl.missionManager;
		this.thePlayer = this.gameControl.thePlayer;
		this.pathGrid = this.gameControl.pathGrid;
		this.forceTrackPlayerTime = 0f;
		this.forceTrackBallTime = 0f;
		this.currentBehviour = EnemyBehaviour.TRACKPLAYER;
	}

	public override void Activate()
	{
		// Starts from startWaypointNode with an empty PathData, and marks the hunter alive and
		// active.
		this.myCurrentWaypointNode = this.startWaypointNode;
		this.myPath = new PathData();
		Vector3 position = base.transform.position;
		this.groundPosition = 0.01f;
		position.y = this.groundPosition;
		this.isActive = true;
		this.isDead = false;
		this.myShadow.SetState(true);
	}

	private void Update()
	{
		// Velocity is zeroed before any early return, so collisions leave no drift even while
		// dead, paused or frozen; ShootPlayer moves the hunter by writing its transform.
		base.rigidbody.velocity = Vector3.zero;
		base.rigidbody.angularVelocity = Vector3.zero;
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
		this.CheckPlayerVisibility();
		this.UpdateBehaviour();
		if (this.currentBehviour == EnemyBehaviour.SHOOTPLAYER)
		{
			this.ShootPlayer();
		}
		if (this.currentBehviour == EnemyBehaviour.WAIT)
		{
			this.Wait();
		}
		if (this.currentBehviour == EnemyBehaviour.FOLLOWPATH)
		{
			this.FollowPath();
		}
		this.UpdateAnimation();
		this.UpdateAudio();
		this.currentBehaviour0 = this.currentBehviour;
		this.position0 = base.transform.position;
		this.animationState0 = this.animationState;
		// The current goal path is drawn on every active, unfrozen frame.
		this.pathGrid.DrawPath(this.myPath.goalPath);
	}

	internal override void UpdateAnimation()
	{
		// MOVE by default, the wait clip while waiting, and forcedAnimation while
		// forcedAnimationTime counts down; clips start only on a change from animationState0.
		this.animationState = EnemyAnimationState.MOVE;
		if (this.currentBehviour == EnemyBehaviour.WAIT)
		{
			this.animationState = EnemyAnimationState.SCAN;
		}
		if (this.forcedAnimationTime > 0f)
		{
			this.forcedAnimationTime -= Time.deltaTime;
			this.animationState = this.forcedAnimation;
		}
		if (this.animationState != this.animationState0)
		{
			if (this.animationState == EnemyAnimationState.MOVE)
			{
				this.myAnimationNode.CrossFade("move", 0.6f);
			}
			if (this.animationState == EnemyAnimationState.ATTACK)
			{
				this.myAnimationNode.Play("attack");
			}
			if (this.animationState == EnemyAnimationState.SCAN)
			{
				this.myAnimationNode.CrossFade("wait", 0.6f);
			}
		}
		// Material and shockwave switch only on the frame behaviour leaves or enters SHOOTPLAYER,
		// judged against currentBehaviour0 from the previous frame.
		if (this.currentBehviour != EnemyBehaviour.SHOOTPLAYER && this.currentBehaviour0 == EnemyBehaviour.SHOOTPLAYER)
		{
			this.trackingShockwave.emit = false;
			this.renderObject.material = this.materialGreen;
			this.renderObjectHead.material = this.materialGreen;
		}
		if (this.currentBehviour == EnemyBehaviour.SHOOTPLAYER && this.currentBehaviour0 != EnemyBehaviour.SHOOTPLAYER)
		{
			this.trackingShockwave.emit = true;
			this.renderObject.material = this.originalMaterial;
			this.renderObjectHead.material = this.originalMaterial;
		}
	}

	protected override void ShootPlayer()
	{
		// With the player dead the chase is dropped: the seek timer, path and path index are
		// cleared.
		if (this.thePlayer.isDead)
		{
			this.shootPlayerTimer = 0f;
			this.myPath.ResetMe();
			this.pathPosition = 0;
			return;
		}
		this.CheckPathForEnemy();
		this.lastPlayerPosition = this.thePlayer.transform.position;
		this.lastPlayerPosition.y = this.thePlayer.groundPosition;
		// With seekPlayerTime 1, the path is recomputed once per second toward the player's
		// current position at ground height.
		this.seekPlayerTimer += Time.deltaTime * this.seekPlayerTime;
		if (this.seekPlayerTimer >= 1f)
		{
			this.seekPlayerTimer = 0f;
			this.pathGrid.FindPath(ref this.myPath, base.transform.position, this.lastPlayerPosition, this.filterFlags, false);
			// The path is walked from its end toward index 0, starting one before the last entry:
			// a 5-point path starts at index 3 and visits 3, 2, 1, 0. A path of 0 or 1 points is
			// cleared.
			if (this.myPath.goalPath.Length > 1)
			{
				this.pathPosition = this.myPath.goalPath.Length - 2;
			}
			else
			{
				this.myPath.ResetMe();
				this.pathPosition = 0;
			}
		}
		if (this.myPath.goalPath.Length == 0)
		{
			return;
		}
		// Steps mySpeed * deltaTime straight toward the current point at ground height and turns
		// toward the step; at 0.42 units per second and 60 fps that is 0.007 units a frame.
		Vector3 vector = this.myPath.goalPath[this.pathPosition];
		vector.y = this.groundPosition;
		Vector3 vector2 = base.transform.position;
		vector2.y = this.groundPosition;
		Vector3 vector3 = vector - vector2;
		vector3.Normalize();
		vector3 *= this.mySpeed * Time.deltaTime;
		base.transform.position = vector2 + vector3;
		base.transform.rotation = Quaternion.Slerp(base.transform.rotation, Quaternion.LookRotation(vector3), Time.deltaTime * this.myTurnSpeed);
		// Within about 0.22 units (squared distance 0.05) the next point is taken; past index 0
		// the path is cleared and seekPlayerTimer set to 1, so the next frame's increment triggers
		// a new search at once.
		if ((base.transform.position - vector).sqrMagnitude < 0.05f)
		{
			this.pathPosition--;
			if (this.pathPosition < 0)
			{
				this.myPath.ResetMe();
				this.pathPosition = 0;
				this.seekPlayerTimer = 1f;
			}
		}
	}

	protected override void UpdateBehaviour()
	{
		// Chasing is the default; an unavailable player means FOLLOWPATH, and a positive waitTime
		// overrides both.
		this.currentBehviour = EnemyBehaviour.SHOOTPLAYER;
		if (this.thePlayer.isDead || !this.thePlayer.isActive || this.thePlayer.isInManhole || this.thePlayer.isCloaked)
		{
			this.currentBehviour = EnemyBehaviour.FOLLOWPATH;
		}
		if (this.waitTime > 0f)
		{
			this.currentBehviour = EnemyBehaviour.WAIT;
		}
		// On the frame the chase is lost the hunter waits 1.5 s with its path cleared instead of
		// switching straight to FOLLOWPATH.
		if (this.currentBehviour == EnemyBehaviour.FOLLOWPATH && this.currentBehaviour0 == EnemyBehaviour.SHOOTPLAYER)
		{
			this.waitTime = 1.5f;
			this.currentBehviour = EnemyBehaviour.WAIT;
			this.myPath.ResetMe();
		}
	}

	internal override void SetState(bool on)
	{
		// Toggles every child renderer and collider together; the line of sight, if present,
		// restarts its fade from zero.
		Renderer[] array = base.GetComponentsInChildren<Renderer>();
		for (int i = 0; i < array.Length; i++)
		{
			Renderer renderer = array[i];
			renderer.enabled = on;
		}
		Collider[] array2 = base.GetComponentsInChildren<Collider>();
		for (int j = 0; j < array2.Length; j++)
		{
			Collider collider = array2[j];
			collider.enabled = on;
		}
		if (this.myLineOfSight)
		{
			this.myLineOfSight.opacity = 0f;
			this.myLineOfSight.FadeOn();
			this.myLineOfSight.SetState(on);
		}
	}

	internal override void ActivateRender()
	{
		Renderer[] array = base.GetComponentsInChildren<Renderer>();
		for (int i = 0; i < array.Length; i++)
		{
			Renderer renderer = array[i];
			renderer.enabled = true;
		}
		this.myShadow.SetState(true);
		// UpdateAnimation only swaps materials on a behaviour change, so if the player is already
		// cloaked the green material and stopped shockwave are set here directly.
		if (this.thePlayer.isCloaked)
		{
			this.trackingShockwave.emit = false;
			this.renderObject.material = this.materialGreen;
			this.renderObjectHead.material = this.materialGreen;
		}
	}

	/// <summary>
	/// Left empty, so these line-of-sight fade calls do nothing for this enemy.
	/// </summary>
	internal override void SetupLineOfSightToFade()
	{
	}

	internal override void FadeInLineOfSight()
	{
	}

	protected override void SetFrozenMaterials(bool on)
	{
		// Besides the freeze shadow, effects and animation, the electric mesh, its particles and
		// the shockwave are hidden while frozen and turned back on when thawed.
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
			this.electricMesh.enabled = false;
			this.electricParticles.enabled = false;
			this.trackingShockwave.emit = false;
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
			this.electricMesh.enabled = true;
			this.electricParticles.enabled = true;
			this.trackingShockwave.emit = true;
		}
	}

	protected override void UpdateAudio()
	{
		// Move sound every 5 to 10 s at a random pitch of 0.8 to 1; while chasing, the rotate
		// sound every 1 to 6 s; and the lost-player sound once on the frame the chase ends.
		this.audioMoveTimer -= Time.deltaTime;
		if (this.audioMoveTimer <= 0f)
		{
			this.audioMoveTimer = 5f + UnityEngine.Random.Range(0f, 5f);
			this.audioControl.PlaySound(AudioAsset.robotMove, 0.4f, UnityEngine.Random.Range(0.8f, 1f), -1);
		}
		if (this.currentBehviour == EnemyBehaviour.SHOOTPLAYER)
		{
			this.audioAlertTimer -= Time.deltaTime;
			if (this.audioAlertTimer <= 0f)
			{
				this.audioAlertTimer = 1f + UnityEngine.Random.Range(0f, 5f);
				this.audioControl.PlaySound(AudioAsset.robotRotate, 0.3f, 1f, -1);
			}
		}
		if (this.currentBehviour != EnemyBehaviour.SHOOTPLAYER && this.currentBehaviour0 == EnemyBehaviour.SHOOTPLAYER)
		{
			this.audioControl.PlaySound(AudioAsset.robotLostPlayer, 0.15f, UnityEngine.Random.Range(0.8f, 1f), 0);
		}
	}
}
