/*
 * A boss enemy driven once per frame from Update. It checks whether the player is inside a front
 * or rear view cone, lets UpdateBehaviour pick one behaviour, runs that behaviour, then updates
 * animation and audio. At the end of the frame it copies the current values into the fields ending
 * in 0, which the next frame compares against to spot changes. Each hit goes through DestroyMe,
 * which takes a life and starts a short recovery; when recovery ends the boss fires rounds of
 * plasma and then goes back to scanning. Init needs audioRobotHum, which Awake looks up, and
 * Update needs everything Init looks up.
 */
using UnityEngine;

public class EnemyBoss : Enemy 
{
	GameObject myBody;
	LineOfSightRenderer lineOfSight1,lineOfSight2;
	/// <summary>
	/// Set by CheckPlayerVisibility when the player is inside the rear cone; TrackPlayer then turns
	/// the back of the boss toward the player.
	/// </summary>
	bool visibleBackwards;
	float rotationSpeed=15f;
	int rotationDirection=1;
	/// <summary>
	/// Counts down only during Scan; each reset picks a value from 10 to 25 seconds (15 plus a
	/// random -5 to 10).
	/// </summary>
	float timerBeforeDirectionShift;

	/// <summary>
	/// DestroyMe takes one life per call: sparks start at 2, smoke starts at 1, and the boss dies
	/// at 0.
	/// </summary>
	internal int numLives=3;
	/// <summary>
	/// Raised by one at the end of each plasma cooldown and once more on death.
	/// </summary>
	internal int continueBossMission;

	float minTimeBeforeDirectionShift=15f;

	// Recovering
	float recoverTime=2f;
	/// <summary>
	/// While above zero, UpdateBehaviour forces RECOVER and CheckPlayerVisibility reports the
	/// player as unseen.
	/// </summary>
	float recoverTimer;
	bool initRecover;

	// Shooting plasma
	bool shootPlasma,shootPlasma0;
	int numPlasmaShots;
	/// <summary>
	/// Set to 2 in Awake, so timerBetweenShots goes from 0 to 1 in 0.5 s. With two shots per round,
	/// a round sweeps for about 1 s before the 5 s cooldown.
	/// </summary>
	float timeBetweenShotSpeed;
	int totalNumPlasmaShots=2;
	float timerBetweenShots;

	float plasmaCoolDownTime=5f;
	float plasmaCoolDownTimer;
	Quaternion plasmaShotRandomRotation;
	Quaternion plasmaShotStartRotation;
	PlasmaBullet[] plasmaBullets;
	EnemyBossPlasmaPosition[] plasmaBulletPositions;
	/// <summary>
	/// Ring index into plasmaBullets; it wraps to 0 at the end of the pool.
	/// </summary>
	int plasmaBulletArrayPos;

	ParticleEmitter smoke,sparks;

	FXTrigger explosionLarge;
	Renderer myStaticShadow;

	public PlayerBallCharger[] whichChargers;
	AudioSource audioRobotHum;
	
	void Awake()
	{
		timeTracksPlayer=0.5f;
		gridAABB=new Int2[]{new Int2(-1,-1), new Int2(-1,-1)};
		timeBetweenShotSpeed=2f;

		EnemyBullets[] allGuns=GetComponentsInChildren<EnemyBullets>();
		// Slots are filled by child name: f1 and f2 go to 0 and 1, b1 and b2 go to 2 and 3. Every
		// gun found is tagged Boss, even one whose name matches no slot.
		enemyBullets=new EnemyBullets[4];

		foreach(EnemyBullets m in allGuns)
		{
			if(m.name=="EnemyBulletsf1")
			{
				enemyBullets[0]=m;
			}
			if(m.name=="EnemyBulletsf2")
			{
				enemyBullets[1]=m;
			}
			if(m.name=="EnemyBulletsb1")
			{
				enemyBullets[2]=m;
			}
			if(m.name=="EnemyBulletsb2")
			{
				enemyBullets[3]=m;
			}

			m.enemyType=EnemyType.Boss;
		}
		
		GameObject explosionGroupGo=Instantiate(Resources.Load("ExplosionGroup"),transform.position,transform.rotation) as GameObject;
		explosionGroup=explosionGroupGo.GetComponent<FXTrigger>();
		
		GameObject frozenExplosionGo=Instantiate(Resources.Load("FrostExplode")) as GameObject;
		frozenExplosion=frozenExplosionGo.GetComponent<FXTrigger>();
		
		GameObject freezeShadowGo=Instantiate(Resources.Load("PlayerBallFreezeShadow"),transform.position,Quaternion.Euler(0,0,0)) as GameObject;
		myFreezeShadow=freezeShadowGo.GetComponent<BallFrostShadow>();
		myFreezeShadow.myParent=transform;
		myFreezeShadow.SetState(false);

		freezeFloppers=GetComponentsInChildren<FXMaterialFlopper>();

		explosionLarge=transform.FindChild("ExplosionLarge").GetComponent<FXTrigger>();
		myStaticShadow=transform.FindChild("EnemyBossShadow").renderer;

		AudioSource[] allAudio=transform.GetComponentsInChildren<AudioSource>();
		foreach(AudioSource sA in allAudio)
		{
			if(sA.clip.name=="MachineGun")
			{
				audioSource=sA;
			}

			if(sA.clip.name=="RobotEngineHum")
			{
				audioRobotHum=sA;
			}
		}

		audioRobotHum.volume=0.3f;
	}
	
	public override void Activate()
	{
		// Once DestroyMe has set isDead, the boss cannot be activated again.
		if(isDead==true){return;}
		groundPosition=0.01f;
		isActive=true;
		myPath=new PathData();
		timerBeforeDirectionShift=minTimeBeforeDirectionShift+Random.Range(-5f,10f);
	}

	public override void Init()
	{
		myAnimationNode=transform.FindChild("EnemyBoss").animation;
		myAnimationNode["EnemyBossShoot"].speed=1.5f;
		myAnimationNode["EnemyBossHit"].speed=1.5f;

		myBody=myAnimationNode.transform.FindChild("EnemyBossBaseNode").FindChild("EnemyBossBody").gameObject;
		myGunFlash=myBody.transform.FindChild("EnemyMobileGunFlash");
		
		gameControl=Camera.main.GetComponent<GameControl>();
		audioControl=gameControl.GetAudioControl();
		missionManager=gameControl.missionManager;
		thePlayer=gameControl.thePlayer;
		pathGrid=gameControl.pathGrid;
		
		lineOfSightMaterialRed=Resources.Load("Materials/LineOfSightRed") as Material;
		lineOfSightMaterialOrange=Resources.Load("Materials/LineOfSightOrange") as Material;
		
		lineOfSight1=myBody.transform.FindChild("LineOfSightRenderer1").GetComponent<LineOfSightRenderer>();
		lineOfSight2=myBody.transform.FindChild("LineOfSightRenderer2").GetComponent<LineOfSightRenderer>();

		shellCasing1=myBody.transform.FindChild("EnemyBossPlasmaGun").FindChild("EnemyShellCasings1").GetComponent<ParticleEmitter>();
		shellCasing2=myBody.transform.FindChild("EnemyBossPlasmaGun").FindChild("EnemyShellCasings2").GetComponent<ParticleEmitter>();

		// Keeps the default material so UpdateLineOfSight can put it back after a red or orange
		// phase.
		lineOfSightMaterial=lineOfSight1.renderer.sharedMaterial;
		
		// The same 40 degrees sets the front cone (angle up to 40) and the rear cone (angle from
		// 140) in CheckPlayerVisibility.
		viewAngle=40f;
		lineOfSight1.viewAngle=viewAngle;
		lineOfSight2.viewAngle=viewAngle;

		forceTrackPlayerTime=0f;
		forceTrackBallTime=0f;
		forcePathFind=false;

		isFrozen=false;
		isFrozenTimer=0f;

		lookDirectionNode=myAnimationNode.transform;
		directionNode=myAnimationNode.transform;

		plasmaBulletPositions=GetComponentsInChildren<EnemyBossPlasmaPosition>();
		// Two bullets per plasma position. One shot uses one bullet per position, so the pool
		// holds two shots, which is exactly one round of totalNumPlasmaShots.
		int numBullets=plasmaBulletPositions.Length*2;
		plasmaBullets=new PlasmaBullet[numBullets];
		for(int i=0;i<numBullets;i++)
		{
			GameObject plasmaBulletGo=Instantiate(Resources.Load("PlasmaBulletBot")) as GameObject;
			plasmaBullets[i]=plasmaBulletGo.GetComponent<PlasmaBullet>();
			plasmaBullets[i].Init(EnemyType.Boss);
			plasmaBullets[i].SetState(false);
		}

		smoke=myBody.transform.FindChild("EnemyBossSmoke").GetComponent<ParticleEmitter>();
		sparks=myBody.transform.FindChild("EnemyBossSparks").GetComponent<ParticleEmitter>();

		audioRobotHum.Play();
	}

	void Update()
	{
		if(isDead==true){return;}
		if(isActive==false){return;}		
		if(isPaused==true){return;} 

		if(isFrozen==true)
		{
			UpdateFrozen();
			return;
		}

		CheckPlayerVisibility();

		// Losing sight of the player on this frame starts a 1 s wait.
		if(canSeePlayer==false && canSeePlayer0==true)
		{
			InitializeWait(1f);
		}

		UpdateBehaviour();

		UpdateLineOfSight();
		
		if(currentBehviour==EnemyBehaviour.SCAN)
		{ Scan(); }
		
		if(currentBehviour==EnemyBehaviour.TRACKPLAYER)
		{ TrackPlayer(); }	

		if(currentBehviour==EnemyBehaviour.SHOOTPLAYER)
		{ ShootPlayer(); }	

		if(currentBehviour==EnemyBehaviour.RECOVER)
		{ Recover(); }

		if(currentBehviour==EnemyBehaviour.WAIT)
		{ Wait(); }

		if(currentBehviour==EnemyBehaviour.SHOOTPLAYERALT)
		{ ShootPlasma(); }
		
		UpdateAnimation();
		UpdateAudio();

		// Must run after every behaviour call, because the next frame's change checks compare
		// against these values.
		canSeePlayer0=canSeePlayer;
		currentBehaviour0=currentBehviour;	
		canSeeBall0=canSeeBall;
		position0=transform.position;
		animationState0=animationState;
	}

	void Recover()
	{
		// One-time entry: both sight cones are hidden until ShootPlasma fades them back in at the
		// end of its cooldown.
		if(initRecover==false)
		{
			initRecover=true;
			
			lineOfSight1.SetState(false);
			lineOfSight2.SetState(false);

			audioControl.PlaySound(AudioAsset.robotLostPlayer,0.15f,Random.Range(0.8f,1f),0);
		}

		recoverTimer-=Time.deltaTime;
		// Once the timer runs out, RECOVER no longer applies, and shootPlasma makes
		// UpdateBehaviour choose SHOOTPLAYERALT from then on. Clearing shootPlasma0 makes
		// ShootPlasma start a new round.
		if(recoverTimer<=0f)
		{
			print ("Finished Recovery");
			shootPlasma=true;
			shootPlasma0=false;
		}
	}

	void ShootPlasma()
	{
		// Round setup: two shots, a 5 s cooldown, a random target yaw from 0 to 180 degrees, and
		// the sweep starting from the current facing.
		if(shootPlasma0==false)
		{
			shootPlasma0=true;
			timerBetweenShots=0;
			numPlasmaShots=totalNumPlasmaShots;
			plasmaCoolDownTimer=plasmaCoolDownTime;
			plasmaShotRandomRotation=Quaternion.Euler(0,Random.Range(0f,180f),0);
			plasmaShotStartRotation=directionNode.rotation;
			plasmaBulletArrayPos=0;
		}

		// All shots are fired, so the boss turns toward the player (with a fixed extra 90 degree
		// yaw) while the cooldown runs down.
		if(numPlasmaShots==0)
		{
			plasmaCoolDownTimer-=Time.deltaTime;

			// Track Player
			Vector3 checkPos=thePlayer.transform.position;checkPos.y=groundPosition;
			Vector3 newP=transform.position;newP.y=groundPosition;
			checkPos-=newP;
			Quaternion rotationGoal=Quaternion.LookRotation(checkPos);
			rotationGoal*=Quaternion.Euler(0,90,0);
			directionNode.rotation=Quaternion.Slerp(directionNode.rotation,rotationGoal,Time.deltaTime*10f);

			// Clearing shootPlasma lets UpdateBehaviour fall back to its normal choices, and the
			// hum stopped in DestroyMe starts again.
			if(plasmaCoolDownTimer<=0f)
			{
				shootPlasma=false;
				
				lineOfSight1.FadeOn();
				lineOfSight2.FadeOn();

				continueBossMission++;
				forcedAnimation=EnemyAnimationState.CHANGEDIRECTION;
				forcedAnimationTime=1f;

				audioRobotHum.Play();
				audioControl.PlaySound(AudioAsset.robotLostPlayer,0.4f,1,0);
			}
		}
		else
		{
			// The sweep goes from the start rotation to the random target as the timer climbs from
			// 0 to 1.
			timerBetweenShots+=Time.deltaTime*timeBetweenShotSpeed;
			directionNode.rotation=Quaternion.Slerp(plasmaShotStartRotation,plasmaShotRandomRotation, timerBetweenShots);

			// Each finished sweep chains into a new one from the current rotation and fires one
			// bullet from every plasma position.
			if(timerBetweenShots>=1f)
			{
				timerBetweenShots=0f;
				plasmaShotRandomRotation=Quaternion.Euler(0,Random.Range(0f,180f),0);
				plasmaShotStartRotation=directionNode.rotation;

				numPlasmaShots-=1;
				// Positions 0 and 1 fire big bullets; from index 2 on, the flag stays false for
				// the rest of the shot.
				bool spawnBigBullet=true;

				for(int i=0;i<plasmaBulletPositions.Length;i++)
				{
					// The direction is flattened to the boss's height, so each bullet flies
					// outward from the centre through its muzzle position.
					Vector3 shootDir=plasmaBulletPositions[i].transform.position;
					shootDir.y=transform.position.y;
					shootDir=(shootDir-transform.position).normalized;
					if(i>1)
					{
						spawnBigBullet=false;
					}
					plasmaBullets[plasmaBulletArrayPos].Activate(shootDir,plasmaBulletPositions[i].transform.position,spawnBigBullet);
					plasmaBulletArrayPos+=1;
					if(plasmaBulletArrayPos==plasmaBullets.Length)
					{
						plasmaBulletArrayPos=0;
					}
				}
			}
		}
	}

	protected override void TrackPlayer() // Take into consideration that the robot might be going backwards..
	{
		Vector3 checkPos=thePlayer.transform.position;checkPos.y=groundPosition;
		Vector3 newP=transform.position;newP.y=groundPosition;
		// When the player is in the rear cone the look vector is reversed, so the boss keeps its
		// back toward the player instead of turning around.
		if(visibleBackwards==false){
		checkPos-=newP;}else{checkPos=newP-checkPos;}
		directionNode.rotation=Quaternion.Slerp(directionNode.rotation,Quaternion.LookRotation(checkPos),Time.deltaTime*10f);
		// When this drops to zero or below, UpdateBehaviour switches to SHOOTPLAYER; it starts at
		// timeTracksPlayer, which Awake sets to 0.5 s.
		trackPlayerTimer-=Time.deltaTime;
	}

	void Scan()
	{
		// Turns at 15 degrees per second, with the sign set by rotationDirection.
		myAnimationNode.transform.Rotate(0,rotationSpeed*rotationDirection*Time.deltaTime,0);

		timerBeforeDirectionShift-=Time.deltaTime;
		// At the deadline: reverse the spin, wait 2 s, play the direction-change animation for 1 s
		// and draw a new deadline.
		if(timerBeforeDirectionShift<=0f)
		{
			rotationDirection*=-1;
			InitializeWait(2f);
			timerBeforeDirectionShift=minTimeBeforeDirectionShift+Random.Range(-5f,10f);

			forcedAnimation=EnemyAnimationState.CHANGEDIRECTION;
			forcedAnimationTime=1f;

			audioControl.PlaySound(AudioAsset.robotRotate,0.8f,1,0);
			audioControl.PlaySound(AudioAsset.robotLostPlayer,0.4f,1,0);
		}
	}

	protected override void UpdateBehaviour()
	{
		// AI comportment
		if(currentBehaviour0==EnemyBehaviour.SHOOTPLAYER && shootPlayerTimer>0f){
			return;}

		currentBehviour=EnemyBehaviour.SCAN;
	
		// Overactions
		if(waitTime>0f)
		{
			currentBehviour=EnemyBehaviour.WAIT;
		}

		// Comportement
		if(canSeePlayer==true)
		{
			// On the first frame of a sighting the tracking delay restarts, so shooting begins 0.5
			// s later.
			if(canSeePlayer0==false){
				trackPlayerTimer=timeTracksPlayer;}
			
			currentBehviour=EnemyBehaviour.TRACKPLAYER;
			
			if(trackPlayerTimer<=0f)
			{
				currentBehviour=EnemyBehaviour.SHOOTPLAYER;
				shootPlayerTimer=timeShootsPlayer;
			}
		}

		// Seeing the player cancels any tracking that a collision forced.
		if(canSeePlayer==true){forceTrackPlayerTime=0f;}
		if(forceTrackPlayerTime>0f)
		{
			forceTrackPlayerTime-=Time.deltaTime;
			currentBehviour=EnemyBehaviour.TRACKPLAYER;
		}

		if(recoverTimer>0f)
		{
			currentBehviour=EnemyBehaviour.RECOVER;
		}

		if(shootPlasma==true)
		{
			currentBehviour=EnemyBehaviour.SHOOTPLAYERALT;
		}
	}

	internal override void UpdateAnimation()
	{
		// SCAN is the default and SHOOT applies only while the shooting effects are on; a forced
		// animation overrides both until its time runs out.
		animationState=EnemyAnimationState.SCAN;

		if(currentBehviour==EnemyBehaviour.SHOOTPLAYER && disabledShootFx==false)
		{
			animationState=EnemyAnimationState.SHOOT;
		} 

		if(forcedAnimationTime>0f)
		{
			forcedAnimationTime-=Time.deltaTime;
			animationState=forcedAnimation;
		}

		// Animations start only when the state changes, so a playing clip is not restarted every
		// frame.
		if(animationState!=animationState0)
		{
			if(animationState==EnemyAnimationState.SCAN)
			{
				myAnimationNode.CrossFade("EnemyBossIdle",0.6f);
			}

			if(animationState==EnemyAnimationState.CHANGEDIRECTION)
			{
				myAnimationNode.CrossFade("EnemyBossChangeDirection",0.2f);
			}
			
			if(animationState==EnemyAnimationState.SHOOT)
			{
				myAnimationNode.Play("EnemyBossShoot");
			}

			if(animationState==EnemyAnimationState.HIT)
			{
				myAnimationNode.Play("EnemyBossHit");
			}
		}
	}

	void OnCollisionEnter(Collision collision)
	{
		if(collision.collider.CompareTag("Player"))
		{
			// Bumping into the player forces 1 s of tracking even without sight.
			forceTrackPlayerTime=1f;
		}
		
		if(collision.collider.CompareTag("PlayerBall"))
		{
			forceTrackBallTime=1f;
			trackBallTimer=timeTracksBall;
		}
	}

	protected override void SetFrozenMaterials(bool on)
	{
		// Freezing or thawing always clears ball tracking.
		trackBallTimer=0f;
		if(on==true)
		{
			myAnimationNode.Stop();
			myFreezeShadow.SetState(true);
			foreach(FXMaterialFlopper f in freezeFloppers)
			{
				f.SetState(true);
			}
			lineOfSight1.SetState(false);
			lineOfSight2.SetState(false);
		}
		else
		{
			myAnimationNode.Play();
			myFreezeShadow.SetState(false);
			foreach(FXMaterialFlopper f in freezeFloppers)
			{
				f.SetState(false);
			}
			lineOfSight1.SetState(true);
			lineOfSight2.SetState(true);
		}	
	}

	protected override void UpdateLineOfSight()
	{
		// Materials are swapped only when the behaviour changes: first reset to the default, then
		// red for tracking or shooting, orange for TRACKBALL.
		if(currentBehviour!=currentBehaviour0)
		{
			lineOfSight1.renderer.sharedMaterial=lineOfSightMaterial;
			lineOfSight2.renderer.sharedMaterial=lineOfSightMaterial;
			
			if(currentBehviour==EnemyBehaviour.TRACKBALL)
			{
				lineOfSight1.renderer.sharedMaterial=lineOfSightMaterialOrange;
				lineOfSight2.renderer.sharedMaterial=lineOfSightMaterialOrange;
			}
			if(currentBehviour==EnemyBehaviour.TRACKPLAYER || currentBehviour==EnemyBehaviour.SHOOTPLAYER)
			{
				lineOfSight1.renderer.sharedMaterial=lineOfSightMaterialRed;
				lineOfSight2.renderer.sharedMaterial=lineOfSightMaterialRed;
			}
		}
		
		if(thePlayer.isActive==false){return;}
	}

	protected override void CheckPlayerVisibility()
	{
		couldSeePlayer=false;
		canSeePlayer=false;
		visibleBackwards=false;

		if(thePlayer.isActive==false){return;}
		if(thePlayer.isDead==true){return;}
		if(thePlayer.isInManhole==true){return;}
		if(thePlayer.isCloaked==true){return;}
		if(recoverTimer>0f){return;}

		// Sight is also blocked while the player's time since leaving a manhole is still above
		// zero.
		if(thePlayer.wasInManholeTimer>0){return;} //Because the player might just got out..

		const int ignoreLineOfSightLayerMask=1<<8 | 1<<9;
		// The linecast only hits colliders on layers 8 and 9, so a false result means nothing on
		// those layers blocks the view.
		if(Physics.Linecast(transform.position,thePlayer.transform.position,ignoreLineOfSightLayerMask)==false)
		{
			couldSeePlayer=true;
			
			// Example with viewAngle 40: an angle of 30 puts the player in the front cone, 150
			// puts the player in the rear cone, and 90 leaves the player unseen.
			float angle=Vector3.Angle(lookDirectionNode.forward, thePlayer.transform.position-transform.position);
			if(angle<=viewAngle)
			{
				canSeePlayer=true;
			}

			if(angle>=180-viewAngle)
			{
				visibleBackwards=true;
				canSeePlayer=true;
			}
		}

		// The alert sounds only on the first frame of a sighting.
		if(canSeePlayer==true && canSeePlayer0==false)
		{
			audioControl.PlaySound(AudioAsset.robotAlert,0.5f,1,0);
		}
	}

	void DeactivateChargers()
	{
		// The array is set in the inspector; each charger loses unlimited charges and is
		// discharged. This runs on the hits that leave 2 and 1 lives, not on the final hit.
		foreach(PlayerBallCharger p in whichChargers)
		{
			p.unlimitedCharges=false;
			p.Discharge();
		}
	}

	internal override void DestroyMe(bool displayFX, Vector3 explosionPosition)
	{
		// Every hit clears any wait, starts a 2 s recovery and plays the HIT animation for 1.3 s,
		// whatever lives remain.
		waitTime=0f;
		numLives-=1;

		// Recover..
		recoverTimer=recoverTime;
		initRecover=false;

		forcedAnimation=EnemyAnimationState.HIT;
		forcedAnimationTime=1.3f;

		audioSource.Stop();
		if(numLives==2)
		{
			sparks.emit=true;
			DeactivateChargers();
		}
		if(numLives==1)
		{
			smoke.emit=true;
			DeactivateChargers();
		}
		// On the final hit the model and shadow are hidden and the collider is turned off. isDead
		// then makes Update and Activate return early.
		if(numLives==0)
		{
			sparks.emit=false;
			smoke.emit=false;

			Renderer[] allRenderers=myAnimationNode.GetComponentsInChildren<Renderer>();
			foreach(Renderer r in allRenderers)
			{
				r.enabled=false;
			}

			myStaticShadow.enabled=false;

			isActive=false;
			isDead=true;
			collider.enabled=false;
			
			explosionLarge.Activate();

			continueBossMission+=1;
		}

		if(displayFX==true)
		{
			audioControl.PlaySound(AudioAsset.explosion,1,1,0);
			
			explosionGroup.transform.position=explosionPosition+new Vector3(0,1,0);
			explosionGroup.Activate();		
		}
		
		missionManager.FlashLightning();

		// The hum stops on every hit; ShootPlasma starts it again when its cooldown ends.
		audioRobotHum.Stop();
	}

	protected override void ShootPlayer()
	{
		// Only play first time...
		if(currentBehaviour0!=EnemyBehaviour.SHOOTPLAYER)
		{
			disabledShootFx=false;

			foreach(EnemyBullets e in enemyBullets)
			{
				e.scaleFactor=1f;
				e.SetState(true);
			}

			myGunFlash.renderer.enabled=true;
							
			lineOfSight1.renderer.enabled=false;
			lineOfSight2.renderer.enabled=false;
			
			myGunFlash.animation.Play();
	
			shellCasing1.emit=true;
			shellCasing1.renderer.enabled=true;
			shellCasing2.emit=true;
			shellCasing2.renderer.enabled=true;

			audioSource.Play();
		}
		
		// Bullets update only while more than 1.5 s of the burst remain. After that the effects
		// are switched off once and the timer keeps running down.
		if(shootPlayerTimer>1.5f)
		{
			foreach(EnemyBullets e in enemyBullets)
			{
				e.UpdateMe();
			}
		}
		else
		{
			if(disabledShootFx==false)
			{
				disabledShootFx=true;

				foreach(EnemyBullets e in enemyBullets)
				{
					e.SetState(false);
				}

				myGunFlash.renderer.enabled=false;
				myGunFlash.animation.Stop();

				shellCasing1.emit=false;
				shellCasing2.emit=false;

				audioSource.Stop();
			}
		}
		
		shootPlayerTimer-=Time.deltaTime;
		// At the end of the burst the cones reappear. If the player is still seen, clearing both
		// sight flags makes the next frame count as a new sighting, which replays the alert and
		// restarts the 0.5 s tracking delay.
		if(shootPlayerTimer<=0f)
		{
			lineOfSight1.renderer.enabled=true;
			lineOfSight2.renderer.enabled=true;

			shellCasing1.renderer.enabled=false;
			shellCasing2.renderer.enabled=false;

			if(canSeePlayer==true && thePlayer.isDead==false)
			{
				canSeePlayer=false;
				canSeePlayer0=false;
			}
		}
	}

	protected override void UpdateAudio()
	{
		audioMoveTimer-=Time.deltaTime;
		if(audioMoveTimer<=0f)
		{
			// The movement sound repeats at a random gap of 5 to 10 seconds.
			audioMoveTimer=5f+Random.Range(0f,5f);
			audioControl.PlaySound(AudioAsset.robotMove,0.4f,Random.Range(0.8f,1f),-1);
		}
	}
}
