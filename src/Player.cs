/*
 * Runs the player character each frame. It reads touch, mouse, keyboard or gamepad input into
 * shared press flags and screen positions, then turns them into movement under one of four control
 * styles. It also handles aiming and throwing a ball or firing a gun, entering and travelling
 * between manholes, and choosing animation clips and footstep audio. LateUpdate samples input
 * through SetMouseStatus and UpdateInput, and Update and FixedUpdate consume it on the next frame.
 * Most fields ending in 0 hold the previous frame's value, and edges are found by comparing the
 * pair. Init must run after Awake, and SetActiveState(true) is needed before any per-frame method
 * does work.
 */
using UnityEngine;

public class Player : ObjectBase {
	
	/// <summary>
	/// Size of the outer waypointPaths array allocated in Init; DebugWaypoints walks all of its
	/// slots and skips null ones.
	/// </summary>
	private const int numWaypointPaths = 50;
	
	private GameControl gameControl;
	private MissionManager missionManager;
	private GuiControl guiControl;
	private PathGrid pathGrid;
	
	/// <summary>
	/// Finger id that currently owns movement in the touch styles; -1 means no finger does, and it
	/// is reset to -1 whenever mouseDown ends up false.
	/// </summary>
	private int movementTouchID = -1;
	
	/// <summary>
	/// Movement speed in world units per second used by every control style; Init sets it to 1.38,
	/// and Walk eases currentSpeed toward it.
	/// </summary>
	internal float speed;
	private float currentSpeed;
	
	/// <summary>
	/// Squared distance moved between position0 and the current position, recomputed in
	/// UpdateAnimation; UpdateMovementPath reads it to notice the player is stuck against
	/// something.
	/// </summary>
	internal float currentMovementSpeed;
	
	private int pathPosition;
	
	private PathData myPath;
	
	private Vector3[][] waypointPaths;
	
	private Vector3 currentWaypointPosition;
	
	private int waypointPathPos;
	/// <summary>
	/// Finger that pressed inside the shoot volume in Button style; while it stays down it keeps
	/// rightMouseDown on, and another finger does the aiming.
	/// </summary>
	private int throwToggleTouchID = -1;
	
	internal bool isDead;
	internal bool isActive;
	internal Animation animationNode;
	private AnimationState animationState;
	private AnimationState animationState0;
	
	/// <summary>
	/// Position at the end of the previous LateUpdate; UpdateAnimation and Walk measure this
	/// frame's motion against it.
	/// </summary>
	internal Vector3 position0;
	private float pushMovementTimer;
	
	private float distanceAlongPath;
	
	private Vector3 direction;
	
	
	private bool movedMouse;
	private bool movedRightMouse;
	
	/// <summary>
	/// Primary press used for movement; mouseUpFlag, once set, makes path movement and the touch
	/// pointer ignore that press until it is released, since LateUpdate clears the flag only when
	/// mouseDown is false.
	/// </summary>
	internal bool mouseDown;
	private bool mouseDown0;
	internal bool mouseUpFlag;
	
	/// <summary>
	/// Set when a path-style press ray hits an object on layer 29; releasing the press over it
	/// retargets the path to that object's position.
	/// </summary>
	private bool hitSnapObject;
	private Vector3 snapObjectPosition;
	
	/// <summary>
	/// Blocks a press from restarting path movement after it was used to stop the player, until the
	/// finger drags far enough from disabledMovementPosition or lifts.
	/// </summary>
	private bool disabledStop;
	
	
	/// <summary>
	/// Secondary press used for aiming and throwing; in the editor it is the left mouse button.
	/// </summary>
	internal bool rightMouseDown;
	/// <summary>
	/// Second-finger aim adjustment in Button style; in the other touch styles it simply mirrors
	/// rightMouseDown.
	/// </summary>
	private bool rightMouseAdjustment;
	private bool rightMouseAdjustment0;
	/// <summary>
	/// Seconds the aim finger must stay still before the throw dead zone is recentred on it.
	/// </summary>
	private float rightMouseStillTimer = 0;
	private bool rightMouseDown0;
	internal bool rightMouseUpFlag;
	private Quaternion rotation0;
	
	private Vector3 mouseWorldPosition;
	private Vector3 mousePosition;
	private Vector3 mousePosition0;
	
	
	private Vector3 rightMousePosition;
	private Vector3 rightMousePosition0;
	private Vector3 rightMouseWorldPosition;
	
	/// <summary>
	/// Screen point, in world space, where the aim press landed; the throw gesture only starts once
	/// the finger leaves a small radius around it.
	/// </summary>
	private Vector3 rightMouseDeadZonePosition;
	
	private Vector3 rightMouseTogglePosition;
	
	private Vector3 disabledMovementPosition;
	
	internal PlayerPath playerPath;
	private PlayerPathSimple playerPathSimple;
	
	internal bool disableInput;
	internal bool disableMovement;
	
	/// <summary>
	/// Whether path-style movement is walking along myPath; pathIsMoving0 holds last frame's value
	/// so a fresh start can force a path rebuild.
	/// </summary>
	private bool pathIsMoving;
	private bool pathIsMoving0;
	private Vector3 pathEndWorldPosition;
	
	/// <summary>
	/// While above zero, the throw gesture is held at rest so a fresh aim snap is not undone by the
	/// finger's motion.
	/// </summary>
	private float disableThrowGestureTimer;
	
	private PlayerRagdoll ragDoll;
	private PlayerRagdollSkeleton ragDollSkeleton;
	internal PlayerShadow myShadow;
	private Transform renderGroup;
	private FXFade playerDeathFX;
	private bool isEditor;
	private bool isIphone;
	private bool hitPlayer;
	private bool hitPlayer0;
	
	/// <summary>
	/// True while the player aims a ball or gun; Update clears it whenever the right press is
	/// released.
	/// </summary>
	private bool isPreparingBall;
	private bool isPreparingBall0;
	
	internal PlayerBall playerBall;
	private FXFade ballShockwave;
	private bool hasBall;
	private bool hasBall0;
	/// <summary>
	/// Whether the ball can be used at all; it comes from the HasBall preference, and a missing key
	/// reads as 0, which means false.
	/// </summary>
	internal bool canUseBall;
	 
	private PlayerBallAnim myAnimBall;
	
	/// <summary>
	/// Animation that overrides the chosen state until forcedAnimationTime, in seconds, runs out.
	/// </summary>
	AnimationState forcedAnimation;
	float forcedAnimationTime;
	
	
	/// <summary>
	/// Frames the strafe-throw animation is kept after movement stops, so short pauses do not
	/// flicker back to the idle throw pose.
	/// </summary>
	int moveThrowSmoothTimer;
	
	/// <summary>
	/// Suppresses the no-ball warning after a throw until the right press is released, so the same
	/// hold that threw does not show it.
	/// </summary>
	bool canDisplayBallWarning;
	bool displayBallWarning;
	
	TouchPointer touchPointer;
	TouchPointer touchPointerPathEnd;
	
	internal BallThowLineControl ballThrowLineControl;
	
	internal Transform cameraPosition;
	
	/// <summary>
	/// Frame countdown that limits path rebuilds to one every third frame of UpdateMovementPath.
	/// </summary>
	int pathUpdateCounter;
	bool canUpdatePath;
	internal bool forcePathUpdate;
	
	
	/// <summary>
	/// Height of the plane the player walks on; CreateWorldSpaceVector projects screen points onto
	/// this height.
	/// </summary>
	internal float groundPosition;
	
	
	/// <summary>
	/// Per-finger manhole touch state indexed directly by fingerId, with five slots.
	/// </summary>
	ManholeClick[] manholeClicks;
	
	
	internal bool isInManhole;
	bool isInManhole0;
	
	/// <summary>
	/// Set after a keyboard or stick move between manholes, and cleared only when all direction
	/// input returns to neutral, so each push moves one manhole.
	/// </summary>
	bool requireManholeInputReset;
	
	ManHole whichManholeIsIn;
	
	/// <summary>
	/// Seconds since leaving a manhole with the keyboard, counted down in Update.
	/// </summary>
	internal float wasInManholeTimer;
	
	/// <summary>
	/// Manhole the player's collider is touching, set by RegisterManholeCollision; touchingManhole0
	/// is last frame's value and drives the touch indicator.
	/// </summary>
	ManHole touchingManhole;
	ManHole touchingManhole0;
	
	ManHoleTrigger[] triggerManholes;
	ManHole manholeTouchDisplay;
	
	internal ManHole[] manHoles;
	
	internal int numMines;
	
	Mine[] mines;
	
	bool droppedMine;
	
	internal bool useTutorialInput;
	
	internal ObjectiveTutorial useTutorialInputObjective;
	
	
	/// <summary>
	/// cloakTimer runs from 0 to 1 at cloakSpeed per second, so the default 1/8 gives an 8 second
	/// cloak and the upgrade value 1/11 gives 11 seconds.
	/// </summary>
	internal bool isCloaked;
	internal int numCloaks;
	float cloakTimer;
	float cloakSpeed = 1f/8;
	
	FXMaterialFlipper cloakFlopper;
	FXFade cloakShockwave;
	
	internal ControlStyle controlStyle;
	
	internal RightClickStyle rightClickControl;
	
	/// <summary>
	/// Anchor and direction of the aim gesture; the facing follows the vector from
	/// throwGesturePosition to the aim finger.
	/// </summary>
	Vector3 throwGestureDirection0;
	Vector3 throwGesturePosition;
	
	
	Vector3 gestureDirection;
	Vector3 gestureDirection0;
	
	/// <summary>
	/// Anchor of the virtual movement stick in world space; the offset from it to the finger gives
	/// the movement direction and speed.
	/// </summary>
	Vector3 gesturePosition;
	Vector3 gesturePositionFixed;
	
	bool beginMoving;
	
	internal TouchPad myTouchPad;
	int throwTouchID = -1;
	bool beginThrowing;
	
	internal bool fixedDPad;
	
	internal TouchZone touchZone;
	
	/// <summary>
	/// Half the screen width in pixels; twin-stick touches at or left of it drive movement and
	/// touches right of it drive aiming.
	/// </summary>
	int screenCenterPos;
	
	Transform shootVolume;
	internal ShootVolume shootVolumeControl;
	/// <summary>
	/// Squared x extent of the shoot volume's bounds, compared with squared distances so no square
	/// root is needed per touch.
	/// </summary>
	float shootVolumeDistance;
	
	
	
	float gestureLengthMove;
	float gestureLengthDeadZone;
	/// <summary>
	/// Square root of gestureLengthMove; it serves as the floating stick's radius and as the
	/// threshold compared against squared gesture lengths.
	/// </summary>
	float gestureLengthMoveSqrt;
	
	
	float gestureLengthThrow;
	float gestureLengthThrowSqrt;
	
	
	float gestureLengthShoot;
	
	float gestureSpeed;
	
	/// <summary>
	/// Ring buffer of ten speed samples read by GetAverageSpeed; averageArrayPos is the next write
	/// slot and averageSpeedCount stops growing at ten.
	/// </summary>
	float[] averageSpeeds;
	int averageArrayPos;
	int averageSpeedCount;
	float currentAverageSpeed;
	
	bool useGun;
	
	/// <summary>
	/// Keyboard direction state, filled from inputManager in UpdateInput; the 0 copies are taken at
	/// the end of Update for press-edge tests in manhole travel.
	/// </summary>
	bool isPressingLeft;
	bool isPressingLeft0;
	bool isPressingRight;
	bool isPressingRight0;
	bool isPressingUp;
	bool isPressingUp0;
	bool isPressingDown;
	bool isPressingDown0;
	
	bool isPressingUse;
	bool isPressingUse0;
	
	ButtonMines buttonMines;
	
	ButtonCloak buttonCloak;
	
	ButtonGuiBall buttonGuiBall;

	ButtonFreeze buttonFreeze;
	
	ButtonOK buttonOK;
	
	Vector3 keyboardMovementDirection;
	
	
	PlayerGun playerGun;
	
	bool throwCancelled;
	
	bool doubleTap;
	
	/// <summary>
	/// Per-finger record of touches that began on on-screen buttons, indexed by fingerId, so those
	/// fingers are skipped for movement and aiming.
	/// </summary>
	internal TouchDisable[] buttonTouchID;
	
	
	internal BulletPickup bulletPickup;
	
	private enum myAudioClips{
		None = 0,
		Footsteps
	}
	
	public AudioClip audioFootsteps;
	
	AudioSource myAudio;
	
	/// <summary>
	/// Frames footsteps keep playing after the last walking frame.
	/// </summary>
	int audioWalkTimer;
	
	AudioControl audioControl;
	
	myAudioClips currentSound;
	myAudioClips currentSound0;
	
	
	bool cloakWarningOn;
	
	
	InputManager inputManager;
	
	
	bool isPaused;
	
	
	FXTrigger fireTrigger;
	FXMaterialFlopper fireFlopper;
	
	
	DoubleTouchControl doubleTouchControl;
	
	
	PlayerAimSnapControl playerAimSnapControl;
	
	bool resetTouchInfo;
	/// <summary>
	/// Consecutive path frames with almost no motion; at 15 without a press the path stops.
	/// </summary>
	int walkingIntoWallCounter;
	
	
	/// <summary>
	/// Gamepad axes read in Keyboard style; the y axis is negated when mapped to world z.
	/// </summary>
	Vector2 controllerMovement;
	Vector2 controllerMouse;
	
	
	/// <summary>
	/// Set by Walk so UpdateAnimation picks the walking clip even when the movement was too small
	/// to measure; it is cleared after one read.
	/// </summary>
	bool forceAnimWalk = false;
	
	float animWalkSpeed = 1.5f;
	
	public Player() {}

	void Awake() {
		// The AudioSource is fetched before Initialize, because other setup can depend on it being
		// set.
		myAudio = GetComponent<AudioSource>();
		Initialize();
	}
	
	protected virtual void Initialize() {
		
		// A local lookup is used here; the gameControl field stays unset until Init, and
		// CreateWorldSpaceVector needs that field.
		GameControl gameControl = Camera.main.GetComponent<GameControl>();
		
		audioControl = gameControl.audioControl;
		
		// The gun replaces the ball only in revenge mode when ballFrenzy is off.
		useGun = false;
		if (gameControl.isRevengeMode) {
			if (!gameControl.GetMissionManager().ballFrenzy) {
				useGun = true;
			}
		}
		
		// Each helper is instantiated from a Resources prefab without a parent, so it lives as its
		// own scene object with its own transform.
		GameObject playerPathRef = (GameObject)Instantiate(Resources.Load("PlayerPath"));
		playerPath = playerPathRef.GetComponent<PlayerPath>();
		
		GameObject playerPathSimpleRef = (GameObject)Instantiate(Resources.Load("PlayerPathSimple"));
		playerPathSimple = playerPathSimpleRef.GetComponent<PlayerPathSimple>();
		
		GameObject ragDollRef = (GameObject)Instantiate(Resources.Load("PlayerRagDoll"), transform.position, transform.rotation);
		ragDoll = ragDollRef.GetComponent<PlayerRagdoll>();
		
		
		GameObject ragDollSkeletonRef = (GameObject)Instantiate(Resources.Load("PlayerRagDollSkeleton"), transform.position, transform.rotation);
		ragDollSkeleton = ragDollSkeletonRef.GetComponent<PlayerRagdollSkeleton>();
		
		GameObject playerShadowRef = (GameObject)Instantiate(Resources.Load("PlayerShadow"), transform.position, Quaternion.Euler(0,0,0));
		myShadow = playerShadowRef.GetComponent<PlayerShadow>();
		// The shadow tracks the pelvis bone of the Jones child, keeps a fixed rotation and is
		// drawn one and a half times its prefab scale.
		myShadow.lockRotation = true;
		myShadow.myParent = transform.FindChild("Jones").FindChild("- PelvisBone01");
		myShadow.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
		
		GameObject playerDeathFXRef = (GameObject)Instantiate(Resources.Load("PlayerDeathFX"));
		playerDeathFX = playerDeathFXRef.GetComponent<FXFade>();
		
		cloakFlopper = GetComponentInChildren<FXMaterialFlipper>();
		cloakShockwave = transform.FindChild("CloakShockwave").GetComponent<FXFade>();
		
		renderGroup = transform.FindChild("Jones");
		
		isPreparingBall = false;
		
		// The ball object exists for the whole session; it is initialised with this player and
		// hidden until ThrowBall activates it.
		GameObject playerBallRef = (GameObject)Instantiate(Resources.Load("PlayerBall"));
		playerBall = playerBallRef.GetComponent<PlayerBall>();
		playerBall.Init(this);
		playerBall.Deactivate();
		
		// Both values start true so UpdateAnimation does not see a hasBall rising edge and play
		// the pickup clip on the first frame.
		hasBall = true;
		hasBall0 = true;
		
		ballShockwave = transform.FindChild("BallShockwave").GetComponent<FXFade>();
		
		GameObject touchPointerRef = (GameObject)Instantiate(Resources.Load("TouchPointer"));
		touchPointer = touchPointerRef.GetComponent<TouchPointer>();
		
		GameObject touchPointerPathEndRef = (GameObject)Instantiate(Resources.Load("TouchPointer"));
		touchPointerPathEnd = touchPointerPathEndRef.GetComponent<TouchPointer>();
		
		
		GameObject ballThrowLineRef = (GameObject)Instantiate(Resources.Load("BallThrowLine"));
		ballThrowLineControl  = ballThrowLineRef.GetComponent<BallThowLineControl>();
		ballThrowLineControl.Init();
		
		
		myAnimBall = GetComponentInChildren<PlayerBallAnim>();
		myAnimBall.Init();
		myAnimBall.SetState(false, playerBall.isExplosive, playerBall.isFreeze);
		
		playerGun = GetComponentInChildren<PlayerGun>();
		playerGun.Init(transform.FindChild("EnemyMobileGunFlash").renderer);
		
		
		animationNode = transform.FindChild("Jones").GetComponent<Animation>();
		
		animationState = AnimationState.Standing;
		animationState0 = AnimationState.Null;
		
		animationNode["standing"].speed = 2;
		animationNode["standinggun"].speed = 2;
		
		animationNode["walking"].speed = animWalkSpeed;
		
		
		cameraPosition = transform.FindChild("PlayerCameraPosition");
		
		
		// Every height reset and every screen-to-world projection uses this value.
		groundPosition = 0.21f;
		
		pathUpdateCounter = 0;
		
		displayBallWarning = false;
		// Hides renderers and disables colliders; with isActive false, Update and FixedUpdate
		// return at once until SetActiveState(true) is called.
		SetActiveState(false);
		
		isEditor = IsEditor();
		isIphone = IsIphone();
		
		
		SetGestureLengths();
		
		GameObject myTouchPadRef = (GameObject)Instantiate(Resources.Load("TouchPad"));
		myTouchPad = myTouchPadRef.GetComponent<TouchPad>();
		myTouchPad.Deactivate();
		
		keyboardMovementDirection = transform.forward;
		
		averageSpeeds = new float[10];
		
		inputManager = gameControl.inputManager;
		
		manHoles = (ManHole[])FindObjectsOfType(typeof(ManHole));
		
		triggerManholes = (ManHoleTrigger[])FindObjectsOfType(typeof(ManHoleTrigger));
		
		
		fireTrigger = ragDoll.GetComponentInChildren<FXTrigger>();
		fireFlopper = ragDoll.GetComponentInChildren<FXMaterialFlopper>();
		
		shootVolume = GameObject.Find("ShootVolume").transform;
		// A touch counts as inside the shoot volume when its projected point lies within extents.x
		// of the volume's centre; for example, extents.x of 0.5 gives a stored limit of 0.25.
		shootVolumeDistance = shootVolume.renderer.bounds.extents.x * shootVolume.renderer.bounds.extents.x;
		
		shootVolumeControl = shootVolume.GetComponent<ShootVolume>();
		if (isEditor) {
			shootVolumeControl.DisableMe();
		}
		
		
		GameObject touchZoneRef = (GameObject)Instantiate(Resources.Load("TouchZone"));
		touchZone = touchZoneRef.GetComponent<TouchZone>();
		touchZone.Init();
		
		// GetInt returns 0 for a missing key, so a fresh install has no ball until the preference
		// is written as non-zero.
		if (PlayerPrefs.GetInt("HasBall")==0) {
			canUseBall = false;
		} else {
			canUseBall = true;
		}
		
		if (PlayerPrefs.GetInt("UpgradeCloakTime")==1) {
			cloakSpeed = 1f/11;
		}
		
		// Stored values map as 0 to floating gesture, 1 to fixed-pad gesture and 2 to path for
		// movement, and as 0 to double tap, 1 to button and 2 to twin stick for throwing. Any
		// other value leaves the field at its default.
		int controlStyleSetting = PlayerPrefs.GetInt("IOScontrolStyle");
		int throwStyleSetting = PlayerPrefs.GetInt("IOSthrowStyle");
		
		if (!isEditor) {
			// The control style is set first because ChangeThrowStyle reads it; under Path style
			// the throw style is forced to DoubleTap whatever throwStyleSetting says.
			if (controlStyleSetting == 0) {
				ChangeControlStyle(ControlStyle.Gesture, false);
			}
			if (controlStyleSetting == 1) {
				ChangeControlStyle(ControlStyle.Gesture, true);
			}
			if (controlStyleSetting == 2) {
				ChangeControlStyle(ControlStyle.Path, false);
			}
			
			if (throwStyleSetting == 0) {
				ChangeThrowStyle(RightClickStyle.DoubleTap);
			}
			if (throwStyleSetting == 1) {
				ChangeThrowStyle(RightClickStyle.Button);
			}
			if (throwStyleSetting == 2) {
				ChangeThrowStyle(RightClickStyle.TwinStick);
			}
			
		} else {
			controlStyle = ControlStyle.Keyboard;
		}
		
		
		// Ten slots are created; CheckButtonTouchIDs and RegisterButtonPressed skip finger ids of
		// ten and above.
		buttonTouchID = new TouchDisable[10];
		
		
		doubleTouchControl = GetComponent<DoubleTouchControl>();
		
		// Integer division; on an odd width the middle pixel column counts as the left half.
		screenCenterPos = Screen.width/2;
		
		
		controllerMovement = new Vector2(0,0);
		
		controllerMouse = new Vector2(0,0);
		
		manholeClicks = new ManholeClick[5];
	}
	
	public void SetActiveState(bool on) {
		// Only the isActive flag changes; isDead and input state are left as they are.
		isActive = on;
		
		SetRenderState(on);
		
		Vector3 newPos = transform.position;
		
		// Snapping to groundPosition and then copying the result into position0 keeps the
		// repositioning from being read as walking on the next frame.
		newPos.y = groundPosition;
		transform.position = newPos;
		
		position0 = transform.position;
	}
	
	internal void Init() {
		
		// These references are needed by the per-frame code; CreateWorldSpaceVector reads
		// gameControl, so no input processing can run before Init.
		gameControl = Camera.main.GetComponent<GameControl>();
		guiControl = Camera.main.GetComponent<GuiControl>();
		
		missionManager = gameControl.GetMissionManager();
		
		pathGrid = gameControl.pathGrid;
		
		buttonCloak = guiControl.buttonCloak;
		
		buttonMines= guiControl.buttonMines;
		
		buttonGuiBall = guiControl.playerBallIconButton;
		
		buttonFreeze = guiControl.buttonFreeze;
		
		buttonOK = guiControl.buttonOK;
		
		playerPath.Init();
		
		speed = 1.38f;
		
		waypointPaths = new Vector3[numWaypointPaths][];
		
		myPath = new PathData();
		
		pathPosition = 0;
		
		isDead = false;
		
		mousePosition = Vector3.zero;
		
		isEditor = IsEditor();
		
		// Mines are created up front, parked at x = -20 and tilted -90 degrees on x; DropMine
		// hands them out from the end of the array, and a count of 0 gives an empty array.
		numMines = PlayerPrefs.GetInt("NumMines");
		mines = new Mine[numMines];
		for (int i=0;i<numMines;i++) {
			GameObject mineRef = (GameObject)Instantiate(Resources.Load("Mine"), new Vector3(-20,0,0), Quaternion.Euler(-90,0,0));
			mines[i] = mineRef.GetComponent<Mine>();
			mines[i].Init();
		}
		
		
		numCloaks = PlayerPrefs.GetInt("NumCloaks");
		
		playerAimSnapControl = GetComponent<PlayerAimSnapControl>();
		// Aim snapping needs the mission's enemies and the ball, so it is set up here rather than
		// in Awake.
		playerAimSnapControl.Init(missionManager, playerBall);
	}
	
	void FixedUpdate() {
		if (!isActive) {
			return;
		}
		if (isDead) {
			return;
		}
		if (isPaused) {
			return;
		}
		if (useTutorialInput) {
			UpdateTutorialInput();
		}
		
		// Clearing the velocities each physics step stops collisions leaving the body drifting or
		// spinning; all motion comes from MovePosition or direct transform writes.
		rigidbody.velocity = Vector3.zero;
		rigidbody.angularVelocity = Vector3.zero;
		
		
		if (!disableMovement) {
			
			if (controlStyle == ControlStyle.Path) {
				UpdateMovementPath();
			}
			
			// Only Keyboard style reads the gamepad stick here; the other movement updates also
			// run in Update, so they advance on both the physics and the render ticks.
			if (controlStyle == ControlStyle.Keyboard) {
				UpdateMovementController();
				UpdateMovementKeyboard();
			}
			
			if (controlStyle == ControlStyle.Gesture) {
				UpdateMovementGesture();
			}
			if (controlStyle == ControlStyle.ScreenRelative) {
				UpdateMovementScreenRelative();
			}
		}
	}
	
	void Update() {
		if (!isActive) {
			return;
		}
		if (isDead) {
			return;
		}
		if (isPaused) {
			return;
		}
		
		
		if (useTutorialInput) {
			UpdateTutorialInput();
		}
		
		
		rigidbody.velocity = Vector3.zero;
		rigidbody.angularVelocity = Vector3.zero;
		
		
		if (!disableMovement) {
			
			if (controlStyle == ControlStyle.Path) {
				UpdateMovementPath();
			}
			
			if (controlStyle == ControlStyle.Keyboard) {
				UpdateMovementKeyboard();
			}
			if (controlStyle == ControlStyle.Gesture) {
				UpdateMovementGesture();
			}
			if (controlStyle == ControlStyle.ScreenRelative) {
				UpdateMovementScreenRelative();
			}
		}
		
		// The touching check runs before UpdateInManhole, so a press that enters a manhole is
		// marked disabled before the exit logic can see it.
		if (touchingManhole) {
			TouchingManhole();
		}
		
		
		if (isInManhole) {
			UpdateInManhole();
		}

		
		if (!disableInput) {
			
			// Aiming starts on a right press outside a manhole that is not flagged up; with the
			// ball it also needs canUseBall and no cancelled throw, while the gun needs only the
			// press.
			if (rightMouseDown && !isInManhole && !rightMouseUpFlag) {
				if (!useGun) {
					if (canUseBall && !throwCancelled) {
						isPreparingBall = true;
					}
				} else {
					isPreparingBall = true;
				}
			}
			
			if (isPreparingBall) {
				
				
				// In the editor only Keyboard style aims, through UpdateBallThrowKeyboard; on a
				// device the gesture aim handles every touch style.
				if (isEditor) {
					if (controlStyle == ControlStyle.Keyboard) {
						
						UpdateBallThrowKeyboard();
					}
				} else {
					UpdateBallThrowGesture();
				}
			}
			
		}
		
		
		
		UpdateBallWarning();
		
		if (isInManhole) {
			UpdateInManhole();
		}
		
		
		
		if (isCloaked) {
			UpdateCloaked();
		}
		
		
		// The touch indicator follows last frame's touching manhole and is turned off on the
		// manhole that showed it once the player walks away.
		if (!isInManhole) {
			if (touchingManhole0) {
				touchingManhole0.DisplayTouchIndicator(true);
				manholeTouchDisplay = touchingManhole0;
				
			} else {
				if (manholeTouchDisplay) {
					manholeTouchDisplay.DisplayTouchIndicator(false);
					manholeTouchDisplay = null;
				}
			}
		}
		
		// Leaving a manhole this frame forces a path rebuild from the new position and counts as
		// mouse movement.
		if (!isInManhole && isInManhole0) {
			forcePathUpdate = true;
			movedMouse = true;
		}
		
		UpdateAnimation();
		UpdateSound();
		
		if (controlStyle == ControlStyle.Path || controlStyle == ControlStyle.ScreenRelative) {
			if (!disableInput) {
				UpdateTouchPointer();
			}
			if (useTutorialInput) {
				UpdateTouchPointer();
			}
		}
		
		
		if (wasInManholeTimer > 0) {
			wasInManholeTimer -= Time.deltaTime;
		}
		
		
		// The previous-frame copies are taken after UpdateAnimation and UpdateSound, which read
		// the edges this frame; moving them earlier would hide every edge from those methods.
		isPressingUse0 = isPressingUse;
		
		isPressingLeft0 = isPressingLeft;
		isPressingRight0 = isPressingRight;
		isPressingUp0 = isPressingUp;
		isPressingDown0 = isPressingDown;
		
		hitPlayer0 = hitPlayer;
		hasBall0 = hasBall;
		isPreparingBall0 = isPreparingBall;
		
		droppedMine = false;
		
		// Releasing the right press ends aiming and clears throwCancelled, so the next press can
		// begin a new throw.
		if (!rightMouseDown) {
			isPreparingBall = false;
			throwCancelled = false;
		}
		
		touchingManhole0 = touchingManhole;
		isInManhole0 = isInManhole;
	}
	
	void CheckButtonTouchIDs() {
		
		// The table is rebuilt into a fresh array each frame, so a finger keeps its button entry
		// only if it is still down and still passes CheckDistance; lifted fingers drop out.
		TouchDisable[] newDisable = new TouchDisable[buttonTouchID.Length];
		
		for (int i=0;i<Input.touchCount;i++) {
			int fingerID = Input.touches[i].fingerId;
			
			
			// A finger in its Ended phase is released this frame, so its entry is not carried
			// forward.
			if (Input.touches[i].phase == TouchPhase.Ended) {
				continue;
			}
			
			
			if (fingerID < buttonTouchID.Length) {
				Vector3 transPos = CreateWorldSpaceVector((Vector3)Input.touches[i].position);
				
				if (buttonTouchID[fingerID].on) {
					if (!buttonTouchID[fingerID].CheckDistance(transPos)) {
						continue;
					}
					newDisable[fingerID].SetDisabled(buttonTouchID[fingerID].position);
				}
			}
		}
		buttonTouchID = newDisable;
	}
	
	void LateUpdate() {
		// These copies are taken before SetMouseStatus samples new input, so UpdateInput can
		// compare the fresh sample with the previous one.
		mousePosition0 = mousePosition;
		rightMousePosition0 = rightMousePosition;
		
		// doubleTap lasts one frame: it is cleared here, may be set again in UpdateInput, and is
		// read in Update.
		doubleTap = false;
		
		rightMouseDown0 = rightMouseDown;
		
		mouseDown0 = mouseDown;
		
		doubleTouchControl.SetDelta();
		
		rightMouseAdjustment0 = rightMouseAdjustment;
		
		pathIsMoving0 = pathIsMoving;
		
		rotation0 = transform.rotation;
		
		position0 = transform.position;
		animationState0 = animationState;
		
		// A manhole slot whose finger has lifted is re-enabled and forgets its starting manhole,
		// ready for the next touch.
		for (int i=0;i<manholeClicks.Length;i++) {
			if (!manholeClicks[i].mouseDown) {
				manholeClicks[i].isDisabled = false;
				manholeClicks[i].initialTouchingManhole = null;
			}
		}
		
		UpdateButtonStatus();
		
		SetMouseStatus();		
		
		if (!disableInput) {
			UpdateInput();
			
		}
		
		// Up flags clear only after the matching press is fully released, so a press flagged
		// during this frame stays ignored until the finger lifts.
		if (!mouseDown) {
			mouseUpFlag = false;
		}
		
		if (!rightMouseDown) {
			rightMouseUpFlag= false;
		}
		
		// Runs after input sampling so the button table for the next frame reflects this frame's
		// touches.
		CheckButtonTouchIDs();
	}
	
	internal void ChangeControlStyle(ControlStyle whichControlStyle, bool fixedD) {
		controlStyle = whichControlStyle;
		fixedDPad = fixedD;
		
		// Every style-specific visual is hidden, so none stays on screen from the old style.
		touchPointer.DeActivate();
		
		
		myTouchPad.Deactivate();
		touchZone.Deactivate();
		
		playerPath.Deactivate();
		
		// Setting both up flags makes a press held across the switch ignored until it is released.
		mouseUpFlag= true;
		rightMouseUpFlag = true;
		
		
		if (controlStyle == ControlStyle.Path) {
			ChangeThrowStyle(RightClickStyle.DoubleTap);
		}
	}
	
	internal void ChangeThrowStyle(RightClickStyle clickStyle) {
		// Path style supports only double tap, so the requested style is dropped and the shoot
		// volume is disabled.
		if (controlStyle == ControlStyle.Path) {
			rightClickControl = RightClickStyle.DoubleTap;
			shootVolumeControl.DisableMe();
			SetGestureLengths();
			return;
		}
		
		rightClickControl = clickStyle;
		
		// Only Button style uses the on-screen shoot volume; double tap and twin stick disable it
		// and set how DoubleTouchControl treats movement.
		if (rightClickControl == RightClickStyle.Button) {
			shootVolumeControl.EnableMe();
		}
		
		if (rightClickControl == RightClickStyle.DoubleTap) {
			shootVolumeControl.DisableMe();
			
			DoubleTouchControl.SetUseMoveCancel(true);
		}
		
		if (rightClickControl == RightClickStyle.TwinStick) {
			shootVolumeControl.DisableMe();
			DoubleTouchControl.SetUseMoveCancel(false);
		}
		
		// Without the ball the shoot volume stays disabled whatever style was chosen.
		if (!canUseBall) {
			shootVolumeControl.DisableMe();
		}
		
		SetGestureLengths();
	}
	
	void SetGestureLengths() {
		// gestureLengthShoot caps the gun aim gesture length, and gestureSpeed multiplies gesture
		// vectors into facing and movement directions.
		gestureLengthShoot = 0.25f;
		
		gestureSpeed = 2f;
		
		
		// With isIphone set, gestureLengthMove of 0.25 gives a stick radius of 0.5 and a dead zone
		// of 0.625; otherwise 0.1225 gives 0.35 and 0.30625.
		if (isIphone) {
			gestureLengthMove = 0.25f;
			
			gestureLengthThrow = 1f;
			
			
		} else {
			
			print("Setting iPad gesture lengths");
			
			gestureLengthMove = 0.1225f;
			gestureLengthThrow = 0.25f;
			
			gestureSpeed = gestureSpeed * (24f/24);
			
			
			
			print("iPad speed differential: "+ gestureSpeed);
		}
		
		gestureLengthMoveSqrt = Mathf.Sqrt(gestureLengthMove);
		gestureLengthDeadZone = gestureLengthMove + gestureLengthMove* 1.5f;
		
		gestureLengthThrowSqrt = Mathf.Sqrt(gestureLengthThrow);
	}
	
	
	void UpdateBallWarning() {
		// Inside a manhole the warning is forced off and nothing else is checked.
		if (isInManhole) {
			if (displayBallWarning) {
				playerBall.ShowMeWarning(false);
				displayBallWarning = false;
			}
			return;
		}
		
		if (rightMouseDown && canDisplayBallWarning && !rightMouseUpFlag) {
			
			if (!hasBall) {
				
				
				playerBall.ShowMeWarning(true);
				displayBallWarning = true;
			}
			
			
		}
		
		// The warning sound plays only on the frame the right press begins, not every frame the
		// warning shows.
		if (rightMouseDown && !rightMouseDown0) {
			if (displayBallWarning) {
				audioControl.PlaySound(AudioAsset.ballWarning, 1f/2, 1f, 0);
			}
		}
		
		if (!rightMouseDown) {
			
			if (displayBallWarning) {
				playerBall.ShowMeWarning(false);
			}
			displayBallWarning = false;
			
			
			canDisplayBallWarning = true;
		}
		// Regaining the ball clears a showing warning and allows it again.
		if (hasBall && displayBallWarning) {
			playerBall.ShowMeWarning(false);
			canDisplayBallWarning = true;
			displayBallWarning = false;
		}
	}
	
	Vector3 SnapVector(Vector3 whichVector, float vectorLength) {
		
		Vector3 distance = new Vector3(0,0,0);
		
		// The angle is turned into a clockwise compass bearing from +z in 0 to 360; a vector with
		// negative x gets 360 minus its unsigned angle.
		float a = Vector3.Angle(Vector3.forward, whichVector);
		if (whichVector.x < 0) {
			a = 180 + (180-a);
		}
		
		
		
		// Bearings within the windows around forward, right, back and left snap to that axis. For
		// example, (0.2, 0, 1) has a bearing of about 11.3 degrees and returns (0, 0,
		// vectorLength).
		if (a <= 15.25f || a >= 344.75f) {
			distance.Set(0,0,1);
			distance *= vectorLength;
			return distance;
		}
		
		if (a >= 74.75f && a <= 105.25f) {
			distance.Set(1,0,0);
			distance *= vectorLength;
			return distance;
		}
		if (a<= 195.25f && a >= 164.75f) {
			distance.Set(0,0,-1);
			distance *= vectorLength;
			return distance;
		}
		if (a >= 262.75f && a <= 277.25f) {
			distance.Set(-1,0,0);
			distance *= vectorLength;
			return distance;
		}
		
		
		// Outside every window the vector keeps its own direction at the requested length; (1, 0,
		// 1) at 45 degrees returns about (0.707, 0, 0.707) times vectorLength.
		whichVector.Normalize();
		whichVector *= vectorLength;
		return whichVector;
	}
	
	
	void UpdateMovementScreenRelative() {
		
		// In the editor, movement pauses for the aiming frame and the frame after it.
		if (isEditor) {
			if (isPreparingBall || isPreparingBall0) {
				return;
			}
		}
		
		
		if (isInManhole) {
			return;
		}
		if (disableInput) {
			return;
		}
		
		
		// Movement needs the press to be held on two frames in a row, so the first touch frame
		// only sets the target.
		if (mouseDown && mouseDown0) {
			mouseWorldPosition.y = transform.position.y;
			
			Vector3 theDir = mouseWorldPosition - transform.position;
			
			// The direction is normalised only beyond one unit, so the player slows on the way in;
			// a target 0.5 units away moves at half speed.
			if (theDir.magnitude > 1) {
				theDir = theDir.normalized;
			}
			transform.rotation = Quaternion.LookRotation(theDir);
			
			Vector3 newPos = transform.position + theDir * (Time.deltaTime * speed);
			
			rigidbody.MovePosition(newPos);
		}
		
		
		// The guide line is updated even when there is no press, so it can hide itself.
		playerPathSimple.UpdatePath(mouseDown, transform.position, mouseWorldPosition);
	}
	
	void UpdateMovementController() {
		if (isInManhole) {
			return;
		}
		if (disableInput) {
			return;
		}
		// A neutral stick returns early, leaving keyboard movement, which runs next in
		// FixedUpdate, to act alone.
		if (controllerMovement.x == 0 && controllerMovement.y == 0) {
			return;
		}
		
		Vector3 theDirection = new Vector3(controllerMovement.x, 0, -controllerMovement.y);
		Vector3 theMouseDirection = new Vector3(controllerMouse.x, 0, -controllerMouse.y);
		Vector3 newPos = transform.position + theDirection * (Time.deltaTime * speed);
		
		rigidbody.MovePosition(newPos);
		// While aiming with the ball in hand the facing stays on the aim; it follows the stick
		// only when not aiming or when the ball is gone.
		if (!isPreparingBall) {
			transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(theDirection), Time.deltaTime * 10);
		} else {
			if(!hasBall) {
				transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(theDirection), Time.deltaTime * 10);
			}
		}
	}
	
	void UpdateMovementKeyboard() {
		if (isInManhole) {
			return;
		}
		if (disableInput) {
			return;
		}
		
		bool setDirection = false;
		
		// The direction is rebuilt each frame; when opposite keys are both held, right wins over
		// left and down wins over up.
		gestureDirection.x = 0;
		gestureDirection.z = 0;
		
		if (isPressingLeft) {
			gestureDirection.x = -1;
			setDirection = true;
		}
		if (isPressingRight) {
			gestureDirection.x = 1;
			setDirection = true;
		}
		if (isPressingUp) {
			gestureDirection.z = 1;
			setDirection = true;
		}
		if (isPressingDown) {
			gestureDirection.z = -1;
			setDirection = true;
		}
		
		
		gestureDirection.Normalize();
		
		if (setDirection) {
			// Lerping the unit key direction makes turns smooth; a mid-turn blend is shorter than
			// one unit, so speed dips briefly while turning.
			keyboardMovementDirection = Vector3.Lerp(keyboardMovementDirection, gestureDirection, Time.deltaTime * 10);
			
			Vector3 newPos = transform.position + keyboardMovementDirection * (Time.deltaTime * speed);
			rigidbody.MovePosition(newPos);
		}
		
		
		if (!isPreparingBall) {
			
			if (setDirection) {
				transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(gestureDirection), Time.deltaTime * 10);
			}
			
			
		} else {
			
			// While aiming, the facing turns to the aim point only if there is something to fire,
			// either gun bullets or the ball in hand.
			if (useGun) {
				if (playerGun.hasBullets) {
					transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(rightMouseWorldPosition - transform.position), Time.deltaTime * 10);
				}
			} else {
				if(hasBall) {
					transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(rightMouseWorldPosition - transform.position), Time.deltaTime * 10);
				}
			}
		}
	}
	
	void UpdateMovementPath() {
		// Path movement stops for the aiming frame and the frame after it, so a finger lifting
		// from a throw does not start a walk.
		if (isPreparingBall || isPreparingBall0) {
			return;
		}
		if (isInManhole) {
			return;
		}
		if (mouseUpFlag) {
			return;
		}
		if (disableInput) {
			return;
		}
		
		
		
		if (mouseDown && !mouseUpFlag) {
			pathEndWorldPosition = mouseWorldPosition;
		}
		
		if (mouseDown || rightMouseDown) {
			walkingIntoWallCounter = 0;
		}
		
		
		if (myPath.goalPath.Length == 0) {
			walkingIntoWallCounter = 0;
		}
		
		// Fifteen stationary frames in a row without a press stop a path that walks into a wall.
		if (pathIsMoving) {
			if (currentMovementSpeed < 0.0001f) {
				
				walkingIntoWallCounter++;
				
				if (walkingIntoWallCounter == 15 && !mouseDown) {
					pathIsMoving = false;
				}
			} else {
				walkingIntoWallCounter = 0;
			}
		}
		
		// A fresh press on the player's own collider while walking stops the walk, and
		// disabledStop keeps that same press from restarting it.
		if (mouseDown && !mouseDown0 && hitPlayer && pathIsMoving && pathIsMoving0) {
			pathIsMoving = false;
			
			disabledStop = true;
			
			disabledMovementPosition = mouseWorldPosition;
		}
		
		
		if (mouseDown && disabledStop) {
			// The press restarts movement only after dragging beyond a squared distance of 0.35,
			// about 0.59 units, from where it landed.
			float deadZoneDistance = (disabledMovementPosition - mouseWorldPosition).sqrMagnitude;
			if (deadZoneDistance > 0.35f) {
				disabledStop = false;
			}
		}
		
		if (!mouseDown) {
			disabledStop = false;
		}
		
		
		if (rightMouseDown) {
			pathIsMoving = false;
		}
		
		
		if (myPath.goalPath.Length == 0) {
			pathIsMoving = false;
		}
		if (pathPosition == 0) {
			pathIsMoving = false;
		}
		
		// A held press that is not blocked keeps the path moving whatever the checks above
		// decided.
		if (mouseDown && !disabledStop) {
			pathIsMoving = true;
		}
		
		
		if (pathIsMoving) {
			// Releasing the press over a snap object sends the path to that object's position at
			// ground height.
			if (!mouseDown && mouseDown0 && !rightMouseDown && hitSnapObject) {
				pathUpdateCounter = 0;
				forcePathUpdate = true;
				
				snapObjectPosition.y = groundPosition;
				pathEndWorldPosition = snapObjectPosition;
			}
			
			
			
			if (!pathIsMoving0) {
				pathUpdateCounter = 0;
				forcePathUpdate = true;
			}
			
			
			if (mouseDown && !mouseDown0) {
				pathUpdateCounter = 0;
				forcePathUpdate = true;
			}
			
			if (movedMouse) {
				forcePathUpdate = true;
			}
			
			PathMoveTowardsGoal();
			
			if (pathPosition == 0) {
				currentSpeed = 0;
			}
		}
		
		// A rebuild happens on every third frame at most. A clear line of sight gives a straight
		// two-point path starting at index 1. Otherwise the grid search fills myPath, the walk
		// starts from its last index and the force flag is cleared; the straight-line branch
		// leaves the flag set.
		pathUpdateCounter--;
		if (pathUpdateCounter <= 0) {
			pathUpdateCounter = 3;
			
			if (forcePathUpdate) {
				int layerMask = 4194816;
				if (!Physics.Linecast(transform.position, pathEndWorldPosition, layerMask)) {
					myPath.CreateSimplePath(pathEndWorldPosition, transform.position, groundPosition);
					pathPosition = 1;
				} else {
					pathGrid.FindPath(ref myPath, transform.position, pathEndWorldPosition, 0, false);
					
					pathPosition = myPath.goalPath.Length-1;
					
					forcePathUpdate = false;
				}
			}
		}
		
		
		if (pathIsMoving && !forcePathUpdate) {
				bool isLost = false;
				
				// An empty path while walking is replaced with a straight path to the end point,
				// so the player never stands still with a live target.
				if (myPath.goalPath.Length == 0) {
					isLost = true;
				}
				
				if (isLost) {
					myPath.CreateSimplePath(pathEndWorldPosition, transform.position, groundPosition);
					pathPosition = 1;
				}
			}
		
		bool validPath = false;
		
		// The guide line is drawn only for a moving, non-empty path that is not flagged up.
		if (pathIsMoving && !mouseUpFlag) {
			validPath = true;
		}
		
		if (myPath.goalPath.Length == 0) {
			validPath = false;
		}
		
		
		playerPath.UpdatePath(validPath, movedMouse, myPath.goalPath, pathPosition, transform.position, direction);
	}
	
	void PathMoveTowardsGoal() {
		if (pathPosition == 0) {
			return;
		}
		
		
		if (myPath.goalPath.Length == 0) {
			return;
		}
		
		// The path is walked from its last index down to 0; with pathPosition 1 the target is
		// goalPath[0], so index 0 holds the final point.
		Vector3 pos = transform.position;
		// Matching the waypoint's height makes both the direction and the arrival test purely
		// horizontal.
		pos.y = myPath.goalPath[pathPosition -1].y;
		
		direction = myPath.goalPath[pathPosition -1] - pos;
		direction.Normalize();
		
		Walk(direction);
		
		DrawCross(myPath.goalPath[pathPosition], Color.magenta);
		
		distanceAlongPath = (pos - myPath.goalPath[pathPosition-1]).sqrMagnitude;
		
		// A squared distance under 0.005, about 0.07 units, counts as arrival and moves on to the
		// next waypoint; reaching 0 ends the walk.
		if (distanceAlongPath < 0.005f) {
			pathPosition--;
		}
	}
	
	void UpdateMovementGesture() {
		
		
		// In the editor, movement pauses for the aiming frame and the frame after it.
		if (isEditor) {
			if (isPreparingBall || isPreparingBall0) {
				return;
			}
		}
		
		if (isInManhole) {
			return;
		}
		if (disableInput) {
			return;
		}
		
		mouseWorldPosition = CreateWorldSpaceVector(mousePosition);
		
		// A new press, or a reset from DoubleTouchControl, anchors the stick under the finger and
		// clears the direction; nothing moves on this frame.
		if ((mouseDown && !mouseDown0) || resetTouchInfo) {
			gesturePosition = mouseWorldPosition;
			
			gestureDirection0 = Vector3.zero;
			
			gestureDirection = Vector3.zero;
			
			beginMoving = false;
			
			if (fixedDPad) {
				Vector3 cameraBoundMin = Camera.main.ScreenToWorldPoint(new Vector3(0,0, (Camera.main.transform.position.y - groundPosition)));
				
				Vector3 cameraBoundMax = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width,Screen.height, (Camera.main.transform.position.y - groundPosition)));
				
				
				// With the fixed pad, the anchor is pulled at least 1.25 stick radii inside the
				// screen edges on the ground plane, so a full push stays on screen.
				float safeDistance = gestureLengthMoveSqrt + gestureLengthMoveSqrt * 0.25f;
				
				
				if (mouseWorldPosition.z < cameraBoundMin.z + safeDistance) {
					gesturePosition.z = cameraBoundMin.z + safeDistance;
				}
				
				if (mouseWorldPosition.z > cameraBoundMax.z - safeDistance) {
					gesturePosition.z = cameraBoundMax.z - safeDistance;
				}
				
				if (mouseWorldPosition.x < cameraBoundMin.x + safeDistance) {
					gesturePosition.x = cameraBoundMin.x + safeDistance;
				}
				
				if (mouseWorldPosition.x > cameraBoundMax.x - safeDistance) {
					gesturePosition.x = cameraBoundMax.x - safeDistance;
				}
				
				
				// When the touch zone is in fixed mode its fixed position replaces the computed
				// anchor entirely.
				if (touchZone.fixedMode) {
					Vector3 fix = Camera.main.WorldToScreenPoint(touchZone.fixedPosition);
					
					gesturePosition = CreateWorldSpaceVector(fix);
				}
				
			}
			
			return;
		}
		
		// Lifting the finger hides the touch zone and ends movement.
		if (!mouseDown) {
			
			touchZone.Deactivate();
			
			beginMoving = false;
			return;
		}
		
		mouseWorldPosition.y = gesturePosition.y;
		
		bool doReset = false;
		
		Vector3 gesture = mouseWorldPosition - gesturePosition;
		
		float gestureSqrLength = gesture.sqrMagnitude;
		
		
		touchZone.UpdateMe(gesturePosition, mouseWorldPosition);
		
		
		// Squared offsets up to 0.03, about 0.17 units, form a dead zone that stops movement.
		if (gestureSqrLength <= 0.03f) {
			beginMoving = false;
			return;
		}
		
		
		
		if (movedMouse || gestureSqrLength > 0.03f) {
			if (!fixedDPad) {
				// The floating stick drags its anchor behind the finger. Past the first threshold
				// the anchor sits one radius back along the snapped axis. Past the dead-zone
				// threshold it sits along the exact direction. For example, on the 0.5 radius
				// setting a finger 0.8 units away has a squared offset of 0.64, above 0.625, so
				// the anchor is placed 0.5 units behind it.
				if (gestureSqrLength > gestureLengthMoveSqrt) {
					
					Vector3 snapGesture = SnapVector(gesture, gestureLengthMoveSqrt);
					gesturePosition = mouseWorldPosition;
					gesturePosition -= snapGesture;
					
				}
				
				if (gestureSqrLength > gestureLengthDeadZone) {
					Vector3 normGesture = gesture.normalized * gestureLengthMoveSqrt;
					gesturePosition = mouseWorldPosition - normGesture;
					
					
				}
			}
			
			
			// doReset marks the first moving frame so the facing snaps at once instead of turning
			// slowly.
			if (!beginMoving) {
				doReset = true;
			}
			
			beginMoving = true;
			
			gestureDirection0 = gesture * gestureSpeed;
		}
		
		Debug.DrawLine(mouseWorldPosition, gesturePosition, Color.yellow);
		
		DrawCross(mouseWorldPosition, Color.blue);
		
		
		if (mouseDown && mouseDown0 && beginMoving) {
			
			// The speed fraction is 2.4 times the offset length, capped at one; an offset of 0.25
			// moves at 60 percent, and 0.42 or more moves at full speed.
			Vector3 newGestureDirection = gestureDirection0 * 1.2f;
			float newGestureDirectionSqrLength = newGestureDirection.sqrMagnitude;
			
			if (newGestureDirectionSqrLength > 1) {
				newGestureDirection = newGestureDirection.normalized;
			}
			
			bool canRotate = true;
			// In twin stick, a live aim owns the facing, so movement does not rotate the player.
			if (rightClickControl == RightClickStyle.TwinStick && rightMouseDown && !throwCancelled) {
				canRotate = false;
			}
			
			if (canRotate) {
				if (!doReset) {
					if (!isPreparingBall && newGestureDirectionSqrLength != 0) {
						transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(newGestureDirection), Time.deltaTime * 30);
					}
				} else {
					transform.rotation = Quaternion.LookRotation(newGestureDirection);
				}
			}
			
			Vector3 newPos = transform.position + newGestureDirection * (Time.deltaTime * speed);
			rigidbody.MovePosition(newPos);
			
		}
		
		
	}
	
	void UpdateTouchPointer() {
		
		
		if (isInManhole) {
			return;
		}
		if (disableInput) {
			touchPointer.DeActivate();
			touchPointerPathEnd.DeActivate();
			return;
		}
		if (disableMovement) {
			touchPointer.DeActivate();
			touchPointerPathEnd.DeActivate();
			return;
		}
		
		// Any flagged-up press hides both markers until it is released.
		if (mouseUpFlag || rightMouseUpFlag) {
			touchPointer.DeActivate();
			touchPointerPathEnd.DeActivate();
			return;
		}
		if (pathIsMoving || mouseDown) {
			
			touchPointer.Activate();
			
			// The marker sits at the path end at a fixed height of 0.05 while the player walks or
			// presses.
			Vector3 pointerPosition = pathEndWorldPosition;
			pointerPosition.y = 0.05f;
			
			touchPointer.transform.position = pointerPosition;
			return;
		} else {
			
			if (myPath.goalPath.Length <= 1) {
				touchPointer.DeActivate();
				touchPointerPathEnd.DeActivate();
				return;
			} else {
				if (pathPosition == 0) {
					touchPointer.DeActivate();
					touchPointerPathEnd.DeActivate();
					return;
				} else {
					if (!pathIsMoving || mouseUpFlag || rightMouseDown) {
						
						touchPointer.DeActivate();
						touchPointerPathEnd.DeActivate();
					}
				}
			}
			
		}
		
		
		// A released press also clears the no-ball warning.
		if (!mouseDown && displayBallWarning) {
			
			displayBallWarning = false;
			playerBall.ShowMeWarning(false);
		}
	}
	
	void CancelThrow() {
		isPreparingBall = false;
		// throwCancelled blocks further aiming until the right press is released, when Update
		// clears it.
		throwCancelled = true;
		
		ballThrowLineControl.SetState(false);
		shootVolumeControl.SetTouched(false);
		myTouchPad.Deactivate();
		
		// In path style the press is left held but flagged up, so the finger that cancelled cannot
		// start a walk, and the current path is cleared.
		if (controlStyle == ControlStyle.Path) {
			
			mouseDown = true;
			mouseUpFlag = true;
			myPath.ResetMe();
		}
	}
	
	void ThrowBall(Vector3 throwDirection, Vector3 ballPosition) {
		playerBall.transform.position = ballPosition;
		
		
		playerBall.Activate(throwDirection);
		
		// Clearing hasBall while hasBall0 is still true creates the edge UpdateAnimation uses to
		// play the throw clip.
		hasBall = false;
		
		
		ballThrowLineControl.SetState(false);
		shootVolumeControl.SetTouched(false);
		myTouchPad.Deactivate();
		
		isPreparingBall = false;
		
		audioControl.PlaySound(AudioAsset.ballThrow, 0.9f, 1f, 0);
		
		
		
		canDisplayBallWarning = false;
		
	}
	
	void UpdateBallThrowLine(Vector3 ballPosition) {
		
		if (!rightMouseDown) {
			ballThrowLineControl.SetState(false);
			myTouchPad.Deactivate();
		} else {
			ballThrowLineControl.SetState(true);
		}
		
		RaycastHit[] hits;
		
		int layerMask =
			4227840;
		float shortestDistance = 100000;
		
		float theDistance;
		Vector3 theHitPosition = Vector3.zero;
		Vector3 theHitNormal = Vector3.forward;
		
		direction = transform.forward;
		
		// The cast uses a radius of 0.081 and reaches 20 units along the facing; the nearest hit
		// by squared distance wins, and with no hits the end point stays at the origin with a
		// forward normal.
		hits = Physics.SphereCastAll(ballPosition, 0.2f*0.405f, direction, 20, layerMask);
		DrawCross(ballPosition + direction * -0.2f, Color.green);
		DrawCross(ballPosition + direction * -2, Color.yellow);
		foreach (RaycastHit hit in hits) {
			theDistance = (hit.point - ballPosition).sqrMagnitude;
			
			if (theDistance < shortestDistance) {
				shortestDistance = theDistance;
				theHitPosition = hit.point;
				theHitNormal = hit.normal;
				
			}
		}
		
		// The negated expression equals d minus 2(d·n)n, the mirror bounce off the hit surface,
		// flattened to the ground. For example, facing (0, 0, 1) against a normal of (0, 0, -1)
		// gives (0, 0, -1).
		Vector3 theHitDirection = 2 * Vector3.Dot(direction, theHitNormal) * theHitNormal - direction;
		theHitDirection.y = 0;
		theHitDirection *= -1;
		
		ballThrowLineControl.DrawLine(ballPosition, theHitPosition, theHitDirection);
	}
	
	void CreateThrowGestureOffset() {
		
	}
	
	void UpdateBallThrowGesture() {
		
		if (!useGun) {
			if (!hasBall) {
				return;
			}
		} else {
			// With an empty gun, a new press or a new adjustment plays a dry-fire sound and points
			// to the bullet pickup, and no aiming happens.
			if (!playerGun.hasBullets) {
				if (rightMouseAdjustment && !rightMouseAdjustment0) {
					audioControl.PlaySound(AudioAsset.dryFire);
					bulletPickup.Indicate();
				} else {
					if (rightMouseDown && !rightMouseDown0) {
						audioControl.PlaySound(AudioAsset.dryFire);
						bulletPickup.Indicate();
					}
				}
				return;
			}
		}
		
		
		// A double tap cancels a ball throw; the gun ignores it.
		if (doubleTap && !useGun) {
			CancelThrow();
		}
		
		if (throwCancelled) {
			return;
		}
		
		
		if (isPreparingBall) {
			// On the first aiming frame the movement markers and path are hidden, and double-tap
			// style turns instantly to face the aim touch.
			if (!isPreparingBall0) {
				touchPointer.DeActivate();
				touchPointerPathEnd.DeActivate();
				
				playerPath.Deactivate();
				
				shootVolumeControl.SetTouched(true);
				
				if (rightClickControl == RightClickStyle.DoubleTap) {
					
					Vector3 adjustedRM = CreateWorldSpaceVector(rightMousePosition);
					adjustedRM.y = transform.position.y;
					
					adjustedRM -= transform.position;
					
					transform.rotation = Quaternion.LookRotation(adjustedRM);
				}
				
				
			}
		}
		
		
		if (!useGun) {
			rightMouseWorldPosition = CreateWorldSpaceVector(rightMousePosition);
			rightMouseWorldPosition.y = transform.position.y; 
			DrawMark(rightMouseWorldPosition, Color.blue);
			
			if (rightMouseDown && !rightMouseDown0) {
				playerAimSnapControl.SetAimSnap();
			}
			
			Vector3 ballPosition = transform.position;
			ballPosition.y = 0.15f;
			
			// Releasing the press throws along the facing. If the finger had left its dead-zone
			// point, the facing is first restored to last frame's rotation, so motion on the
			// release frame cannot change the throw.
			if (!rightMouseDown) {
				float shootDistance = (rightMouseDeadZonePosition - rightMouseWorldPosition).sqrMagnitude;
				if (shootDistance > 0.001f) {
					transform.rotation = rotation0;
				}
				
				ThrowBall(transform.forward, ballPosition);
				return;
			}
			
			
			if (rightClickControl == RightClickStyle.Button || rightClickControl == RightClickStyle.TwinStick) {
				bool resetThrow = false;
				
				if (rightMouseDown && !rightMouseDown0) {
					resetThrow = true;
				}
				
				if (rightMouseAdjustment && !rightMouseAdjustment0) {
					resetThrow = true;
				}
				
				if (resetThrow) {
					// Placing the anchor one throw length behind the finger along the facing makes
					// the starting gesture point exactly where the player already faces, so aiming
					// starts without a jump.
					throwGesturePosition = rightMouseWorldPosition - transform.forward * gestureLengthThrowSqrt;
					throwGestureDirection0 = transform.forward;
					
					disableThrowGestureTimer = 0;
				}
				
			} else {
				if (rightMouseDown && !rightMouseDown0) {
					throwGesturePosition = rightMouseWorldPosition - transform.forward * gestureLengthThrowSqrt;
					throwGestureDirection0 = transform.forward;
					
					disableThrowGestureTimer = 0;
				}
			}
			
			rightMouseWorldPosition.y = groundPosition;
			
			gesturePosition.y = groundPosition;
			
			
			float stillTimeBeforeRecentre = 0.35f;
			
			if (rightMouseDown && !rightMouseDown0) {
				rightMouseDeadZonePosition = rightMouseWorldPosition;
				
				rightMouseStillTimer = stillTimeBeforeRecentre;
				
				beginThrowing = false;
			}
			
			// Aiming starts only after the finger moves a squared distance of 0.001, about 0.03
			// units, from its press point.
			float deadZoneDistance = (rightMouseDeadZonePosition - rightMouseWorldPosition).sqrMagnitude;
			
			// Once aiming, holding still for 0.35 seconds recentres the dead zone on the finger,
			// so later small moves are ignored again.
			if (beginThrowing) {
				if (rightMousePosition == rightMousePosition0) {
					rightMouseStillTimer -= Time.deltaTime;
					if (rightMouseStillTimer <= 0) {
						rightMouseDeadZonePosition = rightMouseWorldPosition;
						
						beginThrowing = false;
					}
				} else {
					rightMouseStillTimer = stillTimeBeforeRecentre;
				}
				
			}
			
			
			
			if (!beginThrowing && deadZoneDistance > 0.001f) {
				beginThrowing = true;
				
				throwGesturePosition = rightMouseWorldPosition - transform.forward * gestureLengthThrowSqrt;
				
				throwGestureDirection0 = transform.forward;
				rightMouseStillTimer = stillTimeBeforeRecentre;
			}
			
			// During the hold-off after a snap, the anchor and dead zone follow the finger and
			// aiming is paused.
			if (disableThrowGestureTimer > 0) {
				disableThrowGestureTimer -= Time.deltaTime;
				throwGesturePosition = rightMouseWorldPosition - transform.forward * gestureLengthThrowSqrt;
				rightMouseDeadZonePosition = rightMouseWorldPosition;
				throwGestureDirection0 = transform.forward;
				
				beginThrowing = false;
			}
			
			
			Debug.DrawLine(rightMouseWorldPosition, throwGesturePosition, Color.yellow);
			DrawCross(rightMouseWorldPosition, Color.green);
			
			DrawMark(rightMouseDeadZonePosition, Color.white);
			
			UpdateBallThrowLine(ballPosition);
			
			if (rightMouseDown && rightMouseDown0) {
				if (beginThrowing) {
					Vector3 theSubtraction = rightMouseWorldPosition - throwGesturePosition ;
					throwGestureDirection0 = theSubtraction * gestureSpeed;
					
					
					
					// When a new aim snap is found, the snapped facing is kept and the gesture is
					// re-anchored to it, with a 0.15 second hold-off.
					if (playerAimSnapControl.TestNewSnap()) {
						throwGesturePosition = rightMouseWorldPosition - transform.forward;
						throwGestureDirection0 = transform.forward;
						rightMouseDeadZonePosition = rightMouseWorldPosition;
						disableThrowGestureTimer = 0.15f;
						beginThrowing = false;
						
					}
					
					if (beginThrowing) {
						transform.rotation = Quaternion.Lerp(Quaternion.LookRotation(transform.forward), Quaternion.LookRotation(throwGestureDirection0), Time.deltaTime * 15);
					}
				}
				
			}
			
			
		} else {
			
			
			
			rightMouseWorldPosition = CreateWorldSpaceVector(rightMousePosition);
			rightMouseWorldPosition.y = transform.position.y; 
			
			bool hitChange = false;
			
			Vector3 ballPosition = playerGun.enemyBullets.transform.position;
			ballPosition.y = transform.position.y;
			
			
			Quaternion newRotation = transform.rotation;
			
			// On a new press the gun auto-aims at the active enemy with the smallest angle from
			// the facing, up to 65 degrees, whose line from the gun is not blocked by layers 8 or
			// 9.
			if (rightMouseDown && !rightMouseDown0) {
				
				
				float theClosestDistance = 1000;
				Quaternion theClosestDirection = transform.rotation;
				bool setBest = false;
				
				Vector3 foundPosition = transform.forward;
				
				foreach (Enemy enemy in missionManager.enemyList) {
					if (enemy.isActive) {
						Vector3 enemyPosition = enemy.transform.position;
						enemyPosition.y = transform.position.y;
						
						
						float theDifference = Vector3.Angle(transform.forward, enemyPosition - ballPosition);
						
						if (theDifference <= 65 && theDifference <theClosestDistance) {
							
							int layerMask =
								(1 << 8) | 
								(1 << 9);
							
							if (!Physics.Linecast(ballPosition, (enemy.transform.position), layerMask)) {
								setBest = true;
								
								foundPosition = enemyPosition - ballPosition;
								theClosestDirection = Quaternion.LookRotation(foundPosition);
								
								
								theClosestDistance = theDifference;
							}
						}
					}
				}
				
				if (setBest) {
					transform.rotation = theClosestDirection;
					newRotation = theClosestDirection;
					hitChange = true;
				}
				
			}
			
			
			float gestureLength = gestureLengthShoot;
			
			if (rightClickControl == RightClickStyle.Button) {
				if (rightMouseAdjustment && !rightMouseAdjustment0) {
					hitChange = true;
				}
				if (rightMouseDown && !rightMouseDown0) {
					hitChange = true;
				}
			} else {
				if (rightMouseDown && !rightMouseDown0) {
					hitChange = true;
					
				}	
			}
			
			if (!rightMouseAdjustment) {
				beginThrowing = false;
			}
			
			Debug.DrawLine(rightMouseWorldPosition, throwGesturePosition, Color.yellow);
			DrawCross(rightMouseWorldPosition, Color.green);
			if (movedRightMouse) {
				rightMouseWorldPosition.y = groundPosition;
				throwGesturePosition.y = groundPosition;
				
				Vector3 newSub = rightMouseWorldPosition - throwGesturePosition ;
				float newSubLength = newSub.magnitude;
				
				// The gun gesture is capped at gestureLengthShoot by dragging its anchor behind
				// the finger.
				if (newSubLength > gestureLength) {
					Vector3 newGestureLength = newSub.normalized * gestureLength;
					
					throwGesturePosition = rightMouseWorldPosition - newGestureLength;
				}
				
				
				
				
				beginThrowing = true;
				
				throwGestureDirection0 = newSub * gestureSpeed;
				
				
				
			}
			
			if (rightMouseDown && rightMouseDown0 &&beginThrowing&& rightMouseAdjustment) {
				newRotation = Quaternion.LookRotation(throwGestureDirection0);
			}
			
			// While held, the target is re-chosen every frame, so the gun tracks the nearest
			// visible enemy ahead.
			if (rightMouseDown && rightMouseDown0) {
				
				
				float theClosestDistance = 1000;
				Quaternion theClosestDirection = transform.rotation;
				bool setBest = false;
				
				Vector3 foundPosition = transform.forward;
				
				foreach (Enemy enemy in missionManager.enemyList) {
					if (enemy.isActive) {
						Vector3 enemyPosition = enemy.transform.position;
						enemyPosition.y = transform.position.y;
						
						
						float theDifference = Vector3.Angle(transform.forward, enemyPosition - ballPosition);
						
						if (theDifference <= 65 && theDifference <theClosestDistance) {
							
							int layerMask =
								(1 << 8) | 
								(1 << 9);
							
							if (!Physics.Linecast(ballPosition, (enemy.transform.position), layerMask)) {
								setBest = true;
								
								foundPosition = enemyPosition - ballPosition;
								theClosestDirection = Quaternion.LookRotation(foundPosition);
								
								
								theClosestDistance = theDifference;
							}
						}
					}
				}
				
				if (setBest) {
					newRotation = theClosestDirection;
					hitChange = true;
				}
			}
			
			
			transform.rotation = Quaternion.Lerp(Quaternion.LookRotation(transform.forward), newRotation, Time.deltaTime * 15);
			
			
			
			
			Debug.DrawLine(transform.position, transform.position + transform.forward * 10, Color.yellow);
			
			
			
			Vector3 ballPosition2 = transform.position;
			ballPosition2.y = 0.15f;
			
			
			
			// After any target change the gesture is re-anchored along the new facing, so the next
			// drag starts from there.
			if (hitChange) {
				throwGesturePosition = rightMouseWorldPosition - transform.forward;
				
				throwGestureDirection0 = transform.forward;
			}
			
			if (rightMouseDown) {
				playerGun.ShootOn();
			} else {
				playerGun.ShootOff();
				shootVolumeControl.SetTouched(false);
			}
			
			
		}
	}
	
	void UpdateBallThowPath() {
		if (!hasBall) {
			return;
		}
		
		
		
		Vector3 ballPosition = transform.position;
		ballPosition.y = 0.15f;
		
		
		rightMouseWorldPosition = CreateWorldSpaceVector(rightMousePosition);
		rightMouseWorldPosition.y = transform.position.y; 
		
		Vector3 d = rightMouseWorldPosition - transform.position;
		
		
		// Releasing throws toward the aim point, unless the previous frame's press was on the
		// player itself.
		if (!rightMouseDown && !hitPlayer0) {
			
			ThrowBall(d, ballPosition);
			return;
		}
		
		RaycastHit[] hits;
		
		int layerMask =
			4227840;
		
		float shortestDistance = 100000;
		
		float theDistance;
		Vector3 theHitPosition = Vector3.zero;
		Vector3 theHitNormal = Vector3.forward;
		
		hits = Physics.SphereCastAll(ballPosition, 0.2f*0.405f, d, 20, layerMask);
		
		foreach (RaycastHit hit in hits) {
			theDistance = (hit.point - ballPosition).sqrMagnitude;
			
			if (theDistance < shortestDistance) {
				shortestDistance = theDistance;
				theHitPosition = hit.point;
				theHitNormal = hit.normal;
				
			}
		}
		
		
		// The same mirror bounce as in UpdateBallThrowLine, computed along the aim direction
		// instead of the facing.
		Vector3 theHitDirection = 2 * Vector3.Dot(d, theHitNormal) * theHitNormal - d;
		theHitDirection.y = 0;
		theHitDirection *= -1;
		
		ballThrowLineControl.DrawLine(ballPosition, theHitPosition, theHitDirection);
		
		if (!rightMouseDown || hitPlayer) {
			ballThrowLineControl.SetState(false);
		} else {
			ballThrowLineControl.SetState(true);
		}
		
		Vector3 adjustedRM = rightMouseWorldPosition;
		adjustedRM.y = transform.position.y;
		
		adjustedRM -= transform.position;
		
		transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(adjustedRM), Time.deltaTime * 10);
		
	}
	
	void UpdateBallThrowKeyboard() {
		
		
		
		if (!useGun) {
			if (!hasBall) {
				return;
			}
		} else {
			if (!playerGun.hasBullets) {
				if (rightMouseDown && !rightMouseDown0) {
					audioControl.PlaySound(AudioAsset.dryFire);
					bulletPickup.Indicate();
				}
				return;
			}
		}
		
		Vector3 d = Vector3.up;
		// A deflected right stick aims relative to the player, with y negated as with movement;
		// otherwise the mouse point on the ground plane is used.
		if (controllerMouse.x != 0 || controllerMouse.y!=0) {
			d = new Vector3(controllerMouse.x, 0, -controllerMouse.y);
			
			rightMouseWorldPosition = transform.position + d;
			
		} else {
			rightMouseWorldPosition = CreateWorldSpaceVector(rightMousePosition);
			rightMouseWorldPosition.y = transform.position.y; 
			
			d = rightMouseWorldPosition - transform.position;
	
		}
		
		
		
		
		// Facing turns toward the aim here only when movement is disabled; otherwise
		// UpdateMovementKeyboard turns it.
		if (disableMovement) {
			transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(d), Time.deltaTime * 10);
		}
		if (!useGun) {
			
			Vector3 ballPosition = transform.position;
			ballPosition.y = 0.15f;
			
			
			// In this mode the primary press throws.
			if (mouseDown) {
				ThrowBall(d, ballPosition);
				return;
			}
			
			RaycastHit[] hits;
			
			int layerMask =
				4227840;
			
			float shortestDistance = 100000;
			
			float theDistance;
			Vector3 theHitPosition = Vector3.zero;
			Vector3 theHitNormal = Vector3.forward;
			
			hits = Physics.SphereCastAll(ballPosition, 0.2f*0.405f, d, 20, layerMask);
			DrawCross(ballPosition + d * -0.2f, Color.green);
			DrawCross(ballPosition + d * -2, Color.yellow);
			
			foreach (RaycastHit hit in hits) {
				theDistance = (hit.point - ballPosition).sqrMagnitude;
				
				if (theDistance < shortestDistance) {
					shortestDistance = theDistance;
					theHitPosition = hit.point;
					theHitNormal = hit.normal;
					
				}
			}
			
			
			Vector3 theHitDirection = 2 * Vector3.Dot(d, theHitNormal) * theHitNormal - d;
			theHitDirection.y = 0;
			theHitDirection *= -1;
			
			
			// The aim line shows only while the stick is deflected or the left mouse button is
			// held.
			bool turnOn = false;
			if (controllerMouse.x != 0 || controllerMouse.y!=0) {
				turnOn = true;
			}
			
			if (Input.GetMouseButton(0)) {
				turnOn = true;
			}
			
			ballThrowLineControl.SetState(turnOn);
			
			ballThrowLineControl.DrawLine(ballPosition, theHitPosition, theHitDirection);
		} else {
		
			if (rightMouseDown) {
				playerGun.ShootOn();
			} else {
				playerGun.ShootOff();
			}
		}
	}
	
	public void UpdateAnimation() {
		
		// The state is rebuilt from scratch every frame, and clips change only when it differs
		// from last frame's.
		animationState = AnimationState.Standing;
		
		currentMovementSpeed = (transform.position - position0).sqrMagnitude;
		
		
		animWalkSpeed = 1.5f;
		
		// Any motion above a squared 1e-7, or a Walk call this frame, counts as walking.
		if (currentMovementSpeed > 0.0000001f || forceAnimWalk) {
			animationState = AnimationState.Walking;
		}
		
		forceAnimWalk = false;
		
		// Near-still walking, under a squared 1e-5 with input enabled, plays the walk clip at a
		// third of its normal speed.
		if (currentMovementSpeed < 0.00001f && !disableInput) {
			animWalkSpeed = 0.5f;
		}
		
		if (!isPreparingBall) {
			moveThrowSmoothTimer = 0;
		}
		if (!useGun) {
			if (isPreparingBall && hasBall) {
				animationState = AnimationState.ThrowLoop;
				
				if (!isPreparingBall0) {
					animationState = AnimationState.ThrowReady;
				}
				
				if (!disableMovement) {
					
					if (movedMouse && isPreparingBall0) {
						if (!animationNode.IsPlaying("throwReady")) {
							animationState = AnimationState.ThrowShuffle;
						}
					}
					
					if (moveThrowSmoothTimer > 0) {
						moveThrowSmoothTimer--;
					}
					
					// Movement above a squared 0.0001 keeps the strafe clip alive for five more
					// frames.
					if (currentMovementSpeed > 0.0001f) {
						moveThrowSmoothTimer = 5;
					}
					
					
					if (currentMovementSpeed > 0.0001f || moveThrowSmoothTimer > 0) {
						
						Vector3 facingAxis = GetForwardDirection(rightMouseWorldPosition);
						
						Vector3 moveAxis = GetPositionDirection(position0);
						
						
						
						// Both axes are cardinal, so the table picks the clip from movement
						// relative to facing. For example, moving +x while facing +x gives
						// ThrowWalkF, and moving +x while facing +z gives ThrowWalkL.
						if (moveAxis.x == 1) {
							if (facingAxis.x == 1) {
								animationState = AnimationState.ThrowWalkF;
							}
							if (facingAxis.x == -1 ) {
								animationState = AnimationState.ThrowWalkB;
							}
							if (facingAxis.z == 1 ) {
								animationState = AnimationState.ThrowWalkL;
							}
							if (facingAxis.z == -1) {
								animationState = AnimationState.ThrowWalkR;
							}
						}
						
						
						if (moveAxis.x == -1) {
							if (facingAxis.x == -1) {
								animationState = AnimationState.ThrowWalkF;
							}
							if (facingAxis.x == 1 ) {
								animationState = AnimationState.ThrowWalkB;
							}
							if (facingAxis.z == 1 ) {
								animationState = AnimationState.ThrowWalkL;
							}
							if (facingAxis.z == -1) {
								animationState = AnimationState.ThrowWalkR;
							}
						}
						
						
						if (moveAxis.z == 1) {
							if (facingAxis.z == -1) {
								animationState = AnimationState.ThrowWalkF;
							}
							if (facingAxis.z == 1 ) {
								animationState = AnimationState.ThrowWalkB;
							}
							if (facingAxis.x == 1 ) {
								animationState = AnimationState.ThrowWalkL;
							}
							if (facingAxis.x == -1) {
								animationState = AnimationState.ThrowWalkR;
							}
						}
						
						if (moveAxis.z == -1) {
							if (facingAxis.z == 1) {
								animationState = AnimationState.ThrowWalkF;
							}
							if (facingAxis.z == -1 ) {
								animationState = AnimationState.ThrowWalkB;
							}
							if (facingAxis.x == -1 ) {
								animationState = AnimationState.ThrowWalkL;
							}
							if (facingAxis.x == 1) {
								animationState = AnimationState.ThrowWalkR;
							}
						}
					}
				}
			}
		} else {
			if (isPreparingBall && playerGun.hasBullets) {
				animationState = AnimationState.ThrowLoop;
				
				if (currentMovementSpeed > 0.00001f) {
					
					
					Vector3 facingAxis = GetForwardDirection(rightMouseWorldPosition);
					
					Vector3 moveAxis = GetPositionDirection(position0);
					
					
					
					if (moveAxis.x == 1) {
						if (facingAxis.x == 1) {
							animationState = AnimationState.ThrowWalkF;
						}
						if (facingAxis.x == -1 ) {
							animationState = AnimationState.ThrowWalkB;
						}
						if (facingAxis.z == 1 ) {
							animationState = AnimationState.ThrowWalkL;
						}
						if (facingAxis.z == -1) {
							animationState = AnimationState.ThrowWalkR;
						}
					}
					
					
					if (moveAxis.x == -1) {
						if (facingAxis.x == -1) {
							animationState = AnimationState.ThrowWalkF;
						}
						if (facingAxis.x == 1 ) {
							animationState = AnimationState.ThrowWalkB;
						}
						if (facingAxis.z == 1 ) {
							animationState = AnimationState.ThrowWalkL;
						}
						if (facingAxis.z == -1) {
							animationState = AnimationState.ThrowWalkR;
						}
					}
					
					
					if (moveAxis.z == 1) {
						if (facingAxis.z == -1) {
							animationState = AnimationState.ThrowWalkF;
						}
						if (facingAxis.z == 1 ) {
							animationState = AnimationState.ThrowWalkB;
						}
						if (facingAxis.x == 1 ) {
							animationState = AnimationState.ThrowWalkL;
						}
						if (facingAxis.x == -1) {
							animationState = AnimationState.ThrowWalkR;
						}
					}
					
					if (moveAxis.z == -1) {
						if (facingAxis.z == 1) {
							animationState = AnimationState.ThrowWalkF;
						}
						if (facingAxis.z == -1 ) {
							animationState = AnimationState.ThrowWalkB;
						}
						if (facingAxis.x == -1 ) {
							animationState = AnimationState.ThrowWalkL;
						}
						if (facingAxis.x == 1) {
							animationState = AnimationState.ThrowWalkR;
						}
					}
				}
			}
		}
		
		// The frame aiming ends with the ball just gone plays the throw clip and holds it for 0.25
		// seconds.
		if (!isPreparingBall && isPreparingBall0 && !hasBall && hasBall0) {
			animationState = AnimationState.Throw;
			
			forcedAnimation = AnimationState.Throw;
			forcedAnimationTime = 0.25f;
		}
		
		if (hasBall && !hasBall0) {
			animationState = AnimationState.ThrowPickup;
		}
		
		
		
		if (droppedMine) {
			forcedAnimation = AnimationState.DropMine;
			forcedAnimationTime = 0.666f;
		}
		
		// A forced animation overrides every choice above until its time runs out.
		if (forcedAnimationTime > 0) {
			forcedAnimationTime -= Time.deltaTime;
			
			animationState = forcedAnimation;
		}
		
		
		// Clips are switched only on a state change, so crossfades are not restarted every frame.
		if (animationState != animationState0) {
			UpdateBallAnimObject();
			
			if (animationState == AnimationState.Standing) {
				if (!useGun) {
					animationNode.CrossFade("standing", 0.2f);
				} else {
					animationNode.CrossFade("standinggun", 0.2f);
				}
			}
			
			
			if (animationState == AnimationState.Walking) {
				if (!useGun) {
					animationNode["walking"].speed = animWalkSpeed;
					animationNode.CrossFade("walking", 0.2f);
				} else {
					
					animationNode["walkinggun"].speed = animWalkSpeed;
					animationNode.CrossFade("walkinggun", 0.2f);
				}
			}
			
			
			if (animationState == AnimationState.ThrowWalkF) {
				if (!useGun) {
					myAnimBall.SetState(true, playerBall.isExplosive, playerBall.isFreeze);
					animationNode["walkingthrow"].speed = animWalkSpeed;
					animationNode.CrossFade("walkingthrow", 0.2f);
				} else {
					
					animationNode["walkinggunshoot"].speed = animWalkSpeed;
					animationNode.CrossFade("walkinggunshoot", 0.1f);
				}
			}
			
			
			if (animationState == AnimationState.ThrowWalkB) {
				if (!useGun) {
					myAnimBall.SetState(true, playerBall.isExplosive, playerBall.isFreeze);
					// A negative speed plays the clip backwards, so one forward clip also serves
					// walking backwards; the strafe clip is reused for the other side the same
					// way.
					animationNode["walkingthrow"].speed = -animWalkSpeed;
					animationNode.CrossFade("walkingthrow", 0.2f);
				} else {
					animationNode["walkinggunshoot"].speed = -animWalkSpeed;
					animationNode.CrossFade("walkinggunshoot", 0.1f);
				}
			}
			
			if (animationState == AnimationState.ThrowWalkL) {
				if (!useGun) {
					myAnimBall.SetState(true, playerBall.isExplosive, playerBall.isFreeze);
					animationNode["walkingthrowstrafe"].speed = animWalkSpeed;
					animationNode.CrossFade("walkingthrowstrafe", 0.2f);
				} else {
					animationNode["walkinggunstrafe"].speed = animWalkSpeed;
					animationNode.CrossFade("walkinggunstrafe", 0.1f);
				}
			}
			
			if (animationState == AnimationState.ThrowWalkR) {
				if (!useGun) {
					myAnimBall.SetState(true, playerBall.isExplosive, playerBall.isFreeze);
					animationNode["walkingthrowstrafe"].speed = -animWalkSpeed;
					animationNode.CrossFade("walkingthrowstrafe", 0.2f);
				} else {
					animationNode["walkinggunstrafe"].speed = -animWalkSpeed;
					animationNode.CrossFade("walkinggunstrafe", 0.1f);
				}
			}
			
			
			if (animationState == AnimationState.ThrowReady) {
				if (!useGun) {
					myAnimBall.SetState(true, playerBall.isExplosive, playerBall.isFreeze);
					animationNode.Play("throwReady");
					animationNode.CrossFadeQueued("throwLoop", 0.2f);
					// throwReady plays once and the loop is queued; the state is recorded as
					// ThrowLoop, so next frame's ThrowLoop does not restart the crossfade.
					animationState = AnimationState.ThrowLoop;
				} else {
					animationNode.CrossFade("standinggunshoot", 0.1f);
				}
			}
			
			if (animationState == AnimationState.ThrowLoop) {
				if (!useGun) {
					myAnimBall.SetState(true, playerBall.isExplosive, playerBall.isFreeze);
					animationNode.CrossFade("throwLoop", 0.2f);
				} else {
					animationNode.CrossFade("standinggunshoot", 0.1f);
				}
			}
			
			if (animationState == AnimationState.ThrowShuffle) {
				myAnimBall.SetState(true, playerBall.isExplosive, playerBall.isFreeze);
				animationNode.Play("throwShuffle");
			}
			
			if (animationState == AnimationState.Throw) {
				animationNode.Play("throw");
			}
			
			if (animationState == AnimationState.ThrowPickup) {
				animationNode.CrossFade("throwPickup", 0.1f);
				
				// The pickup clip forces itself for 0.5 seconds and fires the ball shockwave.
				forcedAnimationTime = 0.5f;
				forcedAnimation = animationState;
				
				ballShockwave.Activate();
			}
			
			if(animationState == AnimationState.ExitManhole) {
				animationNode.Play("ExitManhole");
				animationNode.CrossFadeQueued("standing",0.1f);
			}
			
			if(animationState == AnimationState.EnterManhole) {
				animationNode.CrossFade("EnterManhole", 0.1f);
			}
			
			if (animationState == AnimationState.DropMine) {
				animationNode.CrossFade("DropMine", 0.1f);
				
				animationNode.CrossFadeQueued("standing",0.2f);
			}
		}
		
	}
	
	internal void PlayAnimation(AnimationState whichAnimation, float forceTime) {
		forcedAnimation = whichAnimation;
		forcedAnimationTime = forceTime;
	}
	
	void DebugWaypoints() {
		for (int i = 0; i < waypointPaths.Length; i++) {
			Vector3[] currentPath = waypointPaths[i];
			
			if (currentPath == null) {
				continue;
			}
			
			for (int j = 0; j < currentPath.Length-1; j++) {
				Debug.DrawLine(currentPath[j], currentPath[j+1], Color.white);
			}
			
			if (currentPath.Length > 0) {
				DrawCross(currentPath[0], Color.red);
				DrawCross(currentPath[currentPath.Length-1], Color.red);
			}
		}
	}
	
	public void Walk(Vector3 whichDirection) {
		
		forceAnimWalk = true;
		
		// currentSpeed eases toward speed at five times the frame time; at 60 frames per second
		// the first frame from rest reaches about 0.115.
		currentSpeed = Mathf.Lerp(currentSpeed, speed, Time.deltaTime*5);

		// Walk writes the transform directly rather than going through MovePosition.
		transform.position = transform.position + whichDirection * (Time.deltaTime * currentSpeed);
		
		// Turning happens only after real motion since position0, so a zero step cannot make a
		// look rotation.
		if ((transform.position - position0).sqrMagnitude > 0) {
			transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(whichDirection), Time.deltaTime * 10);
		}
	}
	
	public void KillMe(Vector3 deathDealerPosition, int deathType) {
		KillMe(deathDealerPosition, deathType, EnemyType.None);
	}
	
	public void KillMe(Vector3 deathDealerPosition, int deathType, EnemyType enemyType) {
		// Once dead, further calls do nothing, so a second hazard in the same frame cannot trigger
		// a second death.
		if (isDead) {
			return;
		}
		
		touchZone.Deactivate();
		
		
		// The ragdoll is pushed away from the killer at strength 3.
		Vector3 directionToCharacter = transform.position - deathDealerPosition;
		
		directionToCharacter.Normalize();
		
		directionToCharacter *= 3;
		
		
		playerDeathFX.transform.position = transform.position;
		playerDeathFX.Activate();
		
		// Type 0 drops the ragdoll, type 1 the skeleton with a zap and flash, and type 2 the
		// ragdoll with a zap, flash and fire; other values hide the player without a ragdoll.
		if (deathType == 0) {
			
			ragDoll.Activate(renderGroup, directionToCharacter);
		}
		
		if (deathType == 1) {
			
			ragDollSkeleton.Activate(renderGroup, directionToCharacter);
			
			audioControl.PlaySound(AudioAsset.electricZap);
			
			missionManager.TurnOnFXLight(new Color(1f, 1f, 1f, 1f), 4, 0.2f, transform.position);
		}
		
		if (deathType == 2) {
			ragDoll.Activate(renderGroup, directionToCharacter);
			
			audioControl.PlaySound(AudioAsset.electricZap);
				
			missionManager.TurnOnFXLight(new Color(1f, 1f, 1f, 1f), 4, 0.2f, transform.position);
			
			fireFlopper.SetState(true);
			fireTrigger.Activate();
		}
		
		SetRenderState(false);
		
		playerPath.renderer.enabled = false;
		touchPointer.renderer.enabled = false;
		
		isDead = true;
		
		ballThrowLineControl.SetState(false);
		
		StopAudio();
		
		gameControl.Death(deathType, enemyType);
		
		playerBall.ShowMeWarning(false);
		
		if (missionManager.speechBubble) {
			missionManager.speechBubble.SetStateOff();
		}
		
		if (useGun) {
			playerGun.ShootOff();
		}
	}
	
	public void SetRenderState(bool on) {
		// All child renderers and colliders follow the flag, so an inactive player can be neither
		// seen nor hit.
		Renderer[] rendererFinds = GetComponentsInChildren<Renderer>();
		
		foreach (Renderer rendererFind in rendererFinds) {
			rendererFind.enabled = on;
		}
		
		
		
		Collider[] colliderFinds = GetComponentsInChildren<Collider>();
		
		foreach (Collider colliderFind in colliderFinds) {
			colliderFind.enabled = on;
		}
		
		// The gun model shows only in gun mode; the held ball and both shockwaves are always
		// hidden here and are shown again by their own activation.
		if (useGun) {
			playerGun.SetState(on);
		} else {
			playerGun.SetState(false);
		}
		
		myShadow.SetState(on);
		
		myAnimBall.SetState(false, playerBall.isExplosive, playerBall.isFreeze);
		
		cloakShockwave.renderer.enabled = false;
		ballShockwave.renderer.enabled = false;
	}
	
	void UpdateInput() {
		// These per-frame flags start false and are set again only by this frame's checks.
		movedMouse = false;
		movedRightMouse = false;
		
		hitPlayer = false;
		
		
		if (controlStyle == ControlStyle.Keyboard) {
			isPressingUse = false;
			isPressingLeft = false;
			isPressingRight = false;
			isPressingUp = false;
			isPressingDown = false;
			
			controllerMovement.x = Input.GetAxis("ControlMovementX");
			controllerMovement.y = Input.GetAxis("ControlMovementY");
			
			controllerMouse.x = Input.GetAxis("ControlMouseX");
			controllerMouse.y = Input.GetAxis("ControlMouseY");
			
			// Indices 0 to 3 map to up, down, left and right, and index 8 or the Action button
			// counts as use.
			if (inputManager.isInput[0]) {
				isPressingUp = true;
			}
			
			if (inputManager.isInput[1]) {
				isPressingDown = true;
			}
			
			if (inputManager.isInput[2]) {
				isPressingLeft = true;
			}
			
			if (inputManager.isInput[3]) {
				isPressingRight = true;
			}
			
			if (inputManager.isInput[8]) {
				isPressingUse = true;
			}
			
			if (Input.GetButtonDown("Action")) {
				isPressingUse = true;
			}
		}
		
		if (mouseDown) {
			mouseWorldPosition = CreateWorldSpaceVector(mousePosition);
			DrawCross(mouseWorldPosition, Color.cyan);
			
			if (controlStyle == ControlStyle.Path) {
				
				hitSnapObject = false;
				
				Ray theRay = Camera.main.ScreenPointToRay(mousePosition);
				RaycastHit[] hits;
				
				int layerMask = 
					(1 << 8) |
					(1 << 9) |
					(1 << 20) |
					(1 << 21) |
					(1 << 22) |
					(1 << 23) |
					(1 << 29);

				// One ray from the press point finds whether it touched the player (layer 23) or a
				// snap object (layer 29).
				hits = Physics.RaycastAll(theRay, 20, layerMask);
				
				foreach (RaycastHit hit in hits) {
					if (hit.collider.gameObject.layer == 23) {
						hitPlayer = true;
					}
					
					
					if (hit.collider.gameObject.layer == 29) {
						hitSnapObject = true;
						snapObjectPosition = hit.collider.transform.position;
					}
				}
			}
			
			if (mouseDown0) {
				float distance = (mousePosition - mousePosition0).sqrMagnitude;
				// Moves above a squared 0.5 pixels count as movement.
				if (distance > 0.5f) {
					movedMouse = true;
				}
			}
		}
		
		
		if (mouseDown && !mouseDown0) {
			hitSnapObject = false;
		}
		
		if (rightMouseDown) {
			if (rightClickControl == RightClickStyle.Button) {
				// In Button style, aim movement is measured only while the adjustment finger was
				// down on both frames; other styles need a squared move of at least one pixel.
				if (rightMouseAdjustment && rightMouseAdjustment0) {
					float distance = (rightMousePosition - rightMousePosition0).sqrMagnitude;
					if (distance >= 0.5f) {
						movedRightMouse = true;
					}
				}
			} else {
				float distance = (rightMousePosition - rightMousePosition0).sqrMagnitude;
				if (distance >= 1f) {
					movedRightMouse = true;
				}
			}
		}
		
		
		
		if (controlStyle != ControlStyle.Keyboard) {
			for (int i=0; i<manholeClicks.Length;i++) {
				manholeClicks[i].mouseDown = false;
				manholeClicks[i].whichManhole = null;
			}
			
			
			
			// Each touching finger marks its slot and records the manhole trigger its screen ray
			// hits within 100 units.
			for (int i=0;i<Input.touchCount;i++) {
				manholeClicks[Input.touches[i].fingerId].mouseDown = true;
				
				Ray theRay = Camera.main.ScreenPointToRay((Vector3)Input.touches[i].position);
				RaycastHit hit;
				
				
				
				foreach (ManHoleTrigger trigger in triggerManholes) {
					if (trigger.collider.Raycast(theRay, out hit, 100)) {
						manholeClicks[Input.touches[i].fingerId].whichManhole = trigger.myManhole;
					}
					
				}
			}
			
			for (int i=0; i < manholeClicks.Length;i++) {
				if (manholeClicks[i].mouseDown) {
					// A finger not on any manhole disables its slot for the rest of that press, so
					// sliding onto a manhole later does not count.
					if (manholeClicks[i].whichManhole == null) {
						manholeClicks[i].isDisabled = true;
					}
				}
				
				
				// At a new touch the slot remembers which manhole the player stood on, and
				// TouchingManhole requires that same manhole.
				if (manholeClicks[i].NewTouch()) {
					manholeClicks[i].initialTouchingManhole = touchingManhole;
				}
			}
		}
		
		
		if (controlStyle != ControlStyle.Keyboard) {
			// Button style reads a double tap from the aim finger's tapCount when more than one
			// finger is down.
			if (rightClickControl == RightClickStyle.Button) {
				if (rightMouseDown) {
					if (Input.touchCount > 1) {
						foreach (Touch touch in Input.touches) {
							if (touch.fingerId == throwTouchID) {
								if (touch.tapCount > 1) {
									doubleTap = true;
								}
							}
						}
						
					}
				}
			}
			
			if (rightClickControl == RightClickStyle.DoubleTap) {
				if (rightMouseDown) {
					// In double-tap style, two or more fingers not held on buttons count as a
					// double tap.
					int nums = 0;
					for (int i=0; i < Input.touches.Length; i++) {
						if (!buttonTouchID[Input.touches[i].fingerId].on) {
							nums++;
						}
					}
					
					if (nums > 1) {
						doubleTap = true;
					}
				}
			}
			
			if (rightClickControl == RightClickStyle.TwinStick) {
				// On IPhonePlayer, DoubleTouchControl counts taps; elsewhere the movement finger's
				// own tapCount is used.
				if (Application.platform == RuntimePlatform.IPhonePlayer) {
					if (mouseDown && !mouseDown0) {
						doubleTouchControl.cancelLastTap = false;
					}
					
					doubleTouchControl.UpdateMe();
					
					if (mouseDown && rightMouseDown) {
						if (doubleTouchControl.exTapCount == 2) {
							doubleTap = true;
						}
					}
				} else {
					for (int i=0; i < Input.touches.Length; i++) {
						if (mouseDown && rightMouseDown) {
							if (buttonTouchID[i].on) {
								continue;
							}
							
							if (Input.touches[i].fingerId == movementTouchID) {
								if (Input.touches[i].tapCount > 1) {
									doubleTap = true;
								}
							}
						}
					}
				}
			}
		}
	}
	
	void UpdateButtonStatus() {
		// A dead player ignores button input.
		if (isDead) {
			return;
		}
		
		// inputManager indices 7, 5, 6 and 4 press the mines, cloak, freeze and ball buttons;
		// named buttons do the same.
		if (inputManager.isInputDown[7]) {
			buttonMines.ClickedButton(0);
		}
		
		if (inputManager.isInputDown[5]) {
			buttonCloak.ClickedButton(0);
		}
		
		if (inputManager.isInputDown[6]) {
			buttonFreeze.ClickedButton(0);
		}
		
		if (inputManager.isInputDown[4]) {
			buttonGuiBall.ClickedButton(0);
		}
		
		if (Input.GetButtonDown("Return")) {
			buttonGuiBall.ClickedButton(0);
		}
		
		if (Input.GetButtonDown("Mine")) {
			buttonMines.ClickedButton(0);
		}
		if (Input.GetButtonDown("Cloak")) {
			buttonCloak.ClickedButton(0);
		}
		
		if (Input.GetButtonDown("Freeze")) {
			buttonFreeze.ClickedButton(0);
		}
		
		// Statuses are refreshed every frame, whether or not a button was pressed.
		buttonCloak.SetButtonStatus();
		buttonMines.SetButtonStatus();
		buttonFreeze.SetButtonStatus();
		buttonGuiBall.SetButtonStatus();
		buttonOK.SetButtonStatus();
	}
	
	void UpdateTutorialInput() {
		
		if (!useTutorialInputObjective) {
			print("Attempting to use tutorial input, but tutorial is null.");
			return;
		}
		
		
		// The tutorial objective supplies the right press and the pointer position in place of
		// real input.
		rightMouseDown = useTutorialInputObjective.rightMouseDown;
		movedMouse = false;
		hitPlayer = false;
		
		if (mouseDown || rightMouseDown) {
			mousePosition = useTutorialInputObjective.GetMousePosition();
			Ray theRay = Camera.main.ScreenPointToRay(mousePosition);
			mouseWorldPosition = CreateWorldSpaceVector(mousePosition);
			RaycastHit[] hits;
			
			int layerMask =
				(1 << 8) |
				(1 << 9) |
				(1 << 11) |
				(1 << 20) |
				(1 << 21);
			
			hits = Physics.RaycastAll(theRay, 20, layerMask);
			foreach (RaycastHit hit in hits) {
				
				// A hit on layer 8 sets the world point at a height of 0.25.
				if (hit.collider.gameObject.layer == 8) {
					mouseWorldPosition = hit.point;
					mouseWorldPosition.y = 0.25f;
					DrawCross(mouseWorldPosition);
					
					
				}
				
				// A fresh press whose ray hits layer 21 is cancelled.
				if (hit.collider.gameObject.layer == 21) {
					if (!mouseDown0) {
						mouseDown = false;
					}
				}
			}
			
			if ((mousePosition - mousePosition0).sqrMagnitude >= 1) {
				movedMouse = true;
			}
		}
	}
	
	void SetMouseStatus() {
		SetMouseStatus(true);
	}
	
	void SetMouseStatus(bool testGestureStatus) {
		
		if (isEditor) {
			// In the editor, the left mouse button aims and throws, and inputManager index 9 or a
			// ThrowBall axis above 0.2 is the primary press; both presses share the mouse
			// position.
			mouseDown = false;
			rightMouseDown = false;
			
			mouseDown = inputManager.isInput[9];
			
			mousePosition = Input.mousePosition;
			
			rightMouseDown = Input.GetMouseButton(0);
			rightMousePosition = Input.mousePosition;
			
			// A deflected right stick also counts as holding the aim press.
			if (controllerMouse.x != 0 || controllerMouse.y != 0) {
				rightMouseDown = true;
			}
			
			if (Input.GetAxis("ThrowBall") > 0.2f) {
				mouseDown = true;
			}
		} else {
			
			if (rightClickControl == RightClickStyle.Button) {
				SetIOSMouseStatus(testGestureStatus);
			}
			
			
			if (rightClickControl == RightClickStyle.DoubleTap) {
				SetIOSMouseStatusDouble(testGestureStatus);
			}
			
			if (rightClickControl == RightClickStyle.TwinStick) {
				SetIOSMouseStatusTwinStick();
			}
		}
		
	}
	
	void SetIOSMouseStatusTwinStick() {
		
		
		if (Input.touchCount > 0) {
			
			bool fMouseDown = false;
			bool fRightMouseDown = false;
			
			// The first pass keeps the fingers that already own movement or aim while they stay
			// down, skipping button fingers and a finger that begins again on the wrong half of
			// the screen.
			for (int i=0; i<Input.touchCount; i++) {
				
				if (buttonTouchID[Input.touches[i].fingerId].on) {
					continue;
				}
				
				
				if (mouseDown && Input.touches[i].fingerId == movementTouchID) {
					
					if (Input.touches[i].phase == TouchPhase.Ended) {
						continue;
					}
					
					if (Input.touches[i].position.x > screenCenterPos && Input.touches[i].phase == TouchPhase.Began)  {
						continue;
					}
					
					
					fMouseDown = true;
					mousePosition = Input.touches[i].position;
				}
				
				
				if (rightMouseDown && Input.touches[i].fingerId == throwTouchID) {
					if (Input.touches[i].phase == TouchPhase.Ended) {
						continue;
					}
					
					if (Input.touches[i].position.x <= screenCenterPos && Input.touches[i].phase == TouchPhase.Began)  {
						
						continue;
					}
					
					fRightMouseDown = true;
					rightMousePosition = Input.touches[i].position;
				}				
			}
			
			mouseDown = fMouseDown;
			rightMouseDown = fRightMouseDown;
		} else {
			mouseDown = false;
			rightMouseDown = false;
			
			
		}
		
		if (mouseDown == false) {
			movementTouchID = -1;
		}
		
		if (rightMouseDown == false) {
			throwTouchID = -1;
		}
		
		// The second pass hands free fingers to empty roles: the left half, or any finger when the
		// ball cannot be used, moves, and the right half aims; a finger already owning the other
		// role is skipped.
		for (int i=0; i<Input.touchCount; i++) {
			
			if (buttonTouchID[Input.touches[i].fingerId].on) {
				continue;
			}
			
			if (Input.touches[i].phase == TouchPhase.Ended) {
				continue;
			}
			
			if (Input.touches[i].position.x <= screenCenterPos || !canUseBall) {
				
				if (!mouseDown ) {
					
					if (rightMouseDown) {
						
						if (throwTouchID == Input.touches[i].fingerId) {
							continue;
						}
					}
					
					
					
					mouseDown = true;
					mousePosition = Input.touches[i].position;
					movementTouchID = Input.touches[i].fingerId;
				}
			} else {
				if (!rightMouseDown ) {
					
					if (mouseDown) {
						
						if (movementTouchID == Input.touches[i].fingerId) {
							continue;
						}
					}
					
					rightMouseDown = true;
					rightMousePosition = Input.touches[i].position;
					throwTouchID = Input.touches[i].fingerId;
				}
			}
		}
		
		rightMouseAdjustment = rightMouseDown;
	}
	
	void SetIOSMouseStatusDouble(bool testGestureStatus) {
		doubleTouchControl.UpdateMe();
		
		mouseDown = doubleTouchControl.mouseDown;
		mousePosition = doubleTouchControl.mousePosition;
		
		rightMouseDown = doubleTouchControl.rightMouseDown;
		rightMousePosition = doubleTouchControl.rightMousePosition;
		
		rightMouseAdjustment = rightMouseDown;
		
		resetTouchInfo = doubleTouchControl.resetTouchInfo;
		
		// After a cancelled throw, the first touch is treated as a movement press until every
		// finger lifts.
		if (throwCancelled) {
			if (Input.touchCount > 0) {
				mouseDown = true;
				mousePosition = Input.touches[0].position;
			} else {
				mouseDown = false;
			}
		}
	}
	
	
	void SetIOSMouseStatus(bool testGestureStatus) {
		
		// With no touches, every press and finger id is cleared, unless a gesture test was asked
		// for.
		if (Input.touchCount == 0 && !testGestureStatus) {
			
			mouseDown = false;
			rightMouseDown = false;
			rightMouseAdjustment = false;
			movementTouchID = -1;
			throwToggleTouchID = -1;
			throwTouchID = -1;
			
			return;
		}
		
		float cameraDistance = Mathf.Abs(Camera.main.transform.position.y- shootVolume.position.y);
		
		bool fMouseDown = false;
		
		for (int i=0;i<Input.touchCount;i++) {
			
			if (buttonTouchID[Input.touches[i].fingerId].on) {
				continue;
			}
			
			
			Vector3 touchWorldPosition = Camera.main.ScreenToWorldPoint(new Vector3(Input.touches[i].position.x, Input.touches[i].position.y, cameraDistance));
			
			float theDifference = (touchWorldPosition - shootVolume.position).sqrMagnitude;
			
			
			
			if (Input.touches[i].fingerId == throwToggleTouchID) {
				if (rightMouseDown) {
					continue;
				}
			}
			
			// While not moving, touches inside the shoot volume are left for throwing; while
			// moving, only the finger that owns movement counts.
			if (!mouseDown && canUseBall) {
				if (theDifference < shootVolumeDistance) {
					continue;
				}
			} else {
				if (mouseDown && movementTouchID != Input.touches[i].fingerId) {
					continue;
				}
			}
			
			fMouseDown = true;
			mousePosition = Input.touches[i].position;
			
			
			
			if (testGestureStatus) {
				
				// With a gesture test, a new touch clears mouseDown0 so it reads as a fresh press.
				if (Input.touches[i].phase == TouchPhase.Began) {
					mouseDown0 = false;
				}
				
				if (Input.touches[i].phase == TouchPhase.Ended) {
					mouseDown = false;
					mouseDown0 = true;
				}
				
			}
			
			// A different finger taking over movement also reads as a fresh press.
			if (Input.touches[i].fingerId != movementTouchID) {
				mouseDown0 = false;
				
			}
			movementTouchID = Input.touches[i].fingerId;
		}
		
		mouseDown = fMouseDown;
		rightMouseDown = false;
		
		rightMouseAdjustment = false;
		
		if (throwCancelled) {
			for (int i=0;i<Input.touchCount;i++) {
				if (buttonTouchID[Input.touches[i].fingerId].on) {
					continue;
				}
				
				if (Input.touches[i].fingerId == throwToggleTouchID) {
					rightMouseDown = true;
				}
			}
		}
		
		if (!throwCancelled && canUseBall) {
			int getRightPos = 0;
			
			for (int i=0;i<Input.touchCount;i++) {
				
				
				if (buttonTouchID[Input.touches[i].fingerId].on) {
					continue;
				}
				
				Vector3 touchWorldPosition = Camera.main.ScreenToWorldPoint(new Vector3(Input.touches[i].position.x, Input.touches[i].position.y, cameraDistance));
				
				float theDifference = (touchWorldPosition - shootVolume.position).sqrMagnitude;
				
				// The movement finger counts as entering the shoot volume only when it moved at
				// least a squared one unit since the last frame; smaller moves are ignored.
				if (Input.touches[i].fingerId == movementTouchID) {
					if (mouseDown) {
						if (theDifference < shootVolumeDistance) {
							Vector3 previousTouchWorldPosition = Camera.main.ScreenToWorldPoint(new Vector3(mousePosition0.x, mousePosition0.y, cameraDistance));
							if ((touchWorldPosition - previousTouchWorldPosition).sqrMagnitude < 1) {
								continue;
							}
						}
					}
				}
				
				
				// A touch inside the volume turns on the right press, becomes the toggle finger
				// and drops movement.
				if (theDifference < shootVolumeDistance) {
					
					rightMouseDown = true;
					rightMouseTogglePosition = Input.touches[i].position;
					getRightPos = i;
					
					mouseDown = false;
					
					throwToggleTouchID = Input.touches[i].fingerId;
				}
				
				if (Input.touches[i].fingerId == throwToggleTouchID) {
					if (theDifference >= shootVolumeDistance) {
						
						Vector3 rightTogglePos = Camera.main.ScreenToWorldPoint(new Vector3(rightMouseTogglePosition.x, rightMouseTogglePosition.y, cameraDistance));
						
						// The toggle finger keeps the press inside the volume, or within a squared
						// one unit of its last point.
						if ((touchWorldPosition - rightTogglePos).sqrMagnitude > 1) {
							continue;
						}
					}
					
					
					rightMouseDown = true;
					rightMouseTogglePosition = Input.touches[i].position;
					getRightPos = i;
					
					
					mouseDown = false;
				}
				
			}
			
			// Any other non-button finger becomes the aim finger; the last one found wins, and it
			// sets rightMouseAdjustment.
			if (rightMouseDown && Input.touchCount > 1) {
				
				for (int i=0;i<Input.touchCount;i++) {
					
					if (buttonTouchID[Input.touches[i].fingerId].on) {
						continue;
					}
					if (i != getRightPos) {
						rightMousePosition = Input.touches[i].position;
						throwTouchID = Input.touches[i].fingerId;
						rightMouseAdjustment = true;
					}
				}
				
			}
		}
		
		if (mouseDown == false) {
			movementTouchID = -1;
		}
		
		if (rightMouseDown == false) {
			throwToggleTouchID = -1;
			throwTouchID = -1;
		}
	}
	
	Vector3 GetMousePosition() {
		if (!mouseDown && !rightMouseDown) {
			print("DON'T CALL WHEN MOUSEBUTTON IS UP");
			return Vector3.zero * -1;
		}
		
		if (isEditor) {
			return Input.mousePosition;
		}
		
		if (rightMouseDown) {
			// On a device, the second touch is assumed to be the aim finger whenever the right
			// press is down.
			return Input.touches[1].position;
		}
		
		return Input.touches[0].position;
	}
	
	void OnTriggerStay(Collider other) {
		// Touching the ball's trigger on layer 14 picks it up when the ball allows it.
		if (other.gameObject.layer == 14) {
			if (playerBall.CanBePickedUp()) {
				GotBall();
			}
		}
	}
	
	internal void GotBall() {
		playerBall.Deactivate();
		hasBall = true;
	}
	
	void TouchingManhole() {
		
		if (controlStyle != ControlStyle.Keyboard) {
			bool enterHole = false;
			
			// A touch enters only if its slot is enabled, it is on this manhole's trigger, and the
			// player already stood here when it began; the slot is then disabled so the same press
			// cannot exit.
			for (int i=0; i < manholeClicks.Length; i++) {
				if (manholeClicks[i].mouseDown && !manholeClicks[i].isDisabled) {
					if (manholeClicks[i].whichManhole == touchingManhole) {
						if (manholeClicks[i].initialTouchingManhole == touchingManhole) {
							
							manholeClicks[i].isDisabled = true;
							enterHole = true;
							
						}
						
					}
				}
			}
			
			// Entering stops the path, flags both presses up, resets the gesture and cancels any
			// throw, then plays the entry clip for 0.666 seconds.
			if (enterHole) {
				isInManhole = true;
				touchingManhole.Enter();
				whichManholeIsIn = touchingManhole;
				
				playerPath.Deactivate();
				touchZone.Deactivate();
				touchPointer.DeActivate();
				rightMouseUpFlag = true;
				mouseUpFlag = true;
				
				pathIsMoving= false;
				
				forcedAnimation = AnimationState.EnterManhole;
				forcedAnimationTime = 0.666f;
				
				ResetGesture();
				
				CancelThrow();
			}
		} else {
			
			
			// In Keyboard style, a fresh use press enters.
			if (isPressingUse && !isPressingUse0) {
				isInManhole = true;
				touchingManhole.Enter();
				whichManholeIsIn = touchingManhole;
				
				playerPath.Deactivate();
				
				touchPointer.DeActivate();
				
				forcedAnimation = AnimationState.EnterManhole;
				forcedAnimationTime = 0.666f;
			}
		}
	}
	
	internal void RegisterManholeCollision(ManHole whichManhole) {
		touchingManhole = whichManhole;
	}
	
	void UpdateInManhole() {
		
		
		// While the current manhole reports isOn, no input is read.
		if (whichManholeIsIn && whichManholeIsIn.isOn) {
			
			
			return;
		}
		
		if (controlStyle != ControlStyle.Keyboard) {
			// Touching any manhole's trigger with an enabled finger exits from that manhole;
			// isInManhole stays set here and ExitManhole clears it.
			for (int i=0; i < manholeClicks.Length; i++) {
				if (manholeClicks[i].mouseDown && !manholeClicks[i].isDisabled) {
					if (manholeClicks[i].whichManhole) {
						whichManholeIsIn = manholeClicks[i].whichManhole;
						
						forcedAnimation = AnimationState.ExitManhole;
						forcedAnimationTime = 0.333f;
						
						whichManholeIsIn.Exit();
						
						mouseUpFlag = true;
						rightMouseUpFlag = true;
						
						ResetGesture();
					}
				}
			}
		} else {
			
			if (controlStyle == ControlStyle.Keyboard) {
				// A use press exits at once, clearing isInManhole and starting the 0.5 second
				// timer.
				if (isPressingUse && !isPressingUse0) {
					forcedAnimation = AnimationState.ExitManhole;
					forcedAnimationTime = 0.333f;
					
					whichManholeIsIn.Exit();
					
					isInManhole = false;
					wasInManholeTimer = 0.5f;
					return;
				}
				
				if (!isPressingLeft && !isPressingRight && !isPressingDown && !isPressingUp) {
					if (Input.GetAxis("ControlMovementX") == 0 && Input.GetAxis("ControlMovementY") == 0) {
						
						requireManholeInputReset = false;
					}
				}
				
				if (!requireManholeInputReset) {
					ManHole testManhole = null;
					
					
					// Each key or stick push moves to the connected manhole in that direction;
					// stick y below -0.2 means Up, matching the negated y used for movement.
					if (isPressingLeft && !isPressingLeft0 || Input.GetAxis("ControlMovementX") < -0.2f) {
						testManhole = whichManholeIsIn.GetConnectingManhole(Direction.Left);
						requireManholeInputReset = true;
					}
					
					if (isPressingRight && !isPressingRight0 || Input.GetAxis("ControlMovementX") > 0.2f) {
						testManhole = whichManholeIsIn.GetConnectingManhole(Direction.Right);
						requireManholeInputReset = true;
					}
					if (isPressingUp && !isPressingUp0 || Input.GetAxis("ControlMovementY") < -0.2f) {
						testManhole = whichManholeIsIn.GetConnectingManhole(Direction.Up);
						requireManholeInputReset = true;
					}
					
					if (isPressingDown && !isPressingDown0 || Input.GetAxis("ControlMovementY") > 0.2f) {
						testManhole = whichManholeIsIn.GetConnectingManhole(Direction.Down);
						requireManholeInputReset = true;
					}
					
					
					if (testManhole) {
						whichManholeIsIn = testManhole;
						whichManholeIsIn.SetClickIndication();
					}
				}
			}
		}
	}
	
	internal void ExitManhole() {
		playerPath.Activate();
		
		isInManhole = false;
	}
	
	internal void TouchedBallCharger(PlayerBallCharger whichCharger, bool showWarning) {
		if (!canUseBall) {
			return;
		}
		
		
		if (!hasBall) {
			// With no ball in hand, the warning is turned on and off at once, unless the ball is
			// already explosive.
			if (showWarning && !playerBall.isExplosive) {
				playerBall.ShowMeWarning(true);
				playerBall.ShowMeWarning(false);
			}
			
			
			return;
		}
		
		
		// Only a non-explosive ball in hand is charged, and the charger is discharged only when
		// charging happened.
		if (playerBall.isExplosive) {
			return;
		}
		
		
		playerBall.SetExplosive(true);
		
		whichCharger.Discharge();
	}
	
	internal bool GetHasBall() {
		return hasBall;
	}
	
	internal void SetInput (bool on) {
		if (!on) {
			// Disabling input clears every press, aim and gesture, flags the right press up and
			// shows the black bar.
			disableInput = true;
			touchPointer.DeActivate();
			playerPath.renderer.enabled = false;
			
			guiControl.SetBlackBar(true);
			
			mouseDown = false;
			mouseDown0 = false;
			
			
			gestureDirection0 = Vector3.zero;
			gestureDirection = Vector3.zero;
			beginMoving = false;
			
			rightMouseUpFlag = true;
			rightMouseDown = false;
			rightMouseDown0 = false;
			
			isPreparingBall = false;
			
			
			ballThrowLineControl.SetState(false);
			myTouchPad.Deactivate();
			touchZone.Deactivate();
		} else {
			disableInput = false;
			
			
			
			// On re-enable the keyboard direction starts from the facing, so no old direction
			// lerps back in.
			keyboardMovementDirection = transform.forward;
			
			guiControl.SetBlackBar(false);
		}
	}
	
	internal void DropMine() {
		if (!isActive) {
			return;
		}
		if (isDead) {
			return;
		}
		if (numMines == 0) {
			return;
		}
		
		// Mines are used from the end of the array; with three left, the first drop uses mines[2].
		numMines--;
		mines[numMines].Activate(transform.position);
		
		guiControl.SetMines(numMines);
		
		
		// UpdateAnimation reads this flag this frame, and Update clears it at its end.
		droppedMine = true;
	}
	
	internal void GiveBall() {
		hasBall = true;
		// Setting hasBall0 as well avoids the pickup clip and sound.
		hasBall0 = true;
		canUseBall = true;
	}
	
	internal bool CloakMe() {
		// A second cloak while cloaked returns false without using a charge.
		if (isCloaked) {
			return false;
		}
		
		numCloaks--;
		
		audioControl.PlaySound(AudioAsset.cloakActivate);
		
		missionManager.CloakedPlayer();
		
		guiControl.SetCloak(numCloaks);
		
		isCloaked = true;
		cloakTimer = 0;
		
		cloakFlopper.SetStaticState(true);
		
		cloakShockwave.Activate();
		
		cloakWarningOn = false;
		
		return true;
	}
	
	void UpdateCloaked() {
		cloakTimer += Time.deltaTime * cloakSpeed;
		
		guiControl.buttonCloak.SetTimer(cloakTimer);
		// The warning starts at 0.8 of the timer, 6.4 seconds with the default speed, and the
		// cloak ends at 1.
		if (!cloakWarningOn && cloakTimer > 0.8f) {
			cloakWarningOn = true;
			cloakFlopper.Activate();
			
			audioControl.PlaySound(AudioAsset.cloakWarning, 1f/2.5f, 1f, 0);
		}
		
		if (cloakTimer >= 1f) {
			isCloaked = false;
			cloakFlopper.SetStaticState(false);
			
			
			audioControl.PlaySound(AudioAsset.cloakOff);
		}
	}
	
	Vector3 CreateGestureDirection(Vector3 position) {
		Vector3 thePath = Vector3.zero;
		
		// The angle is signed, negative for x below 0; the four 45-degree windows around the axes
		// return that axis, and angles between them return zero.
		float theA = Vector3.Angle(position, Vector3.forward);
		
		if (position.x < 0) {
			theA *= -1;
		}
		
		if (theA >= -22.5 && theA <= 22.5) {
			thePath = new Vector3(0,0,1);
		}
		
		
		
		if (theA >= 67.5 && theA < 112.5) {
			thePath = new Vector3(1,0,0);
		}
		
		if (theA >= 157.5 || theA <= -157.5) {
			thePath = new Vector3(0,0,-1);
		}
		if (theA  >= -112.5 && theA <= -67.5) {
			thePath = new Vector3(-1,0,0);
		}
		
		return thePath;
	}
	
	Vector3 NormalizeGestureDirection(Vector3 gesture) {
		float theGestureAngle = Vector3.Angle(gesture, Vector3.forward);
		
		
		Vector3 returnVector = Vector3.zero;
		
		
		// The angle is sorted into 22.5-degree sectors giving sixteen approximate directions,
		// mirrored for negative x; an angle of 45 degrees gives (0.7, 0, 0.7).
		if (theGestureAngle < 11.25f) {
			returnVector.z = 1;
		}
		
		if (theGestureAngle >= 11.25f && theGestureAngle <= 33.75f) {
			returnVector.z = 0.9f;
			returnVector.x = 0.3f;
		}
		
		if (theGestureAngle > 33.75f && theGestureAngle < 56.25f) {
			returnVector.z = 0.7f;
			returnVector.x = 0.7f;
		}
		
		if (theGestureAngle >= 56.25f && theGestureAngle <= 78.75) {
			returnVector.z = 0.3f;
			returnVector.x = 0.9f;
		}
		
		if (theGestureAngle > 78.75f && theGestureAngle < 101.25f) {
			returnVector.z = 0;
			returnVector.x = 1;
		}
		
		if (theGestureAngle >= 101.25f && theGestureAngle <= 123.75f) {
			returnVector.z = -0.3f;
			returnVector.x = 0.9f;
		}
		
		if (theGestureAngle > 123.75f && theGestureAngle < 146.25f) {
			returnVector.z = -0.7f;
			returnVector.x = 0.7f;
		}
		
		if (theGestureAngle >= 146.25f && theGestureAngle <= 168.75) {
			returnVector.z = -0.9f;
			returnVector.x = 0.3f;
		}
		
		if (theGestureAngle > 168.75f) {
			returnVector.z = -1;
		}
		
		if (gesture.x < 0) {
			returnVector.x *= -1;
		}
		
		return returnVector;
	}
	
	Vector3 NormalizeGestureDirectionOLD(Vector3 gesture) {
		float theGestureAngle = Vector3.Angle(gesture, Vector3.forward);
		
		
		Vector3 returnVector = Vector3.zero;
		// The same idea with eight directions in 45-degree sectors.
		if (theGestureAngle < 22.5f) {
			returnVector.z = 1;
		}
		
		if (theGestureAngle >= 22.5f && theGestureAngle <= 67.5) {
			returnVector.x = 0.7f;
			returnVector.z = 0.7f;
		}
		
		
		if (theGestureAngle >= 67.5 && theGestureAngle <= 112.5f) {
			returnVector.x = 1;
		}
		
		if (theGestureAngle >= 112.5f && theGestureAngle <= 157.5f) {
			returnVector.x = 0.7f;
			returnVector.z = -0.7f;
		}
		
		if (theGestureAngle > 157.5f) {
			returnVector.z = -1;
		}
		
		if (gesture.x < 0) {
			returnVector.x *= -1;
		}
		
		return returnVector;
	}
	
	Vector3 GetForwardDirection(Vector3 position) {
		
		Vector3 forwardDirection = transform.forward;
		
		// The facing is reduced to its dominant axis as a unit vector; a tie goes to z.
		if (Mathf.Abs(forwardDirection.x) > Mathf.Abs(forwardDirection.z)) {
			
			forwardDirection.z = 0;
			
			if (forwardDirection.x < 0) {
				forwardDirection.x = -1;
			} else {
				forwardDirection.x = 1;
			}
			
		} else {
			forwardDirection.x = 0;
			
			if (forwardDirection.z < 0) {
				forwardDirection.z = -1;
			} else {
				forwardDirection.z = 1;
			}
		}
		
		return forwardDirection;
	}
	
	Vector3 GetPositionDirection(Vector3 position) {
		Vector3 forwardDirection = Vector3.zero;
		
		// Returns the cardinal direction of motion from position to the player; the x sign is
		// flipped when the motion heads toward negative x.
		float angle = Vector3.Angle(transform.position - position, Vector3.forward);
		
		if (angle < 45) {
			forwardDirection.z = 1;
		}
		
		if (angle >= 45 && angle <= 135) {
			forwardDirection.x = 1;
		}
		
		
		if (angle > 135) {
			forwardDirection.z = -1;
		}
		
		if (position.x > transform.position.x) {
			forwardDirection.x *= -1;
		}
		
		return forwardDirection;
	}
	
	
	internal void GotBulletPickup() {
		playerGun.GotBulletPickup();
	}
	
	private void SetAverageSpeed(float theSpeed) {
		averageSpeeds[averageArrayPos] = theSpeed;
		
		averageArrayPos++;
		
		if (averageArrayPos == averageSpeeds.Length) {
			averageArrayPos = 0;
		}
		
		averageSpeedCount++;
		
		if (averageSpeedCount > averageSpeeds.Length) {
			averageSpeedCount = averageSpeeds.Length;
		}
	}
	
	float GetAverageSpeed() {
		// Averages only the filled slots, so after three samples it divides by three; once ten are
		// recorded it covers the whole buffer.
		if (averageSpeedCount == 0) {
			return 0;
		}
		
		float finalSpeed = 0;
		
		for (int i=0;i<averageSpeedCount;i++) {
			finalSpeed += averageSpeeds[i];
		}
		
		finalSpeed /= averageSpeedCount;
		
		return finalSpeed;
	}
	
	void BeginAverageSpeedRecord() {
		averageArrayPos = 0;
		averageSpeedCount = 0;
	}
	
	void UpdateSound() {
		
		// Footsteps run for ten frames after the last walking frame, so short stops do not cut the
		// loop.
		if (audioWalkTimer > 0) {
			audioWalkTimer--;
			
			currentSound = myAudioClips.Footsteps;
		} else {
			currentSound = myAudioClips.None;
		}
		
		
		if (animationState == AnimationState.Walking) {
			audioWalkTimer = 10;
			currentSound = myAudioClips.Footsteps;
		}
		
		
		// The clip starts or stops only on a change, so the loop is not restarted every frame.
		if (currentSound != currentSound0) {
			if (currentSound == myAudioClips.None) {
				if (myAudio.loop) {
					myAudio.Stop();
				}
			}
			
			if (currentSound == myAudioClips.Footsteps) {
				PlayAudio(myAudioClips.Footsteps, true);
			}
		}
		
		
		if (!useGun) {
			// With the ball in hand, the activate sound plays both when aiming starts and when it
			// ends, except on a throw frame.
			if (isPreparingBall && !isPreparingBall0) {
				if (hasBall) {
					if (animationState != AnimationState.Throw) {
						audioControl.PlaySound(AudioAsset.ballActivate, 0.9f, 1f, 0);
						
					}
				}
			}
			
			if (!isPreparingBall && isPreparingBall0) {
				if (hasBall) {
					if (animationState != AnimationState.Throw) {
						audioControl.PlaySound(AudioAsset.ballActivate, 0.9f, 1f, 0);
						
					}
				}
			}
			
			if (hasBall && !hasBall0) {
				if (animationState == AnimationState.ThrowPickup) {
					audioControl.PlaySound(AudioAsset.ballPickup);
				}
			}
			
			
		}
		
		currentSound0 = currentSound;
	}
	
	void PlayAudio(myAudioClips whichAudioClip, bool loop) {
		
		if (whichAudioClip == myAudioClips.None) {
			myAudio.Stop();
			return;
		}
		
		if (whichAudioClip == myAudioClips.Footsteps) {
			
			myAudio.clip = audioFootsteps;
		}
		
		myAudio.loop = loop;
		myAudio.Play();
	}
	
	internal void StopAudio() {
		myAudio.Stop();
	}
	
	internal void InitializeExitState() {
		if (isCloaked) {
			cloakFlopper.Activate();
		}
		SetInput(false);
		StopAudio();
	}
	
	internal void Pause(bool pauseOn) {
		isPaused = pauseOn;
	}
	
	internal void ResetPathPosition() {
		// The stick anchor is moved under the player at ground height and path walking stops.
		gesturePosition = transform.position;
		gesturePosition.y = groundPosition;
		
		pathIsMoving = false;
	}
	
	internal void ResetGesture () {
		// Only gesture style keeps a stick anchor, so other styles return at once.
		if (controlStyle != ControlStyle.Gesture) {
			return;
		}
		
		gestureDirection = Vector3.zero;
		gestureDirection0 = Vector3.zero;
		mouseDown = false;
		mouseDown0 = false;
		
		beginMoving = false;
		
		// Input is re-read without the gesture test; if a finger is still down, the stick is
		// re-anchored under it.
		SetMouseStatus(false);
		
		if (mouseDown) {
			mouseWorldPosition = CreateWorldSpaceVector(mousePosition);
			
			gesturePosition = mouseWorldPosition;
		}
	}
	
	Vector3 CreateWorldSpaceVector(Vector3 screenSpaceVector) {
		// The depth is the camera's height above groundPosition, which lands the point on the
		// walking plane when the camera looks straight down.
		return gameControl.camera.ScreenToWorldPoint(new Vector3(screenSpaceVector.x, screenSpaceVector.y, (Camera.main.transform.position.y) - groundPosition));
	}
	
	internal void RegisterButtonPressed(int touchID, Vector3 pos) {
		
		// The button's position goes through screen space so it matches the touch points compared
		// in CheckButtonTouchIDs.
		Vector3 screenSpace =  Camera.main.WorldToScreenPoint(pos);
		
		
		Vector3 transPos = CreateWorldSpaceVector(screenSpace);
		if (touchID < buttonTouchID.Length) {
		
			buttonTouchID[touchID].SetDisabled(transPos);
		}
		
		// In double-tap style, a button pressed by the movement finger flags that press up and
		// stops movement, and the last tap is cancelled.
		if (rightClickControl == RightClickStyle.DoubleTap) {
			if (touchID == doubleTouchControl.touchFingerID) {
				mouseUpFlag = true;
				disabledStop = true;
			}
			doubleTouchControl.cancelLastTap = true;
		}
	}
	
	internal void UpdateBallAnimObject() {
		// The held ball shows only while aiming with the ball in hand; gun mode always hides it.
		if (!useGun) {
			if (!hasBall) {
				myAnimBall.SetState(false, playerBall.isExplosive, playerBall.isFreeze);
			} else {
				myAnimBall.SetState(isPreparingBall, playerBall.isExplosive, playerBall.isFreeze);
			}
		} else {
			myAnimBall.SetState(false, false, false);
		}
	}
}
