/*
 * Runs an in-game options menu with immediate-mode GUI, and also polls the player's rebindable
 * controls each frame. Init sizes parallel per-action arrays from InputManager's description list,
 * then loads the bindings from PlayerPrefs or writes defaults there first. It also reads the iOS
 * settings, graphics state and resolution list, and builds the gamepad navigation maps. While the
 * menu is closed, Update turns the primary and alternate keys and joystick axes into per-frame
 * isInput, isInputDown and isInputUp flags. While it is open, OnGUI picks one screen from a chain
 * of state flags and draws it on a 1600x900 virtual canvas scaled by GetMatrix. Rebinding, closing
 * the menu and resetting defaults write bindings back through the same "*"-separated PlayerPrefs
 * strings.
 */
using UnityEngine;
using System.Collections.Generic;

public class InputManagerOptions : ObjectBase {
	
	/// <summary>
	/// Chooses the mode. While false, Update polls bindings into the isInput arrays. While true,
	/// polling stops and OnGUI draws the menu.
	/// </summary>
	private bool menuOn;
	
	private bool drawFacebook;
	public Texture2D inputManagerLogo;
	public Texture2D inputManagerLogoIOS;
	public Texture2D areYouSureLogo;
	public Texture2D resolutionLogo;
	public Texture2D aboutTitle;
	public Texture2D controllerLayout;
	
	//iOS
	public Texture2D soundOnTexture;
	public Texture2D soundOffTexture;
	/// <summary>
	/// Each pair holds the working value and the last value handled. The draw code persists and
	/// plays a sound only when the two differ, then copies the working value over the "0" copy.
	/// </summary>
	private int IOStouchPadOn = 0;
	private int IOStouchPadOn0 = 0;
	private int IOScontrolStyle = 0;
	private int IOScontrolStyle0 = 0;
	private int IOSthrowStyle = 0;
	private int IOSthrowStyle0 = 0;
	public Texture2D touchPadOnTexture;
	public Texture2D touchPadOffTexture;
		
	//socialstuff
	public Texture2D facebookButton;
	public Texture2D facebookLogo;
	public Texture2D leftTrigger;
	public Texture2D rightTrigger;
		
	public float Boxes_Y = 300;
	public float BoxesMargin_Y = 30;
	public int DescriptionSize = 40;
	public int buttonSize = 40;
	
	public float resetbuttonLocY = 600;
	
		/// <summary>
		/// One entry per action. Its length fixes the size of every per-action array below and the
		/// number of fields in each saved string.
		/// </summary>
		private string[] DescriptionString;
		/// <summary>
		/// Primary and alternate bound key per action. A value of 0 (KeyCode.None) means the slot
		/// is unbound.
		/// </summary>
		internal KeyCode[] inputKey;
		internal KeyCode[] inputKey2;
	private KeyCode[] default_inputKeys;
	private KeyCode[] alt_default_inputKeys;
	
	public bool mouseAxisOn = false;
	public bool mouseButtonsOn = true;
	public bool allowDuplicates = false;
	
	/// <summary>
	/// Capture flags for the primary and alternate columns. At most one is set at a time, because
	/// arming a cell first calls ResetInputBools. The armed cell takes the next key event.
	/// </summary>
	private bool[] inputBool;
	private bool[] inputBool2;
	/// <summary>
	/// Display labels for the bound keys, saved as their own strings so the menu does not rebuild
	/// them from the KeyCodes.
	/// </summary>
	private string[] inputString;
	private string[] inputString2;
	/// <summary>
	/// joystickActive/joystickString hold the axis name bound to an action. The string "#" means no
	/// axis, and joystickActive is derived from that in loadConfig.
	/// </summary>
	[HideInInspector]
	public bool[] joystickActive;
	[HideInInspector]
	public bool[] joystickActive2;
	[HideInInspector]
	public string[] joystickString;
	[HideInInspector]
	public string[] joystickString2;
	
	//temps
	private bool[] tempjoy1;
	/// <summary>
	/// Edge-detection latches for axes, which have no built-in down/up events. tempjoy1 true means
	/// a push past the threshold may still fire isInputDown. tempjoy2 true means the axis is
	/// counted as held, so dropping below 0.1 fires isInputUp.
	/// </summary>
	private bool[] tempjoy2;
	
	/// <summary>
	/// Public per-action results written by inputSetBools: held this frame, pressed this frame,
	/// released this frame.
	/// </summary>
	[HideInInspector]
	public bool[] isInput;
	[HideInInspector]
	public bool[] isInputDown;
	[HideInInspector]
	public bool[] isInputUp;
	
	private int tempLength;
	
	private string tempkeyPressed = string.Empty;
	
	/// <summary>
	/// A snapshot of the scene's audio sources taken in Init. audioPlaying marks which of them
	/// SetMenuState replays when the menu closes.
	/// </summary>
	private AudioSource[] allAudio;
	private bool[] audioPlaying;
	
	private OptionsControl2 optionsControl;
	private AudioControl audioControl;
	private TransitionWipe fadePlane;
	
	private bool soundOn;
	
	internal bool confirmationOn = false;
	
	private bool drawIOSButtons = false;
	
	public GUIStyle smallText;
	
	private bool drawEULA;
	private bool drawIOSControls;
	
	/// <summary>
	/// The skin actually used for drawing, chosen in Init. skin is the default and IosSkin replaces
	/// it outside the editor.
	/// </summary>
	private GUISkin OurSkin;
	public GUISkin skin;
	public GUISkin IosSkin;
	public GUISkin facebookSkin;
	
	protected SocialControl socialControl;
	
	/// <summary>
	/// isRestoring shows the waiting screen. drawRestoredPurchases shows the result screen. Both
	/// outrank the normal menu in OnGUI.
	/// </summary>
	internal bool isRestoring = false;
	public Texture2D[] loadingCircle;
	private int loadingCirclePos = 0;
	private float loadingCircleTime = 0;
	
	public Texture2D buttonRestore;
	internal bool drawRestoredPurchases = false;
	
		/// <summary>
		/// Must run before Update or OnGUI touch the per-action arrays, which stay null until this
		/// allocates them. The steps run in order: allocate, make sure valid saved bindings exist,
		/// load them, seed latches, then fetch scene objects, iOS prefs, graphics state and
		/// controller maps.
		/// </summary>
		internal void Init() {
		    OurSkin = skin;

			//iOS
			if( !IsEditor() ) {
				drawIOSButtons = true;
				OurSkin = IosSkin;
			}
			
			// Every array sized below uses this length, so adding or removing an action changes
			// the saved KeyLength and forces ResetDefaults on the next Init.
			DescriptionString = InputManager.GetDefaultDescriptions();
			
			inputBool = new bool[DescriptionString.Length];
			inputString = new string[DescriptionString.Length];
			inputKey = new KeyCode[DescriptionString.Length];
			joystickActive = new bool[DescriptionString.Length];
			joystickString = new string[DescriptionString.Length];
			
			inputBool2 = new bool[DescriptionString.Length];
			inputString2 = new string[DescriptionString.Length];
			inputKey2 = new KeyCode[DescriptionString.Length];
			joystickActive2 = new bool[DescriptionString.Length];
			joystickString2 = new string[DescriptionString.Length];
			isInput = new bool[DescriptionString.Length];
			isInputDown = new bool[DescriptionString.Length];
			isInputUp = new bool[DescriptionString.Length];

			// KeyLength is the action count written by saveInputs or ResetDefaults. A missing key
			// reads as 0, which never equals a non-empty description list.
			tempLength = PlayerPrefs.GetInt("KeyLength");
			
			tempjoy1 = new bool[DescriptionString.Length];
			tempjoy2 = new bool[DescriptionString.Length];

			// Writes defaults when either key list is missing or was saved with a different action
			// count. They must be written before KeyLength is read again below, because
			// ResetDefaults stores KeyLength.
			if( !PlayerPrefs.HasKey("KeyCodes") || !PlayerPrefs.HasKey("KeyCodes2") || tempLength != DescriptionString.Length )
				ResetDefaults();
					
			// KeyLength is read again because ResetDefaults may just have rewritten it. Loading
			// only runs when the stored count matches, so loadConfig's indexed reads line up with
			// the action list.
			tempLength = PlayerPrefs.GetInt("KeyLength");
		
			if( PlayerPrefs.HasKey("KeyCodes") && tempLength == DescriptionString.Length ) {
				loadConfig();
			}
			
			// Starts every action released. tempjoy1 starts true so the first full axis push can
			// report a down edge.
			for( int i=0; i<DescriptionString.Length; i++ ) {
				isInput[i] = false;
				isInputDown[i] = false;
				isInputUp[i] = false;
				tempjoy1[i] = true;
				tempjoy2[i] = false;
			}
			
			// Captured once here, so sources created later are not among those SetMenuState
			// replays.
			allAudio = FindObjectsOfType( typeof(AudioSource) ) as AudioSource[];
			audioPlaying = new bool[allAudio.Length];
			optionsControl = Camera.main.GetComponent<OptionsControl2>();
			audioControl = optionsControl.GetAudioControl();
			soundOn = audioControl.soundOn;
			
			fadePlane = optionsControl.fadePlane;
			
			//iOS
			IOStouchPadOn = PlayerPrefs.GetInt("IOStouchPadOn");
			// Each iOS setting is copied into its "0" twin so the draw code persists and plays a
			// sound only on a real change. Missing keys read as 0: dpad on, dynamic movement,
			// double-tap throw.
			IOStouchPadOn0 = IOStouchPadOn;
			
			IOScontrolStyle = PlayerPrefs.GetInt("IOScontrolStyle");
			IOScontrolStyle0 = IOScontrolStyle;
			
			IOSthrowStyle = PlayerPrefs.GetInt("IOSthrowStyle");
			IOSthrowStyle0 = IOSthrowStyle;
			
			// Reuses an existing SocialControl object, else instantiates the prefab from
			// Resources. The clone is renamed because Instantiate appends "(Clone)", and later
			// Find calls by name would otherwise miss it.
			GameObject socialControlObj = GameObject.Find("SocialControl");
			
			if( !socialControlObj ) {
				socialControlObj = Instantiate( Resources.Load("SocialControl") ) as GameObject;
				socialControlObj.name = "SocialControl";
			}
			
			socialControl = socialControlObj.GetComponent<SocialControl>();
			socialControl.TestLoggedIn();

			//graphics tab
  			qualitySetting = QualitySettings.GetQualityLevel();
			antiAliasing = PlayerPrefs.GetInt("AliasOff");
			antiAliasing0 = antiAliasing;
			
			//grab screen config
			currentResolution = 0;
			// Builds one "width x height" label per supported resolution. currentResolution
			// becomes the last index whose size matches the camera's reported screen size, or
			// stays 0 when none matches.
			resolutionList = new string[Screen.resolutions.Length];
			for( int i=0; i<resolutionList.Length; i++ ) {
				resolutionList[i] = Screen.resolutions[i].width+" x "+Screen.resolutions[i].height;
					
				//get current res
				if( Screen.resolutions[i].width == Camera.main.GetScreenWidth() && Screen.resolutions[i].height == Camera.main.GetScreenHeight() ) {
					// No break is taken, so if the list holds duplicate sizes, the later index
					// wins.
					currentResolution = i;	
				}
			}
						
			
			//create controller mappings
			CreateControllerMappings();
		}
		
	public float analogFeel_gravity = 0.2f;
	public float analogFeel_sensitivity = 0.8f;
	[HideInInspector]
	public float analogFeel_up;
	[HideInInspector]
	public float analogFeel_down;
	[HideInInspector]
	public float analogFeel_left;
	[HideInInspector]
	public float analogFeel_right;
	[HideInInspector]
	public float analogFeel_jump;
	
	/// <summary>
	/// Closing replays the flagged audio sources and saves the bindings, so any rebinding is
	/// persisted even if it was not saved yet. Opening only clears the capture flags, so no key
	/// cell is left waiting for input.
	/// </summary>
	internal void SetMenuState( bool on ) {
		if( !on ) {
			//play all audio
			for( int i=0; i<allAudio.Length; i++ ) {
				if( audioPlaying[i] ) allAudio[i].Play();
			}
			
			menuOn = false;
			saveInputs();
		} else {
			// Without this, a cell armed in a previous session would grab the first key pressed
			// after reopening.
			ResetInputBools();
			menuOn = true;
		}
	}
	
	/// <summary>
	/// Shown after a successful restore until DONE is pressed, which clears the flag and lets OnGUI
	/// fall through to the menu.
	/// </summary>
	private void DrawRestoredPurchases() {
		BoxesMargin_Y = 45;
		GUI.matrix = GetMatrix();
		GUI.skin = OurSkin;
		
		//box
		float boxx = 1100;
		float boxy = 820;
		// Centres the box on the 1600x900 canvas. With boxx 1100, boxLeft is (1600-1100)/2 = 250
		// and boxTop is (900-820)/2 = 40.
		float boxLeft = (1600-boxx)/2;
		float boxTop = (900-boxy)/2;
		GUI.Box( new Rect(boxLeft,boxTop, boxx, boxy), string.Empty );
		
		//logo
		GUI.DrawTexture( new Rect( 800-(inputManagerLogoIOS.width/2), 130, inputManagerLogoIOS.width, inputManagerLogoIOS.height), inputManagerLogoIOS, ScaleMode.ScaleAndCrop );
		
		//box2
		boxx = 600;
		boxy = 370;
		boxLeft = (1600-boxx)/2;
		boxTop = (900-boxy)/2;
		GUI.Box( new Rect(boxLeft,boxTop, boxx, boxy), string.Empty );
		
		if( GUI.Button( new Rect(1600/2 - 140, 470, 280, 100), "DONE") ) {
			drawRestoredPurchases = false;
		}
		
		int messageWidth = 600;
		string message = "Any non-consumable in-app purchases you made have\n been restored.";
		GUI.Label( new Rect( (1600 - messageWidth)/2,240,messageWidth,300), message );
	}
	
	/// <summary>
	/// Waiting screen shown while isRestoring is set. It spins through the loadingCircle frames.
	/// </summary>
	private void DrawTalkingToServer() {
		BoxesMargin_Y = 45;
		GUI.matrix = GetMatrix();
		GUI.skin = OurSkin;
		
		//box
		float boxx = 1100;
		float boxy = 820;
		float boxLeft = (1600-boxx)/2;
		float boxTop = (900-boxy)/2;
		GUI.Box( new Rect(boxLeft,boxTop, boxx, boxy), string.Empty );
		
		//logo
		GUI.DrawTexture( new Rect( 800-(inputManagerLogoIOS.width/2), 130, inputManagerLogoIOS.width, inputManagerLogoIOS.height), inputManagerLogoIOS, ScaleMode.ScaleAndCrop );
		
		//animate
		loadingCircleTime -= Time.deltaTime;
		// Advances one frame every 0.2 seconds and wraps. With 8 frames, index 7 goes to 8, is
		// reset to 0, and a full turn takes 1.6 seconds.
		if( loadingCircleTime <= 0 ) {
			//reset
			loadingCircleTime = 0.2f;
			//inc
			loadingCirclePos++;
			//check
			if( loadingCirclePos == loadingCircle.Length ) loadingCirclePos = 0;
		}
		
		GUI.DrawTexture( new Rect( 800-128/2, 370, 128, 128), loadingCircle[loadingCirclePos], ScaleMode.ScaleAndCrop );
	}
	
	/// <summary>
	/// Ends the waiting screen without showing the result screen.
	/// </summary>
	internal void RestoreEnd() {
		isRestoring = false;
	}
	
	/// <summary>
	/// Swaps the waiting screen for the restored-purchases screen.
	/// </summary>
	internal void RestoreSuccess() {
		isRestoring = false;
		drawRestoredPurchases = true;
	}
	
	/// <summary>
	/// Bindings are polled only while the menu is closed. While it is open, the isInput arrays keep
	/// their last values.
	/// </summary>
	void Update() {
		if ( !menuOn )
			inputSetBools();
	}
	
	/// <summary>
	/// Clears both columns' capture flags. Arming a cell calls this first, so only one cell ever
	/// waits for a key.
	/// </summary>
	private void ResetInputBools() {
		for( int i=0; i<inputBool.Length; i++ ) {
			inputBool[i] = false;
			inputBool2[i] = false;
		}
	}
	
	/// <summary>
	/// Touch variant of the reset prompt. It does not set GUI.matrix itself, and each button acts
	/// only when the button press and a mouse/touch release are reported in the same GUI pass.
	/// </summary>
	private void DrawConfirmationIOS() {
		BoxesMargin_Y = 45;
		GUI.skin = OurSkin;
		
		//box
		float boxx = 770;
		float boxy = 550;
		float boxLeft = (1600-boxx)/2;
		float boxTop = (900-boxy)/2;
		GUI.Box( new Rect(boxLeft,boxTop, boxx, boxy), string.Empty );
		
		//logo
		GUI.DrawTexture( new Rect( 800-(areYouSureLogo.width/2), boxTop+120, areYouSureLogo.width, areYouSureLogo.height), areYouSureLogo, ScaleMode.ScaleAndCrop );
		
		float boxwidth = 230;
		float boxheight = 100;
		float boxmiddle = 800;
		GUI.Label( new Rect(boxLeft,boxTop+190,boxx,130), "Clicking YES will delete\nall your save data, including\nany in-app purchases." );
		
		if( GUI.Button( new Rect(boxmiddle-boxwidth-40, boxTop+360, boxwidth, boxheight), "YES" ) ) {
			if(Input.GetMouseButtonUp(0)) {
				confirmationOn = false;
				// A local that shadows the field. It only carries the saved sound preference
				// across the wipe.
				bool soundOn = true;
				if( PlayerPrefs.GetInt("SoundOn") == 0 ) soundOn = false;
				int qualitySetting = PlayerPrefs.GetInt("QualitySettings");
				// Wipes every PlayerPrefs key, then restores the sound flag (only when it was on)
				// and the quality level. Key bindings are wiped too, but closing the menu runs
				// saveInputs, which writes the in-memory bindings back.
				PlayerPrefs.DeleteAll();
				if( soundOn ) PlayerPrefs.SetInt("SoundOn", 1);
				PlayerPrefs.SetInt("QualitySettings", qualitySetting);
				//iOS
				audio.Play();	
			}		
		}
		
		if( GUI.Button( new Rect(boxmiddle+40, boxTop+360, boxwidth, boxheight), "CANCEL")) {
			if(Input.GetMouseButtonUp(0)) {
				confirmationOn = false;
				audio.Play();		
			}		
		}
	}
	
	/// <summary>
	/// Desktop reset prompt. GUIhelpers.Button takes an id ("Yes"/"No") that must match a mapping
	/// name in guiMapDisplayConfirmation, so a gamepad can pick it.
	/// </summary>
	private void DrawConfirmation() {
		GUI.matrix = GetMatrix();
		GUI.skin = OurSkin;
		
		//box
		float boxx = 930;
		float boxy = 400;
		float boxLeft = (1600-boxx)/2;
		float boxTop = (900-boxy)/2;
		GUI.Box( new Rect(boxLeft,boxTop, boxx, boxy), string.Empty );
		
		//logo
		GUI.DrawTexture( new Rect( 800-(areYouSureLogo.width/2), boxTop+80, areYouSureLogo.width, areYouSureLogo.height), areYouSureLogo, ScaleMode.ScaleAndCrop );
		
		//box
		GUIStyle ourStyle = skin.GetStyle("Button");
		GUIStyle ourStyleHover = skin.GetStyle("ButtonHover");
		
		//update controller mappings
		guiMapDisplayConfirmation.UpdateMe();

		float boxwidth = 280;
		float boxheight = 100;
		float boxmiddle = 800;
		GUI.Label( new Rect(boxLeft,boxTop+150,boxx,50), "Clicking YES will DELETE all your save data!" );
		// Same wipe-and-restore sequence as the iOS prompt: SoundOn survives only if it was
		// non-zero, and QualitySettings is always rewritten.
		if( GUIhelpers.Button( new Rect(boxmiddle-boxwidth-40, boxTop+220, boxwidth, boxheight), "YES", "Yes", ourStyle, ourStyleHover, guiMapDisplayConfirmation ) ) {
			confirmationOn = false;
			bool soundOn = true;
			if( PlayerPrefs.GetInt("SoundOn") == 0 ) soundOn = false;
			int qualitySetting = PlayerPrefs.GetInt("QualitySettings");
			PlayerPrefs.DeleteAll();
			if( soundOn ) PlayerPrefs.SetInt("SoundOn", 1);
			PlayerPrefs.SetInt("QualitySettings", qualitySetting);
			audio.Play();		
		}
		
		if( GUIhelpers.Button( new Rect(boxmiddle+40, boxTop+220, boxwidth, boxheight), "CANCEL", "No", ourStyle, ourStyleHover, guiMapDisplayConfirmation )) {
			confirmationOn = false;
			//iOS
			audio.Play();		
		}
		
	}
	
	/// <summary>
	/// Countdown prompt opened after a resolution or fullscreen change. Yes keeps the change. No or
	/// reaching zero undoes it: it restores lastResolution and the previous index, or flips
	/// fullscreen back when the change was a fullscreen toggle.
	/// </summary>
	private void DrawResWarning() {
		GUI.matrix = GetMatrix();
		GUI.skin = OurSkin;
		
		//box
		float boxx = 930;
		float boxy = 400;
		float boxLeft = (1600-boxx)/2;
		float boxTop = (900-boxy)/2;
		GUI.Box( new Rect(boxLeft,boxTop, boxx, boxy), string.Empty );
		
		//logo
		GUI.DrawTexture( new Rect( 800-(resolutionLogo.width/2), boxTop+50, resolutionLogo.width, resolutionLogo.height), resolutionLogo, ScaleMode.ScaleAndCrop );
		
		float boxwidth = 280;
		float boxheight = 100;
		float boxmiddle = 800;
		
		GUI.Label( new Rect(boxLeft,boxTop+120,boxx,50), "Is this resolution OK? " );
		// Rounds the remaining time for display. For example, 19.6 seconds shows as "Resetting
		// back in: 20".
		GUI.Label( new Rect(boxLeft,boxTop+160,boxx,50), "Resetting back in: "+Mathf.RoundToInt(resTimer) );
		
		//update controller mappings
		guiMapDisplayConfirmation.UpdateMe();
		
		if( GUIhelpers.Button( new Rect(boxmiddle-boxwidth-40, boxTop+240, boxwidth, boxheight), "YES", "Yes", skin.GetStyle("Button"), skin.GetStyle("ButtonHover"), guiMapDisplayConfirmation  ) ) {
			//system yes
			showResWarning = false;
			
				audio.Play();		
		}
		
		if( GUIhelpers.Button( new Rect(boxmiddle+40, boxTop+240, boxwidth, boxheight), "NO", "No", skin.GetStyle("Button"), skin.GetStyle("ButtonHover"), guiMapDisplayConfirmation )) {
			//system no
			showResWarning = false;
			// showResWarningFullScreen tells which kind of change is being undone, because the two
			// are reverted differently.
			if( !showResWarningFullScreen ) {
				Screen.SetResolution( lastResolution.width, lastResolution.height, Screen.fullScreen );
				currentResolution = currentResolution0;
			} else {
				Screen.fullScreen = !Screen.fullScreen;
			}
				audio.Play();		
		}
		
		// The timer counts down only while this screen is drawn. It starts at 20 seconds and ticks
		// once per OnGUI pass by the frame's delta time.
		resTimer -= Time.deltaTime;
		if( resTimer <= 0 ) {
			showResWarning = false;
			if( !showResWarningFullScreen ) {
				Screen.SetResolution( lastResolution.width, lastResolution.height, Screen.fullScreen );
				currentResolution = currentResolution0;
			} else {
				Screen.fullScreen = !Screen.fullScreen;
			}
			audio.Play();	
		}
	}

/// <summary>
/// Draws at most one screen per pass. Checks run in priority order: resolution prompt, reset
/// prompt, restore waiting, restore result, then the menu. Within the menu the social page comes
/// first, then the desktop sub-pages or the iOS pages.
/// </summary>
void OnGUI() {
	   if( showResWarning ) {
			DrawResWarning();	
		} else	if( confirmationOn ) {
			if( !drawIOSButtons ) {
				DrawConfirmation();
			} else {
				DrawConfirmationIOS();
			}
		} else if( isRestoring ) {
			DrawTalkingToServer();
		} else if( drawRestoredPurchases ) {
			DrawRestoredPurchases();
		} else if ( menuOn ) {
			if( drawFacebook ) {
				DrawFacebook();
			} else if( !drawIOSButtons ) {
				if( displayGraphicsSettings ) {
					DrawGraphicsSettings();
				} else if( displayControlSettings ) {
					DrawControlSettings();	
				} else if( displayControlSettingsController ) { 
					DrawControlSettingsController();	
				} else {
					DrawButtons();	
				}
			} else {
				if( drawEULA ) {
					DrawTOS();	
				} else if( drawIOSControls ) {
					DrawIOSControls();	
				} else {
					DrawIOSButtons();
				}
			}
		}
    }
	
	/// <summary>
	/// Controller tab of the control settings. It only shows the layout image; its Keyboard button
	/// switches back to the rebinding tab.
	/// </summary>
	private void DrawControlSettingsController() {
		
		GUI.matrix = GetMatrix();
		float mousex = Input.mousePosition.x;
		float mousey = Input.mousePosition.y;
		// Converts the mouse position to canvas coordinates. The y value is flipped because GUI
		// space grows downward, then the inverse of the GUI matrix undoes the scaling and offset.
		Vector3 mousePos = GUI.matrix.inverse.MultiplyPoint3x4( new Vector3(mousex,Screen.height-mousey, 1) );
		
		GUI.skin = OurSkin;
		
		//box
		float boxx = 980;
		float boxy = globalBoxSize;
		float boxLeft = (1600-boxx)/2;
		float boxTop = (900-boxy)/2;
		GUI.Box( new Rect(boxLeft,boxTop, boxx, globalBoxSize), string.Empty );
		
		//update controller mappings
		guiMapDisplayControls.UpdateMe();
		
		GUIStyle ourStyle = skin.GetStyle("Button");
		GUIStyle ourStyleActive = skin.GetStyle("ButtonActive");
		GUIStyle ourStyleHover = skin.GetStyle("ButtonHover");
		
		//box
		int continueLenX = 270;
		int continueLenY = 100;
		int buttonlenx = 220;
		int buttonleny = 90;
		if( GUIhelpers.Button( new Rect(800-buttonlenx-30, 75, buttonlenx, buttonleny ), "Keyboard", "Keyboard", ourStyle, ourStyleHover, guiMapDisplayControls ) ) {
			displayControlSettings = true;
			displayControlSettingsController = false;
			audio.Play();
		}
		if( GUIhelpers.Button( new Rect(800+30, 75, buttonlenx, buttonleny ), "Controller", "Controller", ourStyleActive, ourStyleHover, guiMapDisplayControls ) ) {
			audio.Play();
		}
		
		//title
		GUI.DrawTexture( new Rect( 800-(controllerLayout.width/2), 110, controllerLayout.width, controllerLayout.height), controllerLayout );

		// Returns to the main buttons and moves gamepad focus back to their map.
		if( GUIhelpers.Button( new Rect(800-continueLenX/2, globalContinuePosition, continueLenX, continueLenY), "Continue", "Continue", ourStyle, ourStyleHover, guiMapDisplayControls ) ) {
			displayControlSettings = false;
			displayControlSettingsController = false;
			guiMapDisplayButtons.Activate();
			audio.Play();
		}
	}
	
	/// <summary>
	/// Keyboard rebinding page with two columns, primary and alternate. Clicking a key cell arms
	/// it, and the next non-Escape key event (or a held extra mouse button, primary column only)
	/// becomes the binding. The binding is then saved and de-duplicated through CheckDoubles.
	/// </summary>
	private void DrawControlSettings() {
		
		GUI.matrix = GetMatrix();
		float mousex = Input.mousePosition.x;
		float mousey = Input.mousePosition.y;
		Vector3 mousePos = GUI.matrix.inverse.MultiplyPoint3x4( new Vector3(mousex,Screen.height-mousey, 1) );
		
		GUI.skin = OurSkin;
		
		//box
		float boxx = 800;
		float boxy = globalBoxSize;
		float boxLeft = (1600-boxx)/2;
		float boxTop = (900-boxy)/2;
		GUI.Box( new Rect(boxLeft,boxTop, boxx, globalBoxSize), string.Empty );
		
		//update controller mappings
		guiMapDisplayControls.UpdateMe();
		
		GUIStyle ourStyle = skin.GetStyle("Button");
		GUIStyle ourStyleActive = skin.GetStyle("ButtonActive");
		GUIStyle ourStyleHover = skin.GetStyle("ButtonHover");
		
		//box
		int continueLenX = 270;
		int continueLenY = 100;
		int buttonlenx = 220;
		int buttonleny = 90;
		if( GUIhelpers.Button( new Rect(800-buttonlenx-30, 75, buttonlenx, buttonleny ), "Keyboard", "Keyboard", ourStyleActive, ourStyleHover, guiMapDisplayControls ) ) {
			audio.Play();
		}
		if( GUIhelpers.Button( new Rect(800+30, 75, buttonlenx, buttonleny ), "Controller", "Controller", ourStyle, ourStyleHover, guiMapDisplayControls ) ) {
			displayControlSettings = false;
			displayControlSettingsController = true;
			audio.Play();
		}
		
		int localBoxSize = 75;
		
		float descriptionColumnX = 600;
		float keyColumnX = 800;
		float altKeyColumnX = 1000;
		
		// Rows start at y = 120 + 75 = 195 and advance by BoxesMargin_Y (51). The third row's top
		// is 195 + 2*51 = 297.
		float rowY = 120+localBoxSize;
		float keyButtonWidth = 130;
		float boxheight = 45;

		BoxesMargin_Y = 51;
		DescriptionSize = 170;
		GUI.Box( new Rect(500,180,600,530), string.Empty, "window" );
		// keyboard
		for( int i=0; i<DescriptionString.Length; i++ ) {
			GUI.Label( new Rect(descriptionColumnX-DescriptionSize/2,rowY,DescriptionSize,boxheight), DescriptionString[i], "textfield" );
			// The returned value of GUI.Button is ignored. Clicks are detected further down by
			// testing this rect against the converted mouse position on a mouse-up.
			Rect inputButtonRect = new Rect(keyColumnX-keyButtonWidth/2,rowY,keyButtonWidth,boxheight);
			GUI.Button( inputButtonRect, inputString[i], skin.GetStyle("ButtonSlimControls") );
			// An unbound slot with no axis gets "#" in its joystick string, keeping the "no axis"
			// marker consistent.
			if( !joystickActive[i] && inputKey[i] == 0 ) {
				joystickString[i] = "#";
			}
			if( inputBool[i] ) {
				GUI.Toggle( inputButtonRect, true, string.Empty, skin.GetStyle("ButtonSlimControlsActive" )  );
			}
			
			//check mouse click
			if( inputButtonRect.Contains(mousePos) && Input.GetMouseButtonUp(0)) {
				audio.Play();
				ResetInputBools();
				inputBool[i] = true;
			}
			
			// The event check runs for every row, but only the armed row passes. Escape is never
			// captured, so pressing it leaves the cell waiting.
			if(Event.current.type == EventType.keyDown && inputBool[i] && Event.current.keyCode != KeyCode.Escape){
				audio.Play();
				inputKey[i] = Event.current.keyCode;
				inputBool[i] = false;
				// Strips the first five characters so number keys show as digits. For example,
				// "Alpha1" becomes "1".
				string tempname = inputKey[i].ToString();
				//remove pre
				if( tempname.Contains("Alpha") ) {
					tempname = tempname.Remove(0,5);
				}
				inputString[i] = tempname;
				joystickActive[i] = false;
				joystickString[i] = "#";
				// The new binding is saved before CheckDoubles clears any other slot holding the
				// same key. CheckDoubles saves again after each slot it clears.
				saveInputs();
				CheckDoubles( inputKey[i], i, 1 );
			}
			
			//check mouse buttons
			if( mouseButtonsOn ) {
				// In Unity's KeyCode enum, 323 is Mouse0. Adding j maps mouse buttons 1 to 5 onto
				// the key codes for buttons 1 to 5, so j = 1 gives 324. Button 0 is skipped
				// because it is the click used to arm cells.
				int startKey = 323;
				for( int j=1; j<6; j++ ) {
					if( Input.GetMouseButton(j) && inputBool[i] && Event.current.keyCode != KeyCode.Escape ) {
						audio.Play();
						startKey += j;
						inputKey[i] = (KeyCode)startKey;
						inputBool[i] = false;
						inputString[i] = inputKey[i].ToString();
						joystickActive[i] = false;
						joystickString[i] = "#";
						saveInputs();
						CheckDoubles( inputKey[i], i, 1 );
					}
				}
			}

			
			rowY += BoxesMargin_Y;
		}
		
		// The alternate column reuses the same row positions. Here a click arms the cell without a
		// sound, and only keyboard events are captured.
		rowY = 120+localBoxSize; 
		for( int i=0; i<DescriptionString.Length; i++ ) {
			Rect inputButtonRect = new Rect(altKeyColumnX-keyButtonWidth/2,rowY,keyButtonWidth,boxheight);
			GUI.Button( inputButtonRect, inputString2[i], skin.GetStyle("ButtonSlimControls") );
			if( !joystickActive2[i] && inputKey2[i] == 0 ) {
				joystickString2[i] = "#";
			}
			if( inputBool2[i] ) {
				GUI.Toggle( inputButtonRect, true, string.Empty, OurSkin.button );
			}
			
			//check mouse click
			if( inputButtonRect.Contains(mousePos) && Input.GetMouseButtonUp(0) ) {
				ResetInputBools();
				inputBool2[i] = true;
			}
			
			if(Event.current.type == EventType.keyDown && inputBool2[i] && Event.current.keyCode != KeyCode.Escape ){
				audio.Play();
				inputKey2[i] = Event.current.keyCode;
				inputBool2[i] = false;
				string tempname = inputKey2[i].ToString();
				//remove pre
				if( tempname.Contains("Alpha") ) {
					tempname = tempname.Remove(0,5);
				}
				inputString2[i] = tempname;
				joystickActive2[i] = false;
				joystickString2[i] = "#";
				saveInputs();
				CheckDoubles( inputKey2[i], i, 2 );
			}
			rowY += BoxesMargin_Y;
		}
		
		if( GUIhelpers.Button( new Rect(800-continueLenX/2, globalContinuePosition, continueLenX, continueLenY), "Continue", "Continue", ourStyle, ourStyleHover, guiMapDisplayControls ) ) {
			displayControlSettings = false;
			displayControlSettingsController = false;
			guiMapDisplayButtons.Activate();
			audio.Play();
		}
	}

	/// <summary>
	/// Display settings page. Resolution, fullscreen, anti-aliasing and quality are each applied as
	/// soon as they change. The first two also open the countdown prompt, so they can be undone.
	/// </summary>
	private void DrawGraphicsSettings() {
		BoxesMargin_Y = 45;
		GUI.matrix = GetMatrix();
		
		//update controller mappings
		guiMapDisplayGraphics.UpdateMe();

		float mousex = Input.mousePosition.x;
		float mousey = Input.mousePosition.y;
		Vector3 mousePos = GUI.matrix.inverse.MultiplyPoint3x4( new Vector3(mousex,Screen.height-mousey, 1) );
		
		GUI.skin = OurSkin;
		
		//box
		float boxx = 1050;
		float boxy = globalBoxSize;
		float boxLeft = (1600-boxx)/2;
		float boxTop = (900-boxy)/2;
		GUI.Box( new Rect(boxLeft,boxTop, boxx, globalBoxSize), string.Empty );
		
		//logo
		GUI.DrawTexture( new Rect( 800-(inputManagerLogo.width/2), 100, inputManagerLogo.width, inputManagerLogo.height), inputManagerLogo, ScaleMode.ScaleAndCrop );
		
		int localBoxSize = 100;
		
		DescriptionSize = 170;

			localBoxSize += 20;
		
		GUIStyle ourStyle = skin.GetStyle("Button");
		GUIStyle ourStyleHover = skin.GetStyle("ButtonHover");
		
		//resolution
		GUI.Label( new Rect(400,220,400,50), "RESOLUTION" );
		// Snapshot before ResolutionArea may change currentResolution through its ref parameter.
		// The comparison below detects a pick made in this pass, and DrawResWarning uses the
		// snapshot to revert.
		currentResolution0 = currentResolution;
		
		if( GUIhelpers.ResolutionArea( resolutionList, ref currentResolution, "Resolution", guiMapDisplayGraphics ) ) {
			float scale = 0.64f;
			GUI.DrawTexture( new Rect( 761,476, rightTrigger.width*scale, rightTrigger.height*scale ), rightTrigger );	
			GUI.DrawTexture( new Rect( 761,225, leftTrigger.width*scale, leftTrigger.height*scale ), leftTrigger );
		}
		
		// Records the current pixel size, which is what "No" restores, before applying the chosen
		// resolution. It then opens a 20-second prompt with gamepad focus moved to its buttons.
		if( currentResolution != currentResolution0 ) {
			showResWarning = true;
			lastResolution = new Resolution();
			lastResolution.width = (int)Camera.main.pixelWidth;
			lastResolution.height = (int)Camera.main.pixelHeight;
			Screen.SetResolution( Screen.resolutions[currentResolution].width, Screen.resolutions[currentResolution].height, Screen.fullScreen );
			showResWarningFullScreen = false;
			guiMapDisplayConfirmation.Activate();
			resTimer = 20;
		}
		
		//fullscreen
		GUI.Label( new Rect(800,220,400,50), "FULL SCREEN" );
		string[]  toolbarbool = new string[2] {"YES", "NO"};
		int toolbarboolSelected = 1;
		
		// Toolbar index 0 is "YES" (fullscreen) and 1 is "NO". A returned index that differs from
		// the current state means the user picked the other option, so fullscreen is flipped and
		// the prompt opened.
		if( Screen.fullScreen ) toolbarboolSelected = 0;
		int resultboolbar = GUIhelpers.Toolbar( new Rect( 850,270,300, 80), toolbarboolSelected, toolbarbool, "FullScreen", guiMapDisplayGraphics, ourStyleHover );
		if( toolbarboolSelected != resultboolbar ) {
			Screen.fullScreen = !Screen.fullScreen;	
			showResWarning = true;
			showResWarningFullScreen = true;
			guiMapDisplayConfirmation.Activate();
			resTimer = 20;
		}
		
		//antialiasing
		GUI.Label( new Rect(800,350,400,50), "ANTI-ALIASING" );
		// The chosen index is stored under AliasOff as is, so 0 means the "YES" option and 1 means
		// "NO". The camera's AntiAliasing component is then set up again to apply it.
		antiAliasing = GUIhelpers.Toolbar( new Rect( 850,400,300, 80), antiAliasing, toolbarbool, "AntiAliasing", guiMapDisplayGraphics, ourStyleHover );
		
		if( antiAliasing != antiAliasing0 ) {
			antiAliasing0 = antiAliasing;
			PlayerPrefs.SetInt( "AliasOff", antiAliasing );	
			Camera.main.GetComponent<AntiAliasing>().Setup();
		}
		
		//quality
		int continueLenX = 270;
		int continueLenY = 100;
		float qualityY = 600;
		GUI.Label( new Rect(600,qualityY-70,400,50), "GRAPHICS QUALITY" );
		qualitySetting = GUIhelpers.Toolbar( new Rect( 800-(continueLenX*3.2f)/2,qualityY-20,continueLenX*3.2f, continueLenY), qualitySetting, qualityStrings, "Quality", guiMapDisplayGraphics, ourStyleHover );

		// qualitySetting0 starts at 0, so a non-zero level read in Init is applied once more, with
		// a sound, on the first draw of this page.
		if( qualitySetting0 != qualitySetting ) {
			audio.Play();
			qualitySetting0 = qualitySetting;
			QualitySettings.SetQualityLevel( qualitySetting );	
		}
			
		if( GUIhelpers.Button( new Rect(800-continueLenX/2, globalContinuePosition, continueLenX, continueLenY), "Continue", "Continue", ourStyle, ourStyleHover, guiMapDisplayGraphics ) ) {
			displayGraphicsSettings = false;
			guiMapDisplayButtons.Activate();
			audio.Play();
		}
	}
	
	/// <summary>
	/// About page on iOS. Each link button opens an external page and returns at once, so nothing
	/// else is drawn that pass.
	/// </summary>
	private void DrawTOS() {
		BoxesMargin_Y = 45;
		GUI.matrix = GetMatrix();
		GUI.skin = OurSkin;
		//box
		float boxx = 1000;
		float boxy = 820;
		float boxLeft = (1600-boxx)/2;
		float boxTop = (900-boxy)/2;
		GUI.Box( new Rect(boxLeft,boxTop, boxx, boxy), string.Empty );
		
		//logo
		GUI.DrawTexture( new Rect( 800-(aboutTitle.width/2), 120, aboutTitle.width, aboutTitle.height), aboutTitle, ScaleMode.ScaleAndCrop );
		
		float offsetY = 240;
		
		float buttonWidth = 490;
		float buttonHeight = 100;
		float buttonOffset_y = 95;
		float heightOffset = 140;
		float buttonX = 800-(buttonWidth/2);
		float textwidth = 950;
		float textheight = 200;

		GUI.Label( new Rect(800-(textwidth/2),190,textwidth,textheight), "By purchasing and/or using this application, you agree to\n the terms of the following:", smallText );
		if( GUI.Button( new Rect( buttonX, offsetY+heightOffset, buttonWidth, buttonHeight ), "EULA" ) ) {
			Application.OpenURL("http://tos.publisher.example/legalapp/mobileeula/us/en/other/");
			audio.Play();
			return;
		}
		if( GUI.Button( new Rect( buttonX, offsetY+heightOffset+buttonOffset_y, buttonWidth, buttonHeight ), "Privacy Policy" ) ) {
			Application.OpenURL("http://tos.publisher.example/legalapp/webprivacy/us/en/pc/");
			audio.Play();
			return;
		}
		if( GUI.Button( new Rect( buttonX, offsetY+heightOffset+(buttonOffset_y*2), buttonWidth, buttonHeight ), "Terms of Service" ) ) {
			if(Input.GetMouseButtonUp(0)) {
				Application.OpenURL("http://tos.publisher.example/legalapp/webterms/us/en/pc/");
				audio.Play();
				return;
			}
		}

		GUI.Label( new Rect(800-(textwidth/2),630,textwidth,textheight), "Tapping on these will exit the game and launch the\nbrowser. Network fees may apply.", smallText );
		// A button covering the whole 1600x900 canvas. Pressing it clears drawEULA, and OnGUI goes
		// back to the iOS main buttons.
		if( GUI.Button(new Rect(0,0,1600,900), string.Empty, smallText )) {
			drawEULA = false;
		}
	}
	
	/// <summary>
	/// Polls both bindings of every action once per frame. Keys use Unity's own held/down/up
	/// checks. Axes count as pressed above 0.95 and as released below 0.1. The tempjoy latches turn
	/// these thresholds into one-frame down and up edges.
	/// </summary>
	void inputSetBools() {
		//inputset bools
		for( int i=0; i<DescriptionString.Length; i++) {
			
			// Held if either key is held or either bound axis is past 0.95. The joystickActive
			// checks come first, so GetAxis is never called with the "#" marker.
			if( Input.GetKey(inputKey[i]) || ( joystickActive[i] && Input.GetAxis(joystickString[i]) > 0.95f  ) || Input.GetKey(inputKey2[i]) || ( joystickActive2[i] && Input.GetAxis(joystickString2[i]) > 0.95f  ) ) {
				isInput[i] = true;
			} else {
				isInput[i] = false;	
			}
			
			//down
			if( Input.GetKeyDown(inputKey[i]) || Input.GetKeyDown(inputKey2[i]) ) {
				isInputDown[i] = true;
			} else {
				isInputDown[i] = false;	
			}
			// Down edge for axes: the first frame past 0.95 while tempjoy1 is set reports down and
			// clears the latch. Later frames stay false until the axis falls back.
			if( (joystickActive[i] && Input.GetAxis(joystickString[i]) > 0.95f) || (joystickActive2[i] && Input.GetAxis(joystickString2[i]) > 0.95f)) {
				//if lasttime key is false, then false
				if(!tempjoy1[i]) isInputDown[i] = false;
				//else true && set lasttime key to false
				if(tempjoy1[i]) {
					isInputDown[i] = true;
					tempjoy1[i] = false;
				}
			}
			//check to see if first button is up, and then reset the bool
			if( !tempjoy1[i] && joystickActive[i] && Input.GetAxis(joystickString[i]) < 0.1f && joystickActive2[i] && Input.GetAxis(joystickString2[i]) < 0.1f)
				{ isInputDown[i] = false; tempjoy1[i] = true; }
			// Re-arms tempjoy1 when the active axis or axes drop below 0.1. Three cases cover both
			// axes bound, only the alternate bound, and only the primary bound. Values between 0.1
			// and 0.95 leave the latch unchanged.
			if( !tempjoy1[i] && !joystickActive[i] && joystickActive2[i] && Input.GetAxis(joystickString2[i]) < 0.1f)
				{ isInputDown[i] = false; tempjoy1[i] = true; }
			if( !tempjoy1[i] && !joystickActive2[i] && joystickActive[i] && Input.GetAxis(joystickString[i]) < 0.1f)
				{ isInputDown[i] = false; tempjoy1[i] = true; }

			//up
			if( Input.GetKeyUp(inputKey[i]) || Input.GetKeyUp(inputKey2[i]) ) {
				isInputUp[i] = true;
			} else {
				isInputUp[i] = false;	
			}
			// Up edge for axes, mirrored with tempjoy2. Crossing 0.95 marks the axis as held, with
			// no up event. A later drop below 0.1 reports up for that one frame and clears the
			// mark.
			if( (joystickActive[i] && Input.GetAxis(joystickString[i]) > 0.95f) || (joystickActive2[i] && Input.GetAxis(joystickString2[i]) > 0.95f)) {
				//if lasttime key is false, then false
				if(tempjoy2[i]) isInputUp[i] = false;
				//else true && set lasttime key to false
				if(!tempjoy2[i]) {
					isInputUp[i] = false;
					tempjoy2[i] = true;
				}
			}
			//check to see if first button is up, and then reset the bool
			if( tempjoy2[i] && joystickActive[i] && Input.GetAxis(joystickString[i]) < 0.1f && joystickActive2[i] && Input.GetAxis(joystickString2[i]) < 0.1f)
				{ isInputUp[i] = true; tempjoy2[i] = false; }
			if( tempjoy2[i] && !joystickActive[i] && joystickActive2[i] && Input.GetAxis(joystickString2[i]) < 0.1f)
				{ isInputUp[i] = true; tempjoy2[i] = false; }
			if( tempjoy2[i] && !joystickActive2[i] && joystickActive[i] && Input.GetAxis(joystickString[i]) < 0.1f)
				{ isInputUp[i] = true; tempjoy2[i] = false; }
			
		}
	}

	/// <summary>
	/// Writes six strings, three per column: key codes as integers, axis names, and display names.
	/// Each field is followed by "*". Binding Space (32) and W (119) gives "32*119*". KeyLength is
	/// saved with them, and Init checks it.
	/// </summary>
	private void saveInputs() {
		string tempstr = string.Empty;
		string tempstr2 = string.Empty;
		string tempstr3 = string.Empty;
		//second button
		string tempstr0 = string.Empty;
		string tempstr20 = string.Empty;
		string tempstr30 = string.Empty;
		
		// Walks backward and prepends, so the string ends up in index order.
		for( int i=DescriptionString.Length-1; i>-1; i-- ) {
			tempstr = (int)inputKey[i] + "*" + tempstr;
			tempstr2 = joystickString[i] + "*" + tempstr2;
			tempstr3 = inputString[i] + "*" + tempstr3;
			
			tempstr0 = (int)inputKey2[i] + "*" + tempstr0;
			tempstr20 = joystickString2[i] + "*" + tempstr20;
			tempstr30 = inputString2[i] + "*" + tempstr30;
		}
		
		//first
		PlayerPrefs.SetString ("KeyCodes", tempstr);
		PlayerPrefs.SetString ("Joystick_input", tempstr2);
		PlayerPrefs.SetString ("Names_input", tempstr3);
		//second
		PlayerPrefs.SetString ("KeyCodes2", tempstr0);
		PlayerPrefs.SetString ("Joystick_input2", tempstr20);
		PlayerPrefs.SetString ("Names_input2", tempstr30);
		
		PlayerPrefs.SetInt("KeyLength", DescriptionString.Length);
	}
	
	/// <summary>
	/// Writes default bindings for every action, with no axes. If a default list's length does not
	/// match the action count, it is replaced by an all-None array of the right length.
	/// </summary>
	private void ResetDefaults() {
		default_inputKeys = InputManager.GetDefaultKeys();
		alt_default_inputKeys = InputManager.GetDefaultKeysAlt();
		
		if( default_inputKeys.Length != DescriptionString.Length ) default_inputKeys = new KeyCode[DescriptionString.Length];
		if( alt_default_inputKeys.Length != default_inputKeys.Length ) alt_default_inputKeys = new KeyCode[default_inputKeys.Length];
		
		string tempstr = string.Empty;
		string tempstr2 = string.Empty;
		string tempstr3 = string.Empty;
		//second button
		string tempstr0 = string.Empty;
		string tempstr20 = string.Empty;
		string tempstr30 = string.Empty;
		
		// The strings are written on every pass, so the values left after index 0 hold all the
		// entries. Names are stored as full enum names like "Alpha1", which loadConfig trims.
		for( int i=DescriptionString.Length-1; i>-1; i-- ) {
			tempstr = (int)default_inputKeys[i] + "*" + tempstr;
			// Appending instead of prepending is fine here because every axis field is the same
			// "#".
			tempstr2 += "#"+"*";
			tempstr3 = default_inputKeys[i].ToString() + "*" + tempstr3;
			PlayerPrefs.SetString ("KeyCodes", tempstr);
			PlayerPrefs.SetString ("Joystick_input", tempstr2);
			PlayerPrefs.SetString ("Names_input", tempstr3);
			
			tempstr0 = (int)alt_default_inputKeys[i] + "*" + tempstr0;
			tempstr20 += "#"+"*";
			tempstr30 = alt_default_inputKeys[i].ToString() + "*" + tempstr30;
			
			PlayerPrefs.SetString ("KeyCodes2", tempstr0);
			PlayerPrefs.SetString ("Joystick_input2", tempstr20);
			PlayerPrefs.SetString ("Names_input2", tempstr30);
			
			PlayerPrefs.SetInt("KeyLength", DescriptionString.Length);
		}
	}
	
	/// <summary>
	/// Reverses saveInputs. The trailing "*" makes each split one element longer than the action
	/// count, with an empty last entry. The axis and name arrays are replaced by these longer split
	/// results.
	/// </summary>
	private void loadConfig() {
		//load
		string tempstr = PlayerPrefs.GetString ("KeyCodes");
		string tempstr2 = PlayerPrefs.GetString ("Joystick_input");
		string tempstr3 = PlayerPrefs.GetString ("Names_input");
		
		//second button
		string tempstr0 = PlayerPrefs.GetString ("KeyCodes2");
		string tempstr20 = PlayerPrefs.GetString ("Joystick_input2");
		string tempstr30 = PlayerPrefs.GetString ("Names_input2");
		
		//split
		string[] theKeys = tempstr.Split("*"[0]);
		joystickString = tempstr2.Split("*"[0]);
		inputString = tempstr3.Split("*"[0]);
		
		string[] theKeys2 = tempstr0.Split("*"[0]);
		joystickString2 = tempstr20.Split("*"[0]);
		inputString2 = tempstr30.Split("*"[0]);
		
		// Trims the "Alpha" prefix from stored names, so "Alpha5" shows as "5", matching labels
		// set during rebinding.
		for( int i=0; i<inputString.Length; i++) {
			if( inputString[i].Contains("Alpha") ) {
				inputString[i] = inputString[i].Remove(0,5);
			}
			if( inputString2[i].Contains("Alpha") ) {
				inputString2[i] = inputString2[i].Remove(0,5);
			}
		}
		
		for( int i=0; i<DescriptionString.Length; i++ ) {
			int tempKey;
			// Text that fails to parse leaves 0, which becomes KeyCode.None, so the slot loads as
			// unbound.
			int.TryParse(theKeys[i], out tempKey );
			inputKey[i] = (KeyCode)tempKey;
			
			int tempKey2;
			int.TryParse(theKeys2[i], out tempKey2 );
			inputKey2[i] = (KeyCode)tempKey2;
			
			// The "#" marker decides whether an axis is bound, so any other stored text counts as
			// an active axis name.
			if( joystickString[i] == "#" ) {
				joystickActive[i] = false;
			} else {
				joystickActive[i] = true;
			}
			if( joystickString2[i] == "#" ) {
				joystickActive2[i] = false;
			} else {
				joystickActive2[i] = true;
			}
		}
	}
	
	/// <summary>
	/// iOS control options page. Movement style (0 dynamic, 1 static, 2 path) and throw style (0
	/// double tap, 1 button, 2 dual stick) are each stored in PlayerPrefs as soon as they change.
	/// </summary>
	private void DrawIOSControls() {
		BoxesMargin_Y = 45;
		GUI.matrix = GetMatrix();
		GUI.skin = OurSkin;
		
		//BIGGER BOX
		//box
		float boxx = 1200;
		float boxy = 880;
		float boxLeft = (1600-boxx)/2;
		float boxTop = (900-boxy)/2;
		GUI.Box( new Rect(boxLeft,boxTop, boxx, boxy), string.Empty );
		
		//CONTINUE BUTTON
		float boxwidth = 270;
		float boxheight = 110;
		int boxypos = 725;
		float boxmiddle = 800 - boxwidth/2;
		// Drawn first so it shares the pass with the style buttons. It needs a mouse/touch release
		// in the same pass before it closes the page.
		if( GUI.Button( new Rect(boxmiddle, boxypos, boxwidth, boxheight), "CONTINUE")) {
			if(Input.GetMouseButtonUp(0)) {
				audio.Play();		
				drawIOSControls = false;
			}		
		}
		
		//top box with the first  one
		float boxx2 = 1100;
		float boxystart = 50;
		float boxy2 = 330;
		
		int tempvert = 70; // from the top of the box to the buttons
		GUI.Box( new Rect(800-(boxx2/2), boxystart, boxx2, boxy2), string.Empty, "window" );
		
		//part1
		GUI.Label( new Rect(500,boxystart-10,600,boxheight), "MOVEMENT CONTROLS" );

		//define text
		string tempvar = string.Empty;
		// Chooses the explanation by movement style index. An index outside 0 to 2 leaves the text
		// empty.
		if( IOScontrolStyle == 0 ) tempvar = GetDynamicDescription();
		if( IOScontrolStyle == 1 ) tempvar = GetFixedDescription();
		if( IOScontrolStyle == 2 ) tempvar = GetPathDescription();
		
		
		//create button styles
		GUIStyle myStyle0 = IosSkin.GetStyle("button");
		GUIStyle myStyle1 = IosSkin.GetStyle("button");
		GUIStyle myStyle2 = IosSkin.GetStyle("button");
		if( IOScontrolStyle == 0 ) myStyle0 = IosSkin.GetStyle("bluebutton");
		if( IOScontrolStyle == 1 ) myStyle1 = IosSkin.GetStyle("bluebutton");
		if( IOScontrolStyle == 2 ) myStyle2 = IosSkin.GetStyle("bluebutton");
		//toggle buttons
		if( GUI.Button( new Rect(395,boxystart+tempvert,boxwidth,boxheight), "DYNAMIC", myStyle0)) {
				IOScontrolStyle = 0;		
		}
		if( GUI.Button( new Rect(395+(boxwidth*1),boxystart+tempvert,boxwidth,boxheight), "STATIC", myStyle1)) {
				IOScontrolStyle = 1;		
		}
		if( GUI.Button( new Rect(395+(boxwidth*2),boxystart+tempvert,boxwidth,boxheight), "PATH", myStyle2)) {
				IOScontrolStyle = 2;		
		}

		// Saves on change and plays the click once, using the "0" copy to detect the change.
		if( IOScontrolStyle != IOScontrolStyle0 ) {
			audio.Play();
			IOScontrolStyle0 = IOScontrolStyle;
				PlayerPrefs.SetInt("IOScontrolStyle",IOScontrolStyle);
		}
		
		float inputheight = 300;
		float inputwidth = 1000;
		GUI.Label( new Rect(800-inputwidth/2,boxystart+100,inputwidth,inputheight), tempvar );
		

		float boxx3 = 1100;
		float boxy3 = 330;
		float boxystart3 = 370;
		// With path movement, the throw section is drawn disabled and always shown as double tap,
		// whatever throw style is stored.
		GUI.Box( new Rect(800-(boxx3/2), boxystart3+5, boxx3, boxy3), string.Empty, "window" );
		
		//part1 - some additional text
		if( IOScontrolStyle == 2 ) GUI.enabled = false;
		if( IOScontrolStyle == 2 ) {
			GUI.Label( new Rect(300,boxystart3-10,1000,boxheight), "'Path' control requires Double Tap" );
		} else {
			GUI.Label( new Rect(300,boxystart3-10,1000,boxheight), "THROW CONTROLS" );
		}
		
		//define text
		tempvar = string.Empty;
		if( IOSthrowStyle == 0 ) tempvar = GetDoubleTapDescription();
		if( IOSthrowStyle == 1 ) tempvar = GetButtonDescription();
		if( IOSthrowStyle == 2 ) tempvar = GetDualStick();
		// Path movement overrides the text chosen above.
		if( IOScontrolStyle == 2 ) tempvar = GetDoubleTapDescription();
		
		//create button styles
		GUIStyle myStyle20 = IosSkin.GetStyle("button");
		GUIStyle myStyle21 = IosSkin.GetStyle("button");
		GUIStyle myStyle22 = IosSkin.GetStyle("button");
		if( IOSthrowStyle == 0 ) myStyle20 = IosSkin.GetStyle("bluebutton");
		if( IOSthrowStyle == 1 ) myStyle21 = IosSkin.GetStyle("bluebutton");
		if( IOSthrowStyle == 2 ) myStyle22 = IosSkin.GetStyle("bluebutton");
		
		if( IOScontrolStyle == 2 ) {
			myStyle20 = IosSkin.GetStyle("bluebutton");
			myStyle21 = IosSkin.GetStyle("button");
			myStyle22 = IosSkin.GetStyle("button");
		}
		
		if( GUI.Button( new Rect(395,boxystart3+tempvert,boxwidth,boxheight), "DOUBLE TAP", myStyle20)) {
				IOSthrowStyle = 0;		
		}
		if( GUI.Button( new Rect(395+(boxwidth*1),boxystart3+tempvert,boxwidth,boxheight), "BUTTON", myStyle21)) {
				IOSthrowStyle = 1;		
		}
		if( GUI.Button( new Rect(395+(boxwidth*2),boxystart3+tempvert,boxwidth,boxheight), "DUAL STICK", myStyle22)) {
				IOSthrowStyle = 2;		
				// Choosing dual stick while movement is path resets movement to dynamic (0) and
				// saves it. The movement check above then sees the change on the next pass.
				if(IOScontrolStyle==2) { IOScontrolStyle=0; PlayerPrefs.SetInt("IOScontrolStyle",0); }	
		}
		
		// Re-enables GUI so controls drawn after this page are not left disabled.
		GUI.enabled = true;
		
		if( IOSthrowStyle != IOSthrowStyle0 ) {
			IOSthrowStyle0 = IOSthrowStyle;
			audio.Play();
				PlayerPrefs.SetInt("IOSthrowStyle",IOSthrowStyle);

		}
		
		inputwidth = 1000;
		GUI.Label( new Rect(800-inputwidth/2,boxystart3+100,inputwidth,inputheight), tempvar );
	}
	
	/// <summary>
	/// Explanations shown under the movement and throw buttons, picked by style index in
	/// DrawIOSControls.
	/// </summary>
	string GetPathDescription() {
		return "Touch the screen and Chuck will try to walk there. Tap Chuck to stop. This works best on larger screens, like the iPad.";	
	}
	
	string GetDynamicDescription() {
		return "Touch the screen and move your finger in the direction you want to go. If you move your finger too far, the control area will move with you.";
	}

	string GetFixedDescription() {
		return "Touch the screen and move your finger in the direction you want to go. Chuck will move in relation to the point you first touched the screen.";
	}
	
	string GetButtonDescription() {
		return "Touch the zone in the bottom right corner. Adjust your aim with a second finger outside the zone, then lift your finger to throw. Double tap outside the zone to cancel.";
	}
	
	string GetDoubleTapDescription() {
		return "Double tap in the direction you want to throw. Fine tune your aim by moving your finger, then lift your finger to throw. Touch the screen with a second finger to cancel.";	
	}
	
	string GetDualStick() {
		return "The screen is divided into two virtual control zones. Left is for movement, right is for throwing the ball. Double tap the left of the screen to cancel a throw.";	
	}
	
	string GetDoubleTapDescriptionPath() {
		return "Double tap in the direction you want to throw. Fine tune your aim by gesturing a direction, then lift your finger to throw. Touch the screen with a second finger to cancel.";	
	}
	
	void DrawIOSButtons2() {
	}
	
	/// <summary>
	/// iOS main page. It has icon toggles for sound and the touch dpad, plus buttons for credits,
	/// the about page, purchase restore, and a continue button that leaves to the start scene.
	/// </summary>
	private void DrawIOSButtons() {
		BoxesMargin_Y = 45;
		GUI.matrix = GetMatrix();
		GUI.skin = OurSkin;
		
		//box
		float boxx = 950;
		float boxy = 810;
		float boxLeft = (1600-boxx)/2;
		float boxTop = (900-boxy)/2;
		GUI.Box( new Rect(boxLeft,boxTop, boxx, boxy), string.Empty );
		
		//logo
		GUI.DrawTexture( new Rect( 800-(inputManagerLogoIOS.width/2), 100, inputManagerLogoIOS.width, inputManagerLogoIOS.height), inputManagerLogoIOS, ScaleMode.ScaleAndCrop );
	
		float buttonstart = 220;
		float boxheight = 110;
		float boxwidth = 280;
		float buttonheight = 100;
		float boxmiddle = 800;
		
		Texture2D currentTexture = soundOffTexture;
		string tempSoundText = "Sound Off";
		if( soundOn ) {
			tempSoundText = "Sound On";
			currentTexture = soundOnTexture;
		}
		
		float sndheight = 90;
		
		// Sound is applied through the audio controller right away. It is not stored in this
		// class.
		if( GUI.Button( new Rect(866,sndheight,128,128), currentTexture, smallText ) ) {
			soundOn = !soundOn;
			audioControl.SetSoundState(soundOn);
			audio.Play();
		}	
		GUI.Label( new Rect(802,sndheight+128,256,48), tempSoundText );
		
		// The value 0 means the on-screen dpad is shown and 1 means it is hidden. The toggle flips
		// between them, and the change check below saves the new value.
		Texture2D currentTouchTexture = touchPadOnTexture;
		string tempText = "HUD Dpad On";
		if( IOStouchPadOn == 1 ) {
			tempText = "HUD Dpad Off";
			currentTouchTexture = touchPadOffTexture;
		}
		
		if( GUI.Button( new Rect(606,sndheight,128,128), currentTouchTexture, smallText ) ) {
			if( IOStouchPadOn == 0 ) {
			IOStouchPadOn = 1;
			} else {
			IOStouchPadOn = 0;
			}
		}
		if( IOStouchPadOn != IOStouchPadOn0 ) {
			audio.Play();
			IOStouchPadOn0 = IOStouchPadOn;
				PlayerPrefs.SetInt("IOStouchPadOn",IOStouchPadOn);		
		}
		GUI.Label( new Rect(542,sndheight+128,256,48), tempText );
		
		//text
		tempSoundText = "SOUND OFF";
		if( soundOn ) {
			tempSoundText = "SOUND ON";
		}
		
		//CREDITS
		if( GUI.Button( new Rect(boxmiddle-boxwidth/2, buttonstart+boxheight, boxwidth, buttonheight), "CREDITS")) {
			// Closes the menu first, so bindings are saved and paused audio replays, then the fade
			// loads the credits scene.
			if(Input.GetMouseButtonUp(0)) {
				SetMenuState(false);
				fadePlane.LoadLevel("Credits");
				audio.Play();		
			}			
		}
		
		
		//ABOUT
		if( GUI.Button( new Rect(boxmiddle-boxwidth/2, buttonstart+boxheight*2, boxwidth, buttonheight), "ABOUT")) {
			if(Input.GetMouseButtonUp(0)) {
				drawEULA = true;
				audio.Play();
				return;
			}		
		}
		
		//RESTORE
		if( GUI.Button( new Rect(boxmiddle-boxwidth/2, buttonstart+boxheight*3, boxwidth, buttonheight), buttonRestore)) {
			// Starts the store restore. isRestoring keeps the waiting screen up until RestoreEnd
			// or RestoreSuccess clears it.
			if(Input.GetMouseButtonUp(0)) {
				isRestoring = true;
				audio.Play();
				StoreKitBinding.restoreCompletedTransactions();
			}		
		}
		
		//CONTINUE
		if( GUI.Button( new Rect(boxmiddle-boxwidth/2, buttonstart+boxheight*4.2f, boxwidth, buttonheight), "CONTINUE")) {
			// Sets ShowAdditionalCredits before loading the start scene.
			if(Input.GetMouseButtonUp(0)) {
				SetMenuState(false);
				PlayerPrefs.SetInt("ShowAdditionalCredits",1);
				optionsControl.fadePlane.LoadLevel("Start");
				audio.Play();
			}		
		}
	}
	
	/// <summary>
	/// Desktop main page. Each GUIhelpers.Button id ("Controls", "Sound", and so on) must match a
	/// mapping name in guiMapDisplayButtons, or gamepad navigation cannot reach that button.
	/// </summary>
	private void DrawButtons() {
		BoxesMargin_Y = 45;
		GUI.matrix = GetMatrix();
		float mousex = Input.mousePosition.x;
		float mousey = Input.mousePosition.y;
		Vector3 mousePos = GUI.matrix.inverse.MultiplyPoint3x4( new Vector3(mousex,Screen.height-mousey, 1) );
		
		GUI.skin = OurSkin;
		
		//box
		float boxx = 800;
		float boxLeft = (1600-boxx)/2;
		float boxTop = (900-globalBoxSize)/2;
		GUI.Box( new Rect(boxLeft,boxTop, boxx, globalBoxSize), string.Empty );
		
		//logo
		GUI.DrawTexture( new Rect( 800-(inputManagerLogo.width/2), 100, inputManagerLogo.width, inputManagerLogo.height), inputManagerLogo, ScaleMode.ScaleAndCrop );
		
		int localBoxSize = 100;
		
		DescriptionSize = 170;

		localBoxSize += 20;
		float startY = 235;
		float boxheight2 = 130;
		float boxwidth = 270;
		float boxwidth2 = 270;
		float continueButtonHeight = 100;
		
		GUIStyle ourStyle = skin.GetStyle("Button");
		GUIStyle ourStyleHover = skin.GetStyle("ButtonHover");
		
		//update controller mappings
		guiMapDisplayButtons.UpdateMe();
		
		//CONTROLS
		if( GUIhelpers.Button( new Rect(800-boxwidth2,startY,boxwidth2,continueButtonHeight), "Controls", "Controls",  ourStyle, ourStyleHover, guiMapDisplayButtons ) ) {
			// Moves gamepad focus to the controls map before the page switches, so the next pass
			// is driven by the right map.
			guiMapDisplayControls.Activate();
			displayControlSettings = true;
			audio.Play();
		}	
		
		string tempSoundText = "Sound Off";
		if( soundOn ) {
			tempSoundText = "Sound On";
		}
		
		//SOUND
		if( GUIhelpers.Button( new Rect(800,startY,boxwidth2,continueButtonHeight), tempSoundText, "Sound", ourStyle, ourStyleHover, guiMapDisplayButtons ) ) {
			soundOn = !soundOn;
			audioControl.SetSoundState(soundOn);
			audio.Play();
		}
		
		if( GUIhelpers.Button( new Rect(800,startY+boxheight2,boxwidth,continueButtonHeight), "Credits", "Credits",  ourStyle, ourStyleHover, guiMapDisplayButtons ) ) {
			SetMenuState(false);
			fadePlane.LoadLevel("Credits");
			audio.Play();
		}
		if( GUIhelpers.Button( new Rect(800-boxwidth/2,startY+boxheight2*2,boxwidth,continueButtonHeight), "Display", "Display",  ourStyle, ourStyleHover, guiMapDisplayButtons ) ) {
			displayGraphicsSettings = true;
			guiMapDisplayGraphics.Activate(); //MAP
			audio.Play();
		}
		
		// Opens the reset prompt. OnGUI gives confirmationOn priority over the menu from the next
		// pass.
		if( GUIhelpers.Button( new Rect(800-boxwidth,startY+boxheight2,boxwidth,continueButtonHeight), "Reset Game" , "Reset Game", ourStyle, ourStyleHover, guiMapDisplayButtons ) ) {
			confirmationOn = true;
			guiMapDisplayConfirmation.Activate();
			audio.Play();
		}
		
		// Closes the menu, which saves bindings, and fades to the start scene.
		if( GUIhelpers.Button( new Rect(800-boxwidth/2,globalContinuePosition,boxwidth,continueButtonHeight), "Continue", "Continue", ourStyle, ourStyleHover, guiMapDisplayButtons ) ) {
			SetMenuState(false);
			optionsControl.fadePlane.LoadLevel("Start");
			audio.Play();
		}
		
	}
	
	/// <summary>
	/// Unless duplicates are allowed, clears every other slot bound to testkey. fromWhere is the
	/// row and fromWhere2 the column (1 primary, 2 alternate) just rebound. The slot itself is
	/// skipped, but the other column of the same row is cleared if it matches. A cleared slot shows
	/// "None" and is saved right away.
	/// </summary>
	private void CheckDoubles( KeyCode testkey, int fromWhere, int fromWhere2 ) {
		if( !allowDuplicates ) {
			for( int i=0; i<DescriptionString.Length; i++ ) {
				if( testkey == inputKey[i] ) {
					// A primary in the same row is exempt only when the primary column was
					// rebound, because that slot holds the new key itself.
					if( i != fromWhere || fromWhere2 ==2) {
						//set to nothing
						inputKey[i] = 0;
						inputBool[i] = false;
						inputString[i] = inputKey[i].ToString();
						joystickActive[i] = false;
						joystickString[i] = "#";
						saveInputs();
					}
				}
				
				//second
				if( testkey == inputKey2[i] ) {
					if( i != fromWhere || fromWhere2 ==1) {
						//set to nothing
						inputKey2[i] = 0;
						inputBool2[i] = false;
						inputString2[i] = inputKey2[i].ToString();
						joystickActive2[i] = false;
						joystickString2[i] = "#";
						saveInputs();
					}
				}
				
			}
		}
	}
	
	/// <summary>
	/// Axis version of CheckDoubles. It clears slots whose axis name equals testAxisString, with
	/// the same row and column rules.
	/// </summary>
	private void checDoubleAxis( string testAxisString, int fromWhere, int fromWhere2 ) {
		if( !allowDuplicates ) {
			for( int i=0; i<DescriptionString.Length; i++ ) {
				if( testAxisString == joystickString[i] ) {
					if( i != fromWhere || fromWhere2 ==2) {
						//set to nothing
						inputKey[i] = 0;
						inputBool[i] = false;
						inputString[i] = inputKey[i].ToString();
						joystickActive[i] = false;
						joystickString[i] = "#";
						saveInputs();
					}
				}
				
				//second
				if( testAxisString == joystickString2[i] ) {
					if( i != fromWhere || fromWhere2 ==1) {
						//set to nothing
						inputKey2[i] = 0;
						inputBool2[i] = false;
						inputString2[i] = inputKey2[i].ToString();
						joystickActive2[i] = false;
						joystickString2[i] = "#";
						saveInputs();
					}
				}
				
			}
		}
	}
	
	private void DrawFacebook() {
		
	}

	
	/// <summary>
	/// Maps the 1600x900 design canvas onto the camera so its full height fits, and centres it
	/// horizontally. At 1920x1080 the aspect ratio matches 16:9, so the offset is 0 and the scale
	/// is 1920/1600 = 1.2 on both axes.
	/// </summary>
	Matrix4x4 GetMatrix() {
		float actualAspect = 1.7777778f;
		// The ratio of the design aspect to the screen aspect. Multiplying the width-based scale
		// by it turns the scale into a height-based one.
		float currentAspect = Camera.main.pixelWidth/Camera.main.pixelHeight;
		actualAspect = actualAspect/currentAspect;
		
		float horizonalAdjustment = 0;
		// The canvas's extra scaled width beyond the screen, halved and applied as a negative x
		// offset, so the overflow is split evenly on both sides.
		horizonalAdjustment = (Camera.main.pixelWidth * actualAspect) - Camera.main.pixelWidth;
		if( horizonalAdjustment != 0 ) horizonalAdjustment = horizonalAdjustment/2;
		Vector3 ourPos = new Vector3( -horizonalAdjustment,0,0 );
		Quaternion ourRot = Quaternion.Euler (0,0,0);
		Vector3 ourSize = new Vector3( Camera.main.pixelWidth/1600 * actualAspect, Camera.main.pixelWidth/1600 * actualAspect,1);
		
		return Matrix4x4.TRS ( ourPos, ourRot, ourSize );
	}

	/// <summary>
	/// Gamepad navigation maps, one per desktop page, built in CreateControllerMappings. Each page
	/// calls UpdateMe on its map, and page changes call Activate on the next page's map.
	/// </summary>
	GUIMap guiMapDisplayButtons;
	GUIMap guiMapDisplayGraphics;
	GUIMapConfirm guiMapDisplayConfirmation;
	GUIMap guiMapDisplayControls;
		
	/// <summary>
	/// Labels for the quality toolbar. The index picked is passed straight to
	/// QualitySettings.SetQualityLevel, so the six entries line up with levels 0 to 5.
	/// </summary>
	private string[] qualityStrings = new string[] { "Fast", "Simple", "Fair", "Good", "Great", "Best" };
	
	public GUISkin scrollListSkin;
	private Vector2 scrollPosition = Vector2.zero;
	
	/// <summary>
	/// Shared layout values for the desktop pages: the box height and the y position of each
	/// Continue button.
	/// </summary>
	private int globalBoxSize = 850;
	private int globalContinuePosition = 730;
	
	private bool displayGraphicsSettings = false;

	private bool displayControlSettings = false;
	
	private bool displayControlSettingsController = false;
	
	/// <summary>
	/// The selected anti-aliasing toolbar index and its last applied copy.
	/// </summary>
	private int antiAliasing = 0;
	private int antiAliasing0 = 0;
	
	/// <summary>
	/// Quality level from QualitySettings and the last level applied by the graphics page.
	/// </summary>
	protected int qualitySetting = 0;
	protected int qualitySetting0 = 0;
		
	//screen res
	private int currentResolution = 0;
	/// <summary>
	/// currentResolution0 holds the index before this pass's change, so a rejected or timed-out
	/// change can revert to it.
	/// </summary>
	private int currentResolution0 = 0;
	private string[] resolutionList;
	
	/// <summary>
	/// The pixel size in effect before the last resolution change, restored when the prompt is
	/// rejected or times out.
	/// </summary>
	private Resolution lastResolution;
	private bool showResWarning = false;
	private bool showResWarningFullScreen = false;
	private float resTimer = 0;
	
	private bool requireControllerReset = false;
		
		
	/// <summary>
	/// Builds the gamepad maps from GUIControllerMapping entries. Each entry names a control by the
	/// same id used in the draw code, plus neighbouring ids. Renaming a control id in one place
	/// without the other breaks navigation to it.
	/// </summary>
	void CreateControllerMappings() {
		//buttons
		guiMapDisplayButtons = new GUIMap();
		List<GUIControllerMapping> tempList = new List<GUIControllerMapping>();
		// The Continue entry is the one set as active below, so focus starts on it when the page
		// opens.
		GUIControllerMapping tempMap1 = new GUIControllerMapping("Continue", "Display",  string.Empty, string.Empty, string.Empty );
		tempList.Add(tempMap1);
		GUIControllerMapping tempMap2 = new GUIControllerMapping("Display", "Reset Game", "Continue", string.Empty, string.Empty );
		tempList.Add(tempMap2);
		GUIControllerMapping tempMap3 = new GUIControllerMapping("Reset Game", "Controls", "Display", string.Empty, "Credits" );
		tempList.Add(tempMap3);
		GUIControllerMapping tempMap4 = new GUIControllerMapping("Credits", "Sound", "Display", "Reset Game", string.Empty );
		tempList.Add(tempMap4);
		GUIControllerMapping tempMap5 = new GUIControllerMapping("Sound", string.Empty, "Credits", "Controls", string.Empty );
		tempList.Add(tempMap5);
		GUIControllerMapping tempMap6 = new GUIControllerMapping("Controls", string.Empty, "Reset Game", string.Empty, "Sound" );
		tempList.Add(tempMap6);
		
		guiMapDisplayButtons.allButtons = tempList.ToArray();
		guiMapDisplayButtons.activeButton = tempMap1;
		
		//graphics
		guiMapDisplayGraphics = new GUIMap();
		tempList = new List<GUIControllerMapping>();
		// The graphics page starts focused on Continue.
		GUIControllerMapping tempGraphics1 = new GUIControllerMapping("Continue", "Quality", string.Empty, string.Empty, string.Empty );
		tempList.Add(tempGraphics1);
		//TOP
		GUIControllerMapping tempGraphics2 = new GUIControllerMapping("Quality", "Resolution", "Continue", string.Empty, string.Empty, GUICustomControl.Toolbar);
		// Toolbar length 6 matches the six qualityStrings, and the two-option toolbars below match
		// the YES/NO array.
		tempGraphics2.toolBarLength = 6;
		tempGraphics2.toolBarPos = 3;
		tempList.Add(tempGraphics2);
		GUIControllerMapping tempGraphics3 = new GUIControllerMapping("Resolution", string.Empty, "Quality", string.Empty, "FullScreen", GUICustomControl.ScrollArea);
		tempGraphics3.toolBarLength = 4;//string[4]
		tempGraphics3.toolBarPos = 3;
		tempList.Add(tempGraphics3);
		//MIDDLE
		GUIControllerMapping tempGraphics4 = new GUIControllerMapping("FullScreen", string.Empty, "AntiAliasing", "Resolution", string.Empty, GUICustomControl.Toolbar);
		tempGraphics4.toolBarLength = 2;//string[2]
		tempGraphics4.toolBarPos = 0;
		tempList.Add(tempGraphics4);
		GUIControllerMapping tempGraphics5 = new GUIControllerMapping("AntiAliasing", "FullScreen", "Quality", "Resolution", string.Empty, GUICustomControl.Toolbar);
		tempGraphics5.toolBarLength = 2;//string[2]
		tempGraphics5.toolBarPos = 0;
		tempList.Add(tempGraphics5);
		
		guiMapDisplayGraphics.allButtons = tempList.ToArray();
		guiMapDisplayGraphics.activeButton = tempGraphics1;
		
		
		//confirmation
		guiMapDisplayConfirmation = new GUIMapConfirm();
		tempList = new List<GUIControllerMapping>();
		GUIControllerMapping tempConfirm1 = new GUIControllerMapping("Yes", string.Empty, string.Empty, string.Empty, "No" );
		tempList.Add(tempConfirm1);
		GUIControllerMapping tempConfirm2 = new GUIControllerMapping("No", string.Empty, string.Empty, "Yes", string.Empty );
		tempList.Add(tempConfirm2);

		guiMapDisplayConfirmation.allButtons = tempList.ToArray();
		// Focus starts on "No", so a stray confirm press does not wipe save data.
		guiMapDisplayConfirmation.activeButton = tempConfirm2;
		
		//controls
		guiMapDisplayControls = new GUIMap();
		tempList = new List<GUIControllerMapping>();
		GUIControllerMapping tempControl1 = new GUIControllerMapping("Continue", "Controller", string.Empty, string.Empty, string.Empty );
		tempList.Add(tempControl1);
		GUIControllerMapping tempControl2 = new GUIControllerMapping("Controller", string.Empty, "Continue", "Keyboard", string.Empty );
		tempList.Add(tempControl2);
		GUIControllerMapping tempControl3 = new GUIControllerMapping("Keyboard", string.Empty, "Continue", string.Empty, "Controller" );
		tempList.Add(tempControl3);
		
		guiMapDisplayControls.allButtons = tempList.ToArray();
		guiMapDisplayControls.activeButton = tempControl1;
		
	}
}
