/*
 * Runs a ground enemy that follows a grid path, or a random path when useRandomPathFinder is set,
 * and kills the player on contact with an electric shock effect. Update zeroes physics motion
 * every frame, then steps path following or waiting and counts down shockFXOff, which re-enables
 * the electric effect two seconds after a kill. A practice drone moves at a quarter speed, ignores
 * the player on contact and keeps its electric effect hidden, so SetState and ActivateRender hide
 * that effect again after turning on every child renderer.
 */
using UnityEngine;

public class EnemyDrone : Enemy
{
	private Renderer electricShocker;
	private ParticleEmitter electricEmitter;
	private GameObject enemyDroneShock;

	/// <summary>
	/// Seconds left before the electric effect returns after a kill; 0 or less means no countdown
	/// is running.
	/// </summary>
	private float shockFXOff;
	public bool isPracticeDrone = false;

	private void Awake()
	{
		mySpeed = 0.72f;
		// A practice drone moves a quarter as fast, 0.18 instead of 0.72.
		if (isPracticeDrone)
		{
			mySpeed = 0.18f;
		}
		myTurnSpeed = 5f;

		GameObject gameObjectExplosion = (GameObject)GameObject.Instantiate(Resources.Load("ExplosionGroup"), transform.position, transform.rotation);

		explosionGroup  = gameObjectExplosion.GetComponent<FXTrigger>();

		myAnimationNode = transform.FindChild("EnemyDrone").GetComponent<Animation>();

		gridAABB = new Int2[] { new Int2(-1, -1), new Int2(-1, -1) };

		animationState = EnemyAnimationState.MOVE;
		animationState0 = EnemyAnimationState.NULL;

		directionNode = transform;

		electricShocker = myAnimationNode.transform.FindChild("EnemyDroneElectric").renderer;
		electricShocker.animation.Play();
		// One shock effect object per drone, moved to the drone each time it is used.
		enemyDroneShock = (GameObject)GameObject.Instantiate(Resources.Load("EnemyDroneShock"), new Vector3(-20, 0, 0), Quaternion.Euler(-90, 0, 0));
		electricEmitter = electricShocker.transform.FindChild("EnemyDroneElectricParticles").GetComponent<ParticleEmitter>();
		shockFXOff = 0f;

		if (isPracticeDrone)
		{
			electricShocker.renderer.enabled = false;
			electricEmitter.renderer.enabled = false;
		}

		LostWaypoint[] waypoints = (LostWaypoint[])GameObject.FindObjectsOfType(typeof(LostWaypoint));
		lostWaypoints = new Vector3[waypoints.Length + 1];
		for (int i = 0; i < waypoints.Length; i++)
		{
			lostWaypoints[i] = waypoints[i].transform.position;
		}
		// The extra last slot repeats the first LostWaypoint position.
		lostWaypoints[lostWaypoints.Length - 1] = lostWaypoints[0];

		GameObject explode = (GameObject)GameObject.Instantiate(Resources.Load("FrostExplode"));
		frozenExplosion = explode.GetComponent<FXTrigger>();

		GameObject myFreezeShadowObject = (GameObject)GameObject.Instantiate(Resources.Load("PlayerBallFreezeShadow"), transform.position, Quaternion.Euler(0, 0, 0));
		myFreezeShadow = myFreezeShadowObject.GetComponent<BallFrostShadow>();
		myFreezeShadow.myParent = transform;
		myFreezeShadow.SetState(false);
		freezeFloppers = GetComponentsInChildren<FXMaterialFlopper>();

		// No entries means layer 1, so filterFlags gains the bit value 2.
		if (publicfilterFlags.Length == 0)
		{
			publicfilterFlags = new int[] { 1 };
		}

		for (int i = 0; i < publicfilterFlags.Length; i++)
		{
			filterFlags = (filterFlags | (1 << publicfilterFlags[i]));
		}
	}

	public override void Init()
	{
		gameControl = Camera.main.GetComponent<GameControl>();
		audioControl = gameControl.GetAudioControl();
		missionManager = gameControl.missionManager;

		// The shadow is created here rather than in Awake, so Activate must come after Init.
		GameObject myShadowObject = (GameObject)GameObject.Instantiate(Resources.Load("EnemyMobileShadow"), transform.position, transform.rotation);
		myShadow = myShadowObject.GetComponent<PlayerShadow>();
		myShadow.myParent = transform;
		myShadow.SetState(false);

		thePlayer = gameControl.thePlayer;
		pathGrid = gameControl.pathGrid;

		isFrozen = false;
		isFrozenTimer = 0f;
	}

	public override void Activate()
	{
		// Resets only the path and life flags; the waypoint node restarts at startWaypointNode.
		myCurrentWaypointNode = startWaypointNode;
		myPath = new PathData();
		Vector3 translate = transform.position;
		groundPosition = 0.01f;
		translate.y = groundPosition;
		isActive = true;
		isDead = false;
		myShadow.SetState(true);
	}

	internal override void UpdateAnimation()
	{
		animationState = EnemyAnimationState.MOVE;

		if (forcedAnimationTime > 0f)
		{
			forcedAnimationTime -= Time.deltaTime;
			animationState = forcedAnimation;
		}

		if (animationState != animationState0)
		{
			if (animationState == EnemyAnimationState.MOVE)
			{
				myAnimationNode.CrossFade("Move", 0.6f);
			}
			if (animationState == EnemyAnimationState.ATTACK)
			{
				myAnimationNode.Play("Attack");
			}
		}
	}

	private void Update()
	{
		//Setting to zero so the TurnSpeed can be used properly.
		rigidbody.velocity = Vector3.zero;
		rigidbody.angularVelocity = Vector3.zero;

		// Velocity is zeroed above these guards, so a dead, inactive, paused or frozen drone still
		// gets no physics drift.
		if (isDead)
		{
			return;
		}

		if (!isActive)
		{
			return;
		}

		if (isPaused)
		{
			return;
		}

		if (isFrozen)
		{
			UpdateFrozen();
			return;
		}

		UpdateBehaviour();

		if (currentBehviour == EnemyBehaviour.FOLLOWPATH)
		{
			if (!useRandomPathFinder)
			{
				FollowPath();
			}
			else
			{
				FollowRandomPath();
			}
		}

		if (currentBehviour == EnemyBehaviour.WAIT)
		{
			Wait();
		}

		// A practice drone skips this countdown, so its electric effect stays off.
		if (!isPracticeDrone && shockFXOff > 0f)
		{
			shockFXOff -= Time.deltaTime;
			if (shockFXOff <= 0f)
			{
				electricShocker.enabled = true;
				electricEmitter.emit = true;
			}
		}

		UpdateAnimation();
		UpdateAudio();

		currentBehaviour0 = currentBehviour;
		position0 = transform.position;
		animationState0 = animationState;
	}

	private void OnCollisionEnter(Collision collision)
	{
		if (isFrozen)
		{
			return;
		}

		// Layer 11 contact with a living player shows the shock at the drone, kills the player,
		// calls InitializeWait(2) and turns the electric effect off for two seconds.
		if (collision.collider.gameObject.layer == 11)
		{
			if(isPracticeDrone)
			{
				return;
			}

			if (!thePlayer.isDead)
			{
				enemyDroneShock.transform.position = transform.position + new Vector3(0, 0.15f, 0);
				// The shock is a plain GameObject, so each child renderer is enabled and each
				// child FXFade activated one by one.
				Renderer[] componentsInChildren = enemyDroneShock.GetComponentsInChildren<Renderer>();
				foreach (Renderer renderer in componentsInChildren)
				{
					renderer.enabled = true;
				}

				FXFade[] fades = enemyDroneShock.GetComponentsInChildren<FXFade>();
				foreach (FXFade fade in fades)
				{
					fade.Activate();
				}

				InitializeWait(2);
				thePlayer.KillMe(transform.position, 1, EnemyType.Drone);

				shockFXOff = 2f;

				electricShocker.enabled = false;
				electricEmitter.emit = false;

				forcedAnimation = EnemyAnimationState.ATTACK;
				forcedAnimationTime = 1f;
			}
		}
	}

	internal override void SetState(bool on)
	{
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
		// Runs after the loop has enabled every renderer, so a practice drone's electric effect
		// ends up hidden.
		if (isPracticeDrone)
		{
			electricShocker.renderer.enabled = false;
			electricEmitter.renderer.enabled = false;
		}
	}

	internal override void ActivateRender()
	{
		Renderer[] componentsInChildren = GetComponentsInChildren<Renderer>();
		foreach (Renderer renderer in componentsInChildren)
		{
			renderer.enabled = true;
		}
		myShadow.SetState(true);
		if (isPracticeDrone)
		{
			electricShocker.renderer.enabled = false;
			electricEmitter.renderer.enabled = false;
		}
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
}
