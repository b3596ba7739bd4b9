using UnityEngine;

/// <summary>
/// Channel roles come from child AudioSource order: 0 ambience, 1 music, 2 applause, 3 and up a
/// rotating effects pool, so at least four child sources are needed.
/// </summary>
public class AudioControl : MonoBehaviour {
	
	/*
		Overview: Data and functions for dealing with audio
			- maintains and manages soundOn value that can be toggled by player
	*/
	
	#region Variables
	
	#region Sounds
	
	// music
	public AudioClip music1; // 00 track 1
	public AudioClip musicBoss; // 05 track 5
	
	// ball
	public AudioClip gotGem; // 01 success sound
	public AudioClip gotCoin; // 01 success sound
	
	// door
	public AudioClip outsideAmbience; // 04 traffic and rain
	public AudioClip gemSpawn; // 07 scifi happy sound
	public AudioClip tokenSpawn; // 07 scifi happy sound
	public AudioClip gotToken; // 07 scifi happy sound
	public AudioClip doorOpen;// 0f door open
	public AudioClip doorClose;// 10 door close
	public AudioClip finishedLevel; // 12 fanfare
	public AudioClip ballActivate;// 13 ball activate
	public AudioClip ballThrow;// 15 ballThrow
	public AudioClip ballPickup;// 16 ballPickup
	public AudioClip ballHit;// 19 ballHit
	public AudioClip ballWarning;// 17 ballWarning
	public AudioClip dogJet;// 1a dogJet
	public AudioClip buttonFrost;// 1c buttonFrost
	public AudioClip buttonBeep; // 1d buttonBeep
	public AudioClip mineActivate;// 1e mineActivate
	public AudioClip mineDetonate;// 1f mineDetonate
	
	public AudioClip explosion1;// 20 explosion 1
	public AudioClip explosion2;// 21 explosion 2
	
	public AudioClip frostHit;// 23 frostHit
	public AudioClip frostEscape; // 24frostHitNotKilled
	
	public AudioClip cloakActivate; // 26 cloakActivate
	public AudioClip cloakWarning; // 28 cloak warning
	public AudioClip cloakOff;// 28 cloak off
	
	public AudioClip hitNotKilled;// 2b hit not killed
	
	public AudioClip footStep;// 30 footstep
	
	public AudioClip crateSmash; // 2d crateSmash
	
	public AudioClip applause1; // 2e applause 1
	public AudioClip applause2; // 2e applause 2
	public AudioClip applause3; // 2e applause 3
	public AudioClip applauseLong; // 35 long applause
	
	// ball switch
	public AudioClip ballSwitchOn; // 12 success
	public AudioClip ballSwitchHit; // 36 ballswitch hit on
	public AudioClip ballSwitchHitOff; // 37 ballswitch hit off
	public AudioClip ballCharge;// 13 ball activate
	public AudioClip ballChargeOn;// 40 door close
	
	public AudioClip enemySpawn;// 37 triangle alert
	public AudioClip mazeDoorOpen;// 3e laser beam
	public AudioClip mazeDoorClose;// 3f laser negative
	public AudioClip switchActivate;// 38 blip01
	
	// electric wall
	public AudioClip electricOn; // 42 elecric wall on
	public AudioClip electricZap;// 43 elecric wall zap
	
	// gun mod 2
	public AudioClip robotMove1; // 44 approach 1
	public AudioClip robotMove2; // 45 approach 2
	public AudioClip robotRotate1; // 46 alt 1
	public AudioClip robotRotate2; // 47 alt 2
	public AudioClip robotRotate3; // 48 alt 3
	public AudioClip robotLostPlayer1; // 4e alt low 1
	public AudioClip robotLostPlayer2; // 4f lostPlayerLow
	public AudioClip robotAlert; // 49 classic spaceship
	public AudioClip robotEngineHum; // 50 robot hummmmm
	
	// gun mod 1
	public AudioClip bullet1; // 52 bullet1
	
	public AudioClip bullet2;// 53 bullet2
	public AudioClip bullet3;// 54 bullet3
	public AudioClip bullet4;// 55 bullet4
	public AudioClip stageBossPlatform; // 51 stageBossPlatform
	public AudioClip plasmaShot;// 57 plasmaShot
	public AudioClip plasmaHit;// 58 plasmaHit
	public AudioClip laserOn;// 38 question on
	public AudioClip laserWarning;// 39 question off
	public AudioClip manHoleSelect; // 5b manHolesSelect
	public AudioClip manHoleExit; // 5c manHolesLift
	public AudioClip manHoleEnter; // 5d manHoleEnter
	public AudioClip robotBounceHit;// 5e robot Bounce Hit
	public AudioClip robotBounceStart;// 5f robot Bounce Start
	
	public AudioClip buttonClick; // 60 general button click
	public AudioClip switchLevels; // 60 general button click 
	public AudioClip spinFail; // 6b spin the wheel fail
	public AudioClip spinBurgler; // 6c spin the wheel burgler
	public AudioClip dryFire; // 6d dry fire gun
	public AudioClip reload; // 6e reload gun
	
	// for Shop screens
	public AudioClip gotStar; // 6a press star, same as 01 for ball, success sound
	public AudioClip starClick;// 69 general button click
	public AudioClip exitMenu; //63 ball switch descending
	public AudioClip purchaseUpgrade; // 6b purchase upgrade
	public AudioClip prizeReveal; // 6c purchase upgrade
	
	public AudioClip bonusUnlock; // 64 alert on
	public AudioClip showInfoText; // 54 statistic count up
	#endregion
	
	#region Data
	
	/// <summary>
	/// Read from PlayerPrefs "SoundOn" once, in Init.
	/// </summary>
	internal bool soundOn;
	
	private bool isInitialized;
	
	// audio sources
	private AudioSource[] audioSource;
	/// <summary>
	/// Index of the effects channel used last; PlaySound advances it before playing.
	/// </summary>
	private int currentAudioSource;
	private int totalAudioSources;
	
	/// <summary>
	/// Seconds left before timed music drops to its quiet level.
	/// </summary>
	private float musicVolumeTimer;
	
	#endregion
	
	#endregion
	
	#region Init
	
	/*
		Function: Init
			o Initializes the following
			o Setups any data related to proper functionality
				- soundOn data properly if doesn't already exist
				- Maintain PersistentData values by having GameObject that houses this script
				- maintain isInitialized values
	*/
	
	internal void Init() {
		
		// only initialize once
		if( isInitialized ) {
			// Later calls keep the first prefs read and the first set of collected sources.
			return;	
		}
		
		// check if soundOn data exists
		if( !PlayerPrefs.HasKey( "SoundOn" ) ) {
			// A first run defaults to sound on.
			PlayerPrefs.SetInt( "SoundOn", 1 );
		}
		
		// set correct bool value
		if( PlayerPrefs.GetInt( "SoundOn" ) == 1 ) {
			soundOn = true;
			// Sound on means half listener volume, not full; SetSoundState uses the same 0.5.
			AudioListener.volume = 0.5f;
		}
		else {
			soundOn = false;
			AudioListener.volume = 0.0f;
		}
		
		// setup audio sources
		currentAudioSource = 3;
		// Child order fixes which source is ambience, music and applause.
		audioSource = GetComponentsInChildren<AudioSource>();
		totalAudioSources = audioSource.Length;
		
		isInitialized = true;
		// Kept across scene loads, so the same channels serve every level.
		DontDestroyOnLoad( gameObject );
	}
	
	/// <summary>
	/// Restarts the looping ambience from its start on every call.
	/// </summary>
	internal void PlayAmbience() {
		
		audioSource[ 0 ].volume = 1.0f;
		audioSource[ 0 ].clip = outsideAmbience;
		audioSource[ 0 ].loop = true;
		audioSource[ 0 ].Play();
	}
	
	internal void InitNewLevel() {
		
		PlayAmbience();
		PlayApplause( false );
	}
	
	/// <summary>
	/// Channel 2 is applause only; a new applause cuts off the one playing.
	/// </summary>
	internal void PlayApplause( bool isLong ) {
		
		audioSource[ 2 ].volume = 1.0f;
		if( !isLong ) {
			// pick applause sound to play
			int choice = UnityEngine.Random.Range( 0, 3 );
			if( choice == 0 ) {
				audioSource[ 2 ].clip = applause1;
			}
			if( choice == 1 ) {
				audioSource[ 2 ].clip = applause2;
			}
			if( choice == 2 ) {
				audioSource[ 2 ].clip = applause3;
			}
			
		audioSource[ 2 ].Play();
		}
		else {
			// play long applause
			audioSource[ 2 ].clip = applauseLong;
			audioSource[ 2 ].Play();
		}
	}
	
	/// <summary>
	/// The rotate timer must tick before the early return, or rotate sounds would stay blocked
	/// whenever no timed music runs.
	/// </summary>
	private void Update() {
		
		// robot rotate timer
		if( robotRotateTimer > 0.0f ) {
			robotRotateTimer -= Time.deltaTime;	
		}
		
		if( !timeMusicVolume ) {
			return;
		}
		
		// normal volume timer
		if( musicVolumeTimer > 0.0f ) {
			musicVolumeTimer -= Time.deltaTime;
			if( musicVolumeTimer <= 0.0f ) {
				// After 1.6 seconds the music drops from 0.75 to 0.15; this fires once, as the
				// timer then stays at or below zero.
				audioSource[ 1 ].volume = 0.15f;
			}
		}
	}
	
	#region Music properties
	
	private bool timeMusicVolume;
	/// <summary>
	/// Remembers that the boss track is on, so a later plain music request replaces it instead of
	/// returning early.
	/// </summary>
	private bool playBossMusic;
	private float robotRotateTimer;
	#endregion
	
	#region Methods
	
	internal void PlayMusic( bool timeVolume ) {
		
		PlayMusic( timeVolume, false );
	}
	
	/// <summary>
	/// Drives channel 1 only.
	/// </summary>
	internal void PlayMusic( bool timeVolume, bool bossMusic ) {
		
		timeMusicVolume = timeVolume;
		
		// A plain untimed request while normal music already plays keeps the track going without
		// restarting it.
		if( audioSource[ 1 ].isPlaying && !timeVolume && !bossMusic && !playBossMusic ) {
			return;
		}
		else {
			playBossMusic = bossMusic;
		}
		
		if( playBossMusic ) {
			
			audioSource[ 1 ].clip = musicBoss;
			audioSource[ 1 ].loop = true;
			audioSource[ 1 ].Play();
			audioSource[ 1 ].volume = 0.50f;
			
			// Boss music never takes the timed drop to the quiet level.
			timeMusicVolume = false;
			return;
		}
		
		// no timed volume, play at normal volume
		if( !timeVolume ) {
			audioSource[ 1 ].clip = music1;
			audioSource[ 1 ].loop = true;
			audioSource[ 1 ].Play();
			audioSource[ 1 ].volume = 0.75f;
				
			return;
		}
		
		// start time volume, start timer
		audioSource[ 1 ].clip = music1;
		audioSource[ 1 ].loop = true;
		audioSource[ 1 ].Play();
		audioSource[ 1 ].volume = 0.75f;
		// Starts loud, and Update lowers it to 0.15 after this many seconds.
		musicVolumeTimer = 1.6f;
	}
	
	/// <summary>
	/// If the timer from a timed PlayMusic is still counting, Update will still lower the volume
	/// when it runs out.
	/// </summary>
	internal void MusicLoud() {
		
		audioSource[ 1 ].volume = 0.75f;
	}
	#endregion
	
	#region New Method
	
	/// <summary>
	/// Full volume, normal pitch, priority 0, so the next effects channel is always taken.
	/// </summary>
	internal void PlaySound( AudioAsset whichAudioClip ) {
		
		PlaySound( whichAudioClip, 1.0f, 1.0f, 0 );
	}
		
	/// <summary>
	/// At most one robot rotate sound per 1.5 seconds.
	/// </summary>
	private const float robotRotateTime = 1.5f;
		
	internal void PlaySound( AudioAsset whichAudioClip, float volume, float pitch, int priority ) {
		
		#region Setup
		// This check runs before the channel advances, so a throttled rotate sound uses no
		// channel.
		if( whichAudioClip == AudioAsset.robotRotate ) {
			if( robotRotateTimer > 0.0f ) {
				return;
			}
			else {
				robotRotateTimer = robotRotateTime;
			}
		}
		
		// get audioclip data
		AudioClip audioClip = GetAudioClip( whichAudioClip );
		
		// choose audio source to play
		currentAudioSource++;
		// Wraps within the effects pool: with 6 sources the channels go 4, 5, 3, 4, 5 and so on.
		if( currentAudioSource == totalAudioSources ) {
			currentAudioSource = 3; // skip background Ambience, music and applause	
		}
		
		// priority of -1 means they are wanting to have two of these sounds overlapped, as opposed to just "stomping" it
		if( priority == -1 && audioSource[ currentAudioSource ].isPlaying
			&& audioClip != audioSource[ currentAudioSource ].clip ) {
			return;
		}
		
		// setup data
		audioSource[ currentAudioSource ].clip = audioClip;
		audioSource[ currentAudioSource ].volume = volume;
		audioSource[ currentAudioSource ].pitch = pitch;
		
		// play
		audioSource[ currentAudioSource ].Play();
		#endregion
	}
	
	/// <summary>
	/// Maps each asset value to its inspector clip; some values pick one of several clips at
	/// random. A value with no branch here yields null.
	/// </summary>
	private AudioClip GetAudioClip( AudioAsset whichAudioClip ) {
		
		if( whichAudioClip == AudioAsset.gotGem ) {
			
			return gotGem;
		}
		
		if( whichAudioClip == AudioAsset.gotCoin ) {
			
			return gotCoin;
		}
		
		if( whichAudioClip == AudioAsset.gemSpawn ) {
			
			return gemSpawn;
		}
		
		if( whichAudioClip == AudioAsset.tokenSpawn ) {
			
			return tokenSpawn;
		}
		
		if( whichAudioClip == AudioAsset.gotToken ) {
			
			return gotToken;
		}
		
		if( whichAudioClip == AudioAsset.doorOpen ) {
			
			return doorOpen;
		}
		
		if( whichAudioClip == AudioAsset.doorClose ) {
			
			return doorClose;
		}
		
		if( whichAudioClip == AudioAsset.finishedLevel ) {
			
			return finishedLevel;
		}
		
		if( whichAudioClip == AudioAsset.ballActivate ) {
			
			return ballActivate;
		}
		
		if( whichAudioClip == AudioAsset.ballThrow ) {
			
			return ballThrow;
		}
		
		if( whichAudioClip == AudioAsset.ballPickup ) {
			
			return ballPickup;
		}
		
		if( whichAudioClip == AudioAsset.ballHit ) {
			
			return ballHit;
		}
		
		if( whichAudioClip == AudioAsset.ballWarning ) {
			
			return ballWarning;
		}
		
		if( whichAudioClip == AudioAsset.dogJet ) {
			
			return dogJet;
		}
		
		if( whichAudioClip == AudioAsset.buttonFrost ) {
			
			return buttonFrost;
		}
		
		if( whichAudioClip == AudioAsset.buttonBeep ) {
			
			return buttonBeep;	
		}
		
		if( whichAudioClip == AudioAsset.mineActivate ) {
			
			return mineActivate;
		}
		
		if( whichAudioClip == AudioAsset.mineDetonate ) {
			
			return mineDetonate;
		}
		
		if( whichAudioClip == AudioAsset.explosion ) {
			
			// Range is exclusive at the top, so 0 or 1, an even split between the two clips.
			int index = Random.Range( 0, 2 );
			if( index == 0 ) {
				return explosion1;
			}
			else {
				return explosion2;
			}
		}
		
		if( whichAudioClip == AudioAsset.frostHit ) {
			
			return frostHit;
		}
		
		if( whichAudioClip == AudioAsset.frostEscape ) {
			
			return frostEscape;
		}
		
		if( whichAudioClip == AudioAsset.cloakActivate ) {
			
			return cloakActivate;
		}
		
		if( whichAudioClip == AudioAsset.cloakOff ) {
			
			return cloakOff;
		}
		
		if( whichAudioClip == AudioAsset.cloakWarning ) {
			
			return cloakWarning;
		}
		
		if( whichAudioClip == AudioAsset.hitNotKilled ) {
			
			return hitNotKilled;
		}
		
		if( whichAudioClip == AudioAsset.footStep ) {
			
			return footStep;
		}
		
		if( whichAudioClip == AudioAsset.crateSmash ) {
			
			return crateSmash;
		}
		
		if( whichAudioClip == AudioAsset.ballSwitchOn ) {
			
			return ballSwitchOn;
		}
		
		if( whichAudioClip == AudioAsset.ballSwitchHit ) {
			
			return ballSwitchHit;
		}
		
		if( whichAudioClip == AudioAsset.ballSwitchHitOff ) {
			
			return ballSwitchHitOff;
		}
		
		if( whichAudioClip == AudioAsset.ballCharge ) {
			
			return ballCharge;
		}
		
		if( whichAudioClip == AudioAsset.ballChargeOn ) {
			
			return ballChargeOn;
		}
		
		if( whichAudioClip == AudioAsset.enemySpawn ) {
			
			return enemySpawn;
		}
		
		if( whichAudioClip == AudioAsset.mazeDoorOpen ) {
			
			return mazeDoorOpen;
		}
		
		if( whichAudioClip == AudioAsset.mazeDoorClose ) {
			
			return mazeDoorClose;
		}
		
		if( whichAudioClip == AudioAsset.switchActivate ) {
			
			return switchActivate;
		}
		
		if( whichAudioClip == AudioAsset.electricOn ) {
			
			return electricOn;
		}
		
		if( whichAudioClip == AudioAsset.electricZap ) {
			
			return electricZap;
		}
		
		if( whichAudioClip == AudioAsset.robotAlert ) {
			
			return robotAlert;
		}
		
		if( whichAudioClip == AudioAsset.robotMove ) {
			
			int index = Random.Range( 0, 2 );
			if( index == 0 ) {
				return robotMove1;
			}
			else {
				return robotMove2;
			}
		}
		
		if( whichAudioClip == AudioAsset.robotRotate ) {
			
			// 0, 1 or 2 picks one of three rotate clips.
			int index = Random.Range( 0, 3 );
			if( index == 0 ) {
				return robotRotate1;
			}
			else if( index == 1 ) {
				return robotRotate2;	
			}
			else {
				return robotRotate3;
			}
		}
		
		if( whichAudioClip == AudioAsset.robotLostPlayer ) {
			int index = Random.Range( 0, 2 );
			if( index == 0 ) {
				return robotLostPlayer1;
			}
			else {
				return robotLostPlayer2;	
			}
		}
		
		if( whichAudioClip == AudioAsset.bullet ) {
			// 0 to 3 picks one of four bullet clips.
			int index = Random.Range( 0, 4 );
			if( index == 0 ) {
				return bullet1;
			}
			else if( index == 1 ) {
				return bullet2;	
			}
			else if( index == 2 ) {
				return bullet3;	
			}
			else {
				return bullet4;	
			}
		}
		
		if( whichAudioClip == AudioAsset.robotEngineHum ) {
			
			return robotEngineHum;
		}
		
		if( whichAudioClip == AudioAsset.stageBossPlatform ) {
			
			return stageBossPlatform;
		}
		
		// These two values give a fixed clip, unlike robotLostPlayer, which picks either at
		// random.
		if( whichAudioClip == AudioAsset.robotLostPlayer1 ) {
			
			return robotLostPlayer1;
		}
		
		if( whichAudioClip == AudioAsset.robotLostPlayer2 ) {
			
			return robotLostPlayer2;
		}
		
		if( whichAudioClip == AudioAsset.plasmaShot ) {
			
			return plasmaShot;	
		}
		
		if( whichAudioClip == AudioAsset.plasmaHit ) {
			
			return plasmaHit;	
		}
		
		if( whichAudioClip == AudioAsset.laserOn ) {
			
			return laserOn;
		}
		
		if( whichAudioClip == AudioAsset.laserWarning ) {
			
			return laserWarning;	
		}
		
		if( whichAudioClip == AudioAsset.manHoleEnter ) {
			
			return manHoleEnter;	
		}
		
		if( whichAudioClip == AudioAsset.manHoleExit ) {
			
			return manHoleExit;	
		}
		
		if( whichAudioClip == AudioAsset.manHoleSelect ) {
			
			return manHoleSelect;	
		}
		
		if( whichAudioClip == AudioAsset.robotBounceHit ) {
			
			return robotBounceHit;	
		}
		
		if( whichAudioClip == AudioAsset.robotBounceStart ) {
			
			return robotBounceStart;	
		}
		
		if( whichAudioClip == AudioAsset.buttonClick ) {
			
			return buttonClick;	
		}
		
		if( whichAudioClip == AudioAsset.switchLevels ) {
			
			return switchLevels;	
		}
		
		if( whichAudioClip == AudioAsset.spinFail ) {
			
			return spinFail;	
		}
		
		if( whichAudioClip == AudioAsset.spinBurgler ) {
			
			return spinBurgler;	
		}
		
		if( whichAudioClip == AudioAsset.dryFire ) {
			
			return dryFire;	
		}
		
		if( whichAudioClip == AudioAsset.reload ) {
			
			return reload;	
		}
		
		if( whichAudioClip == AudioAsset.gotStar ) {
			
			return gotStar;	
		}
		
		if( whichAudioClip == AudioAsset.starClick ) {
			
			return starClick;	
		}
		
		if( whichAudioClip == AudioAsset.exitMenu ) {
			
			return exitMenu;	
		}
		
		if( whichAudioClip == AudioAsset.purchaseUpgrade ) {
			
			return purchaseUpgrade;	
		}
		
		if( whichAudioClip == AudioAsset.prizeReveal ) {
			
			return prizeReveal;	
		}
		
		if( whichAudioClip == AudioAsset.bonusUnlock ) {
			
			return bonusUnlock;
		}
		
		if ( whichAudioClip == AudioAsset.showInfoText ) {
			return showInfoText;
		}
		return null;
	}
	
	#endregion
	#region Sound Settings
	/// <summary>
	/// Saves the choice so Init restores it on the next launch.
	/// </summary>
	internal void SetSoundState( bool on ) {
		
		if( on ) {
			// Must match the 0.5 used in Init so on sounds the same before and after a restart.
			AudioListener.volume = 0.5f;
			PlayerPrefs.SetInt( "SoundOn", 1 );
		}
		else {
			AudioListener.volume = 0.0f;
			PlayerPrefs.SetInt( "SoundOn", 0 );
		}
	}
	#endregion
	#endregion
}
