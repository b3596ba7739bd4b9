using UnityEngine;

// for quest tutorials
public enum HelpType
{
	/// <summary>
	/// Each power-up has a Slots entry followed by its own entry.
	/// </summary>
	BallReturnSlots,
	BallReturns,
	MinesSlots,
	Mines,
	FreezesSlots,
	Freezes,
	CloaksSlots,
	Cloaks,
	Overview,
	BuySlots,
}

// cardinal points of the compass
public enum Direction
{
	Up,
	Down,
	Left,
	Right,
}

public enum PrizeTypeList
{
	megacoin,
	burgler,
	mine,
	freeze,
	cloak,
	ballreturn
}

// used for animation
public enum AnimationState
{
	/// <summary>
	/// Null comes first, so default(AnimationState) is Null.
	/// </summary>
	Null,
	Standing,
	Walking,
	ThrowReady,
	ThrowShuffle,
	Throw,
	ThrowLoop,
	ThrowPickup,
	ExitManhole,
	EnterManhole,
	DropMine,
	ThrowWalkF,
	ThrowWalkB,
	ThrowWalkL,
	ThrowWalkR,
}
public enum EnemyAnimationState
{
	/// <summary>
	/// NULL is the default value of a new EnemyAnimationState.
	/// </summary>
	NULL,
	MOVE,
	SHOOT,
	SCAN,
	RESPAWNING,
	RESPAWNWAIT,
	ATTACK,
	TURNLEFT,
	TURNRIGHT,
	HIT,
	MOVEBACK,
	CHANGEDIRECTION,
}

// io level controls types
public enum ControlStyle
{
	Path,				// path controls -- swipe and touch follow finger
	Gesture,			// all swipes so far
	Keyboard,			// keyboard controls
	ScreenRelative,		// distance from finger to charactre -- make an X
}

public enum LevelPurchaseType
{
	level,
	frenzy,
	bonus,
}

// colors
public enum Colors
{
	Red,
	Blue,
	White,
	Yellow,
	Black,
	Green,
	Cyan,
}

// enemy behaviour
public enum EnemyBehaviour
{
	FOLLOWPATH,
	TRACKPLAYER,
	TRACKBALL,
	SHOOTPLAYER,
	SHOOTBALL,
	SHOOTPLAYERALT,
	WAIT,
	SCAN,
	LOST,
	RECOVER,
}

public enum DoorWaypointVolume
{
	Default,
	Full,
	Left,
	Right,
}

// enemy types
public enum EnemyType
{
	/// <summary>
	/// None is last, so default(EnemyType) is Drone, not None.
	/// </summary>
	Drone,
	Seeker,
	Fixed,
	Mobile,
	StageBoss,
	Hunter,
	Plasma,
	Bounce,
	Boss,
	Turret,
	None,
}

public enum EnemyLookTargetMode
{
	SCAN,
	TRACK,
	SPIN,
}

// audio enums
public enum AudioAsset {
	/// <summary>
	/// The numbers are explicit, so a new sound goes at the end with the next number (72) to leave
	/// the existing values unchanged.
	/// </summary>
	music1 = 0,
	musicBoss = 1,
	gotGem = 2,
	gemSpawn = 3,
	tokenSpawn = 4,
	gotToken = 5,
	doorOpen = 6,
	doorClose = 7,
	finishedLevel = 8,
	ballActivate = 9,
	ballThrow = 10,
	ballPickup = 11,
	ballHit = 12,
	ballWarning = 13,
	dogJet = 14,
	buttonFrost = 15,
	buttonBeep = 16,
	mineActivate = 17,
	mineDetonate = 18,
	explosion = 19,
	frostHit = 20,
	frostEscape = 21,
	cloakActivate = 22,
	cloakWarning = 23,
	cloakOff = 24,
	hitNotKilled = 25,
	footStep = 26,
	applause = 27,
	crateSmash = 28,
	ballSwitchOn = 29,
	ballSwitchHit = 30,
	ballSwitchHitOff = 31,
	ballChargeOn = 32,
	ballCharge = 33,
	enemySpawn = 34,
	mazeDoorOpen = 35,
	mazeDoorClose = 36,
	switchActivate = 37,
	electricOn = 38,
	electricZap = 39,
	robotMove = 40,
	robotRotate = 41,
	robotAlert = 42,
	robotLostPlayer = 43,
	robotLostPlayer1 = 44,
	robotLostPlayer2 = 45,
	robotEngineHum = 46,
	bullet = 47,
	stageBossPlatform = 48,
	plasmaShot = 49,
	plasmaHit = 50,
	laserOn = 51,
	laserWarning = 52,
	manHoleSelect = 53,
	manHoleEnter = 54,
	manHoleExit = 55,
	robotBounceStart = 56,
	robotBounceHit = 57,
	buttonClick = 58,
	switchLevels = 59,
	spinFail = 60,
	spinBurgler = 61,
	gotCoin = 62,
	dryFire = 63,
	reload = 64,
	gotStar = 65,
	starClick = 66,
	exitMenu = 67,
	purchaseUpgrade = 68,
	prizeReveal = 69,
	bonusUnlock = 70,
	showInfoText = 71,
}

public enum Character
{
	Chuck,
	Vitelli,
	Odd,
	Audrey,
}

public enum LaserActivationStyle
{
	Invert,
	UseParentTriggerState,
	Cascade,
}

// player ball state
public enum PlayerBallState
{
	/// <summary>
	/// On is the default value.
	/// </summary>
	On,
	Explosive,
}

// power up hints enum tab
public enum PowerupTab
{
	Overview,
	Ball,
	Freeze,
	Cloak,
	Mines,
}

// used to store where button presses are on screen
public struct DoubleTest
{
	public bool	isOn;
	/// <summary>
	/// Holds the previous frame's isOn, so comparing the two finds a press or release edge.
	/// </summary>
	public bool	isOn0;
	public float	touchTimeOn;
	public float	touchTimeOff;
}

// used to move cahracter faces
public enum FacePosition
{
	Smiling,
	Scared,
	Angry,
}

// gui custom controls
public enum GUICustomControl
{
	Button,
	Toolbar,
	ScrollArea,
}
