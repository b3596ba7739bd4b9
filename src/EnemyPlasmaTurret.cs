using UnityEngine;

/// <summary>
/// Stationary turret: the WAIT timer fills to 1, it shoots once from every active gun, waits, then
/// spins before the timer restarts.
/// </summary>
public class EnemyPlasmaTurret : Enemy {

	private const float timeAfterShooting = 2.00f;	// time to wait after shooting before scanning

	private PlasmaBullet[] plasmaBullets;
	private EnemyPlasmaTurretGun[] myGuns;
	private int plasmaBulletPosition;
	
	public float timeBetweenShooting;				// how much time between shooting
	private float timerBetweenShooting;				// time between shooting
	private float timeBetweenShootingSpeed;			// What is the speed of interpolating the material
	
	private float timerAfterShooting;				// time to wait after shooting before scanning
	
	public float rotationAfterShoot = 360;			// rotate after shooting
	private float rotationStart;					// rotate between these two Z values
	private float rotationEnd;
	
	private Transform turretBase;						// reference to the gun base (center of the gun)
	private Transform turretHead;						// reference to the whole turret (base and gun)
	
	private float rotationLerp;						// lerp variable
	private float rotationSpeed;					// speed of the rotation
	
	private Material timerMaterial;					// reference to the timerMaterial so we can change the offset
	private Vector2 timerMaterialOffset0;			// first offset
	private Vector2 timerMaterialOffset1;			// last offset
	
	private FXFade shockwaveOn;						// The shockwave around the turret
	private FXFade shootFlash;						// The shoot flash when shooting
	
	private Color shootColor;						// shooting color
	private Color warningColor;						// warning color when will shoot

	private DynamicCollision myDynamicCollision;	// dynamic collision object
	
	private void Awake() {
		GameObject tempFrozen = Instantiate(Resources.Load("FrostExplode")) as GameObject;
		frozenExplosion = tempFrozen.GetComponent<FXTrigger>();
		
		GameObject temp = Instantiate(Resources.Load("PlayerBallFreezeShadow"), transform.position, Quaternion.Euler(0.00f, 0.00f, 0.00f)) as GameObject;
		myFreezeShadow = temp.GetComponent<BallFrostShadow>();
		myFreezeShadow.myParent = transform;
		myFreezeShadow.SetState(false);
		
		freezeFloppers = GetComponentsInChildren<FXMaterialFlopper>();
		
		GameObject temp2 = Instantiate(Resources.Load("ExplosionGroup"), transform.position, transform.rotation) as GameObject;
		explosionGroup = temp2.GetComponent<FXTrigger>();
		
		// Create all the bullets and set to false
		int tempCount = 9;
		// Fixed pool of nine bullets reused in a ring; with more active guns than that per volley,
		// a bullet still in flight is pulled back and refired.
		plasmaBullets = new PlasmaBullet[tempCount];
		for (int i = 0; i < tempCount; i++) {
			GameObject tempPlasma = Instantiate(Resources.Load("PlasmaBulletBot")) as GameObject;
			plasmaBullets[i] = tempPlasma.GetComponent<PlasmaBullet>();
			plasmaBullets[i].Init(EnemyType.Turret);
			plasmaBullets[i].SetState(false);
			plasmaBullets[i].mySpeed = 1.40f;
		}
		
		// all the guns
		myGuns =  GetComponentsInChildren<EnemyPlasmaTurretGun>();
		
		// plasma bullet position
		plasmaBulletPosition = 0;
		
		// find animation node
		myAnimationNode = GetComponentInChildren<Animation>();
		
		// init animation
		myAnimationNode.Play("idle");
		
		// timer for shooting
		timerBetweenShooting = 0.75f;
		
		// turret models
		turretHead = transform.FindChild("EnemyPlasmaTurret").transform.FindChild("EnemyPlasmaTurretHead");
		turretBase = turretHead.transform.FindChild("TurretGunBase");
		
		// rotation speed and values
		rotationLerp = 1.00f;
		rotationSpeed = 2.00f;
		// The spin is always at least one extra full turn, so the default 360 becomes 720 degrees,
		// two full turns.
		rotationAfterShoot += 360;
		
		// material
	    timerMaterial = transform.FindChild("EnemyPlasmaTurret").transform.FindChild("EnemyPlasmaTurretHead").renderer.materials[1];
        timerMaterialOffset0 = new Vector2(0.00f, 0.00f);
        timerMaterialOffset1 = new Vector2(0.50f, 0.00f);
		
		// speed of moving through offset
		timeBetweenShootingSpeed = 1.00f / timeBetweenShooting;
		
		// shockwave
		shockwaveOn = transform.FindChild("ShockwaveRed").GetComponent<FXFade>();
		
		// shoot flash
		shootFlash = transform.FindChild("ShootFlash").GetComponent<FXFade>();
		
		// shooting color
		shootColor = new Color(0.733333f, 1.00f, 0.976470f);
		
		// the bullets that are attached as a trigger
		enemyBullets = new EnemyBullets[0];
		
		// dynamic collision
		myDynamicCollision = GetComponentInChildren<DynamicCollision>();
		
		// warning color
		warningColor = new Color(1.00f, 00.00f, 0.00f);
	}
	
	public override void Init() {
		// normal init for all enemies
        gameControl = Camera.main.GetComponent<GameControl>();
        audioControl = gameControl.GetAudioControl();
        missionManager = gameControl.missionManager;
        thePlayer = gameControl.thePlayer;
		isFrozen = false;
		isFrozenTimer = 0.00f;
	}
	
	public override void Activate() {
		if (isDead == true)
			return;
		
		groundPosition = 0.01f;
		isActive = true;
		myPath = new PathData();
	}
	
	private void Update() {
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
		
		// UpdateBehaviour must run before the per-state updates, and currentBehaviour0 is stored
		// last, so each update can detect its first frame in a new state.
		UpdateBehaviour();	
		if (currentBehviour == EnemyBehaviour.WAIT) {
			UpdateWait();
		}
		if (currentBehviour == EnemyBehaviour.SHOOTPLAYER) {
			UpdateShoot();
		}
		if (currentBehviour == EnemyBehaviour.SCAN) {
			UpdateScan();
		}
		UpdateAnimation();
		
		currentBehaviour0 = currentBehviour;
		animationState0 = animationState;
	}
	
	private void UpdateWait() {
		// update timer
		timerBetweenShooting = Mathf.Clamp(timerBetweenShooting + Time.deltaTime * timeBetweenShootingSpeed, 0.00f, 1.00f);
		
		// set material offset
		timerMaterial.SetTextureOffset("_MainTex", Vector2.Lerp(timerMaterialOffset0, timerMaterialOffset1, timerBetweenShooting));
		
		// An exact compare works because the Clamp above pins the value to 1.00 once it is
		// reached.
		if (timerBetweenShooting == 1.00f) {
			// show shockwave
			shockwaveOn.Activate();
			
			// light to show on the gun head
			missionManager.TurnOnFXLight(warningColor, 0.85f, 0.50f, transform.position);
			
			// rotation speed to zero to wait for the rotation
			rotationLerp = 0.00f;
		}
	}
	
	private void UpdateShoot() {
		// only shoot first time that this is called
		if (currentBehaviour0 != EnemyBehaviour.SHOOTPLAYER) {
			// time to wait after shooting before scanning
			timerAfterShooting = timeAfterShooting;
	
			// reset position
			turretHead.localRotation = Quaternion.Euler(0.00f, 0.00f, 0.00f);

			// sound
			audioControl.PlaySound(AudioAsset.plasmaShot, 0.5f, 1.00f, 0);
			audioControl.PlaySound(AudioAsset.buttonBeep);
		
			// show flash
			shootFlash.Activate();
			
			// flash effect around the gun
			missionManager.TurnOnFXLight(shootColor, 0.85f, 0.50f, transform.position);
			
			// get direction
    		Vector3 tempDirection = new Vector3();
			
			// shoot the guns
			foreach (EnemyPlasmaTurretGun t in myGuns) {
				if (t.isActive == true) {
    				// The direction runs from the turret centre out through the gun, flattened to
    				// the turret's height, so bullets fly level and radially.
    				tempDirection = t.transform.position;
    				tempDirection.y = transform.position.y;
    				tempDirection -= transform.position;
    				tempDirection.Normalize();
					
					plasmaBullets[plasmaBulletPosition].Activate(tempDirection, t.transform.position, false);
					plasmaBulletPosition++;
					
					// reset so we can keep shooting
					if (plasmaBulletPosition == plasmaBullets.Length) {
						plasmaBulletPosition = 0;
					}
				}
			}	
		}
		
		// wait after shooting
		timerAfterShooting -= Time.deltaTime;
		
		// Resetting the timer below 1 leaves SHOOTPLAYER; rotationLerp was set to 0 in UpdateWait,
		// so the next state is SCAN.
		if (timerAfterShooting <= 0.00f) {
		
			// reset the timer
			timerBetweenShooting = 0.00f;
			
			// play sound
			audioControl.PlaySound(AudioAsset.robotRotate);
		}
	}
	
	private void UpdateScan() {
		if (currentBehaviour0 != EnemyBehaviour.SCAN) {
			// Find rotation
			InitRotation();
		
			// sound
			audioControl.PlaySound(AudioAsset.buttonBeep);
			audioControl.PlaySound(AudioAsset.robotAlert);
		}
		
		// update the rotation
		rotationLerp = Mathf.Clamp(rotationLerp + Time.deltaTime * rotationSpeed, 0.00f, 1.00f);
		
		// rotate the turret
		Vector3 tempRotation = new Vector3(0.00f, 0.00f, Mathf.Lerp(rotationStart, rotationEnd, rotationLerp));
		turretBase.localRotation = Quaternion.Euler(tempRotation);
	}
	
	// set the rotation too
	private void InitRotation() {
		// The spin starts from the current angle and adds rotationAfterShoot, so the end angle may
		// go past 360; Euler wraps it.
		rotationStart = turretBase.localRotation.eulerAngles.z;
		rotationEnd = rotationStart + rotationAfterShoot;
		rotationLerp = 0.00f;
	}
	
	/// <summary>
	/// SCAN is checked last so it overrides SHOOTPLAYER: the shot only fires after the spin ends
	/// and rotationLerp reaches 1.
	/// </summary>
	protected override void UpdateBehaviour() {
		// standard
		currentBehviour = EnemyBehaviour.WAIT;

		
		if (timerBetweenShooting == 1.00f) {
			currentBehviour = EnemyBehaviour.SHOOTPLAYER;
		}
		
		if (rotationLerp < 1.00f) {
			currentBehviour = EnemyBehaviour.SCAN;
		}
	}
	
	// set the animation state and call functions
	internal override void UpdateAnimation() {
		// animation
		animationState = EnemyAnimationState.SCAN;
		if (currentBehviour == EnemyBehaviour.SHOOTPLAYER)
			animationState = EnemyAnimationState.SHOOT;

		// check for animation
		if (animationState != animationState0) {
			if (animationState == EnemyAnimationState.SCAN)
				myAnimationNode.CrossFade("idle", 0.60f);
			if (animationState == EnemyAnimationState.SHOOT)
				myAnimationNode.Play("shoot1");
		}		
	}
	
	protected override void SetFrozenMaterials(bool on) {
		// Clearing this keeps a ball-tracking countdown from carrying over the freeze.
		trackBallTimer = 0.00f;
		if (on == true) {
			myAnimationNode.Stop();
			
			myFreezeShadow.SetState(true);
			
			foreach (FXMaterialFlopper t in freezeFloppers) {
				t.SetState(true);
			}
		} else {
			myAnimationNode.Play();
			
			myFreezeShadow.SetState(false);
			
			foreach (FXMaterialFlopper t in freezeFloppers) {
				t.SetState(false);
			}
		}
	}

	internal override void DestroyMe(bool displayFX, Vector3 explosionPosition) {
        if (isDead == true)
            return;

		SetState(false);

        explosionPosition.y = transform.position.y;
        if (displayFX == true) {
			explosionGroup.transform.position = transform.position;
            explosionGroup.Activate();
            missionManager.TurnOnFXLight(new Color(1.00f, 0.96078f, 0.76470f), 10.00f, 1.00f, transform.position);
        }

        // The third argument is passed as the opposite of noToken.
        missionManager.DestroyedEnemy(this, false, !noToken);
        missionManager.SpawnCoinExplosion(transform.position);
        isDead = true;
		isActive = false;
        audioControl.PlaySound(AudioAsset.explosion, 1.00f, 1.00f, 0);
        audioControl.PlayApplause(false);

		if (audioSource)
			audioSource.Stop();
		
		myFreezeShadow.SetState(false);
		foreach (FXMaterialFlopper t in freezeFloppers) {
			t.SetState(false);
		}
		
		isFrozen = false;
		isFrozenTimer = 0.00f;
		isThawing = false;
		
		// Marks the turret's path nodes again once it is destroyed.
		myDynamicCollision.SetMyNodes(true);
	}
}
