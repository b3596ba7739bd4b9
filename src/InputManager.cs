/*
 * Keeps, for each action, two keyboard bindings and two optional joystick axes. Each frame it
 * turns them into held, pressed and released flags, and it draws the pause menu where those
 * bindings and the touch control styles are changed. Init must run first: it sizes every parallel
 * array from GetDefaultDescriptions, seeds PlayerPrefs through ResetDefaults when the stored
 * layout is missing or has a different action count, and then fills the arrays through loadConfig.
 * While the menu is closed, Update calls inputSetBools; SetMenuState opens and closes the menu,
 * pausing time and audio, and OnGUI picks the desktop or touch screens from drawIOSButtons and the
 * display flags. Binding changes go back to PlayerPrefs through saveInputs as '*'-joined strings,
 * which loadConfig splits again.
 */
using UnityEngine;
using System;
using System.Collections.Generic;



/// <summary>
/// Index i in every per-action array below refers to the same action as DescriptionString[i], so
/// all of them must keep the same length and order.
/// </summary>
public class InputManager : ObjectBase
{
	#region "variables"


	/// <summary>
	/// True between SetMenuState(true) and SetMenuState(false); it gates both the per-frame polling
	/// in Update and all drawing in OnGUI.
	/// </summary>
	bool menuOn;


	public Texture2D inputManagerLogo;
	public Texture2D inputManagerLogoIOS;
	public Texture2D controllerLayout;
	/// <summary>
	/// Must run before Update or OnGUI read any array, because every per-action array is null until
	/// here. It needs a main camera carrying GameControl, whose audio control and fade plane are
	/// cached here.
	/// </summary>
	internal void  Init ()
	{
		OurSkin = skin;
		// When IsEditor() returns false, the touch menu and its skin replace the desktop ones;
		// OnGUI branches on drawIOSButtons.
		if(!IsEditor())
		{
			drawIOSButtons = true;
			OurSkin = IosSkin;
		}
		DescriptionString = GetDefaultDescriptions();
		// All per-action arrays take the length of DescriptionString, 10 with the shown defaults.
		// loadConfig later replaces the string arrays with split results one entry longer, the
		// extra entry being the empty text after the final '*'.
		inputBool = new bool[DescriptionString.Length];
		inputString = new string[ DescriptionString.Length ];
		inputKey = new KeyCode[ DescriptionString.Length ];
		joystickActive = new bool[ DescriptionString.Length ];
		joystickString = new string[DescriptionString.Length];
		
		// Second InputKey
		inputBool2 = new bool[DescriptionString.Length];
		inputString2 = new string[ DescriptionString.Length ];
		inputKey2 = new KeyCode[ DescriptionString.Length ];
		joystickActive2 = new bool[ DescriptionString.Length ];
		joystickString2 = new string[DescriptionString.Length];
		
		isInput = new bool[ DescriptionString.Length ];
		isInputDown = new bool[ DescriptionString.Length ];
		isInputUp = new bool[ DescriptionString.Length ];
		
		tempLength = PlayerPrefs.GetInt("KeyLength");
		
		tempjoy1 = new bool[ DescriptionString.Length ];
		tempjoy2 = new bool[ DescriptionString.Length ];

		
		// this loads the default settings or what we saved last time
		if (!PlayerPrefs.HasKey("KeyCodes") || !PlayerPrefs.HasKey("KeyCodes2") || PlayerPrefs.GetInt("KeyLength") != DescriptionString.Length)
		{
			ResetDefaults();
		}
		// A saved layout with a different action count is replaced by the defaults above, so the
		// arrays are never filled from mismatched tokens.
		tempLength = PlayerPrefs.GetInt("KeyLength");
		if ( PlayerPrefs.HasKey("KeyCodes") && tempLength == DescriptionString.Length )
		{
			// ResetDefaults only writes PlayerPrefs, so on a first run the default keys reach
			// inputKey and inputKey2 through this load.
			loadConfig();
		}
		
		for ( int i = 0; i < DescriptionString.Length; i++)
		{
			isInput[i] = false;
			isInputDown[i] = false;
			isInputUp[i] = false;

			// tempjoy1 true means an axis may report a new press; tempjoy2 false means no held
			// axis is waiting to report its release. See inputSetBools.
			tempjoy1[i] = true;
			tempjoy2[i] = false;
		}
		
		// Snapshot of the audio sources that exist now; SetMenuState pauses and resumes only
		// these, indexed in step with audioPlaying.
		allAudio = (AudioSource[])FindObjectsOfType(typeof(AudioSource));
		audioPlaying = new bool[allAudio.Length];		
		gameControl = Camera.main.GetComponent<GameControl>();
		
		audioControl = gameControl.GetAudioControl();
		
		soundOn = audioControl.soundOn;
		
		fadePlane = gameControl.fadePlane;
		
		// PlayerPrefs.GetInt returns 0 for a missing key, so a fresh install starts with control
		// style 0, the touch pad shown and double-tap throwing. Each '0' copy holds the last
		// applied value, so the draw methods can spot a change and save it once.
		IOScontrolStyle = PlayerPrefs.GetInt("IOScontrolStyle");
		IOScontrolStyle0 = IOScontrolStyle;
		
		IOStouchPadOn = PlayerPrefs.GetInt("IOStouchPadOn");
		IOStouchPadOn0 = IOStouchPadOn;
		
		IOSthrowStyle = PlayerPrefs.GetInt("IOSthrowStyle");
		IOSthrowStyle0 = IOSthrowStyle;
		

		qualitySetting = QualitySettings.GetQualityLevel();
		// Builds the controller navigation maps that DrawButtons and the settings screens update
		// each pass; those draw calls need them to exist.
		CreateControllerMappings();
	}
	

	
	/// <summary>
	/// Opens or closes the menu without jumping to the touch controls screen.
	/// </summary>
	internal void  SetMenuState ( bool on )
	{
		SetMenuState(on, false);
	}
	/// <summary>
	/// Opening records which sources were playing and pauses them, then freezes time. Closing
	/// resumes exactly those sources, restores time scale 1 and saves the bindings, so every close
	/// writes PlayerPrefs.
	/// </summary>
	internal void SetMenuState ( bool on, bool jumpToControls )
	{
		if (!on)
		{
			for (int i=0; i<allAudio.Length;i++)
			{
				if ( audioPlaying[i] )
				{
					allAudio[i].Play();
				}
			}
			Time.timeScale = 1;
			menuOn = false;
			saveInputs();
			
		}
		else
		{
			// Cancels any slot left waiting for a key from an earlier visit, so the first key
			// press in the menu does not rebind anything.
			ResetInputBools();
			for (int i=0; i<allAudio.Length; i++)
			{
				if (allAudio[i].isPlaying)
				{
					allAudio[i].Pause();
					audioPlaying[i] = true;
				}
				else
				{
					audioPlaying[i] = false;
				}
			}
			Time.timeScale = 0;
			menuOn = true;
			if(jumpToControls)
			{
				// Makes the touch menu open on its controls screen; this flag is only read when
				// drawIOSButtons is set.
				drawIOSControls = true;	
			}
		}
	}




	#endregion "variables"	

	/// <summary>
	/// Polling stops while the menu is open, so isInput, isInputDown and isInputUp keep the values
	/// from the last unpaused frame.
	/// </summary>
	void  Update ()
	{
		if(!menuOn)
		{
			inputSetBools();			
		}
	}


	/// <summary>
	/// Clears every waiting-for-a-key flag in both columns, so at most one slot listens at a time.
	/// </summary>
	void ResetInputBools()
	{
		for ( int i = 0; i < inputBool.Length; i++)
		{
			inputBool[i] = false;
			inputBool2[i] = false;
		}
	}
	/// <summary>
	/// Draws only while menuOn is set. On desktop, displayControlSettings or
	/// displayControlSettingsController picks a settings screen and the main buttons are the
	/// fallback; on touch, drawIOSControls picks between the main buttons and the controls screen.
	/// </summary>
	void  OnGUI ()
	{
		
		// draw menu items
		if ( menuOn )
		{
			if(!drawIOSButtons)
			{
				if ( displayControlSettings )
				{
					DrawControlSettings();
				}
				else if(displayControlSettingsController)
				{
					DrawControlSettingsController();
				}
				else
				{
					DrawButtons();
				}
			}
			else
			{
				if(!drawIOSControls)
				{
					DrawIOSButtons();
				}
				else
				{
					DrawIOSControls();
				}
			}
			
			
		}
		
	}
	
	#region "variables"	
	/// <summary>
	/// Action labels; their count is the action count for every parallel array.
	/// </summary>
	string[] DescriptionString;
	/// <summary>
	/// Primary and secondary binding per action; KeyCode 0 means the slot is empty.
	/// </summary>
	internal KeyCode[] inputKey;
	internal KeyCode[] inputKey2;
	KeyCode[] default_inputKeys;
	KeyCode[] alt_default_inputKeys;
	
	/// <summary>
	/// Per slot, true while that slot waits for the next key or mouse button in
	/// DrawControlSettings.
	/// </summary>
	bool[] inputBool;
	bool[] inputBool2;
	
	/// <summary>
	/// Text shown on each binding button: the KeyCode name with any leading 'Alpha' removed, so
	/// Alpha1 shows as 1.
	/// </summary>
	string[] inputString ;
	string[] inputString2 ;
	[HideInInspector()]
	public bool[] joystickActive;
	[HideInInspector()]
	public bool[] joystickActive2;
	
	[HideInInspector()]
	public string[] joystickString;
	[HideInInspector()]
	public string[] joystickString2;
	
	/// <summary>
	/// Edge state for axes: tempjoy1 arms a press, and tempjoy2 remembers a held axis so its
	/// release is reported once.
	/// </summary>
	bool[] tempjoy1;
	bool[] tempjoy2;
	public bool mouseAxisOn;
	[HideInInspector()]
	public bool[] isInput;
	[HideInInspector()]
	public bool[] isInputDown;
	[HideInInspector()]
	public bool[] isInputUp;
	string tempkeyPressed;
	
	/// <summary>
	/// When false, CheckDoubles empties every other slot already holding a newly bound key.
	/// </summary>
	public bool allowDuplicates;
	
	// must be hard coded
	
	public float Boxes_Y = 300;
	public float BoxesMargin_Y = 30;
	public  int DescriptionSize = 40;
	
	public int buttonSize = 40;
	public float resetbuttonLocY = 600;

	public bool mouseButtonsOn = true;
	public GUISkin skin;
	public GUISkin IosSkin;
	GUISkin OurSkin;
	public float analogFeel_gravity = 0.2f;
	[HideInInspector()]
	public float analogFeel_up;
	[HideInInspector()]
	public float analogFeel_down;
	[HideInInspector()]
	public float analogFeel_left;
	[HideInInspector()]
	public float analogFeel_right;
	[HideInInspector()]
	public float analogFeel_jump;
	public float analogFeel_sensitivity = 0.8f;
	int tempLength;
	
	AudioSource[] allAudio;
	/// <summary>
	/// Parallel to allAudio; true where that source was playing when the menu opened.
	/// </summary>
	bool[] audioPlaying;
	GameControl gameControl;
	AudioControl audioControl;
	TransitionWipe fadePlane;
	bool soundOn;
	bool drawIOSButtons;
	
	/// <summary>
	/// Movement style 0 is dynamic, 1 static and 2 path; throw style 0 is double tap, 1 button and
	/// 2 dual stick; touch pad 0 is shown and 1 hidden, matching the buttons in the touch screens.
	/// </summary>
	int IOScontrolStyle;
	int IOScontrolStyle0;
	int IOStouchPadOn;
	int IOStouchPadOn0;
	int IOSthrowStyle;
	int IOSthrowStyle0;
	
	public Texture2D transparentBackground;
	public GUIStyle styleSoundButton;
	public Texture2D soundOnTexture;
	public Texture2D soundOffTexture;
	public Texture2D touchPadOnTexture;
	public Texture2D touchPadOffTexture;
	
	bool drawIOSControls;
	bool displayControlSettings;
	bool displayControlSettingsController;


	// global variables to try to hold all PREFS
	int globalBoxSize = 850;
	int globalContinuePosition = 730;
	protected int qualitySetting;
	protected int qualitySetting0;
	
	/// <summary>
	/// Controller navigation maps filled by CreateControllerMappings; the draw methods here update
	/// and switch between the buttons map and the controls map.
	/// </summary>
	GUIMap guiMapDisplayButtons;
	GUIMap guiMapDisplayGraphics;
	GUIMapConfirm guiMapDisplayConfirmation;
	GUIMap guiMapDisplayControls;
	#endregion
	
	/// <summary>
	/// For each action, merges both keys and both axes into the three flags. An axis counts as held
	/// above 0.95 and as let go below 0.1; readings in between change no edge state, so a stick
	/// resting near the threshold does not flicker.
	/// </summary>
	void  inputSetBools ()
	{
		int i = 0;
		
		//set bools
		for ( i = 0; i < DescriptionString.Length; i++)
		{
			//for KeyOne
			if ( Input.GetKey( inputKey[i] ) ||
			    ( joystickActive[i] && Input.GetAxis( joystickString[i] ) > 0.95f ) ||
			    Input.GetKey( inputKey2[i] ) ||
			    ( joystickActive2[i] && Input.GetAxis( joystickString2[i] ) > 0.95f ) )
			{																							
				isInput[i] = true;
															
			}else{isInput[i] = false;}
		
														
			//for keyone
			if ( Input.GetKeyDown( inputKey[i] ) ||
				Input.GetKeyDown( inputKey2[i] ) )
			{
				isInputDown[i] = true;															

			}else{ isInputDown[i] = false;}
			
			
			// && binds tighter than ||, so each axis is tested with its own active flag. While
			// held, isInputDown is true only on the frame tempjoy1 was still armed. Example:
			// readings 0.5, 0.97, 0.99 give a press on the second frame only.
			if ( joystickActive[i] && 
			    Input.GetAxis( joystickString[i] ) > 0.95f ||
			    joystickActive2[i] && 
			    Input.GetAxis( joystickString2[i] ) > 0.95f )
				
			{
				if (tempjoy1[i])
				{
					isInputDown[i] = true;
					tempjoy1[i] = false;
				}
				else
				{
					isInputDown[i] = false;
				}		
			}
			// Re-arming waits until every active axis for this action is below 0.1; the three
			// branches cover both axes active, only the second, and only the first.
			if (!tempjoy1[i])
			{
				if(joystickActive[i] && Input.GetAxis( joystickString[i] ) < 0.1f  && joystickActive2[i]  && Input.GetAxis( joystickString2[i] ) < 0.1f)
				{
					isInputDown[i] = false;
					tempjoy1[i] = true;
				}

				if (!joystickActive[i] && joystickActive2[i]  && Input.GetAxis( joystickString2[i] ) < 0.1f)
				{
					isInputDown[i] = false;
					tempjoy1[i] = true;
				}

				if (!joystickActive2[i] && joystickActive[i] && Input.GetAxis( joystickString[i] ) < 0.1f)
				{
					isInputDown[i] = false;
					tempjoy1[i] = true;
				}
			}
			
			
			
			// Keyboard release edge; the axis block below sets it back to false while an axis is
			// still held.
			if ( Input.GetKeyUp( inputKey[i] ) ||
				Input.GetKeyUp( inputKey2[i] ) )
			{
					isInputUp[i] = true;
		
				
			}else{ isInputUp[i] = false;}		
					

			
			// While an axis is held, tempjoy2 is set so the later drop below 0.1 can be reported;
			// isInputUp stays false during the hold.
			if ( joystickActive[i] && 
			    Input.GetAxis( joystickString[i] ) > 0.95f ||
			    joystickActive2[i] && 
			    Input.GetAxis( joystickString2[i] ) > 0.95f )
			{
				if (!tempjoy2[i])
				{
					isInputUp[i] = false;	
					tempjoy2[i] = true;
				}
				else
				{
					isInputUp[i] = false;
				}
			}
			

			// Once every active axis is below 0.1, isInputUp is true for this one frame and
			// tempjoy2 clears, so the next frame reads false again.
			if (tempjoy2[i])
			{			
				if ( joystickActive[i] && Input.GetAxis( joystickString[i] ) < 0.1f && joystickActive2[i] && Input.GetAxis( joystickString2[i] ) < 0.1f)
				{
					isInputUp[i] = true;
					tempjoy2[i] = false;			
		
				}
	
				if (!joystickActive[i] && joystickActive2[i] && Input.GetAxis( joystickString2[i] ) < 0.1f)
				{
					isInputUp[i] = true;
					tempjoy2[i] = false;

				}

				if (!joystickActive2[i] && joystickActive[i] && Input.GetAxis( joystickString[i] ) < 0.1f)
				{
					isInputUp[i] = true;
					tempjoy2[i] = false;
				}
				
			}
		
		}
	}
	
	/// <summary>
	/// Walks backwards and prepends, so each string lists actions in index order and ends with '*'.
	/// Example: primary keys W and S, stored as their KeyCode integers 119 and 115, give
	/// "119*115*". Axis strings use joystickString, '#' for none, and KeyLength records the action
	/// count that Init compares against.
	/// </summary>
	void  saveInputs ()
	{
		string keyCodesKey = string.Empty, axesNames = string.Empty, descriptions = string.Empty;
		string keyCodesKey2 = string.Empty, axesNames2 = string.Empty, descriptions2 = string.Empty;
		for ( int i = DescriptionString.Length - 1; i > -1; i-- )
		{
			
			keyCodesKey = ( (int)inputKey[i] ) + "*" + keyCodesKey;
			axesNames = ( joystickString[i] ) + "*" + axesNames;
			descriptions = ( inputString[i] ) + "*" + descriptions;
			
			keyCodesKey2 = ( (int)inputKey2[i] ) + "*" + keyCodesKey2;
			axesNames2 = ( joystickString2[i] ) + "*" + axesNames2;
			descriptions2 = ( inputString2[i] ) + "*" + descriptions2;
		}
		
		PlayerPrefs.SetString("KeyCodes", keyCodesKey );
		PlayerPrefs.SetString("Joystick_input", axesNames );
		PlayerPrefs.SetString("Names_input", descriptions );
		
		PlayerPrefs.SetString("KeyCodes2", keyCodesKey2 );
		PlayerPrefs.SetString("Joystick_input2", axesNames2 );
		PlayerPrefs.SetString("Names_input2", descriptions2 );
		
		PlayerPrefs.SetInt("KeyLength", DescriptionString.Length );
	}
	
	/// <summary>
	/// Writes default bindings to PlayerPrefs only; the arrays are filled when loadConfig reads
	/// them back. A default table whose length differs from the action count is replaced by one of
	/// KeyCode 0 entries, leaving those slots empty, and every axis entry is '#'.
	/// </summary>
	void  ResetDefaults ()
	{
		default_inputKeys = GetDefaultKeys();
		alt_default_inputKeys = GetDefaultKeysAlt();
		if ( default_inputKeys.Length != DescriptionString.Length )
		{
			default_inputKeys = new KeyCode[ DescriptionString.Length ];
		}
		
		if ( alt_default_inputKeys.Length != default_inputKeys.Length)
		{
			alt_default_inputKeys = new KeyCode[default_inputKeys.Length];
		}
		
		string keyCodesKey = string.Empty, axesNames = string.Empty, descriptions = string.Empty;
		string keyCodesKey2 = string.Empty, axesNames2 = string.Empty, descriptions2 = string.Empty;
		for ( int i = DescriptionString.Length - 1; i > -1; i-- )
		{
			// Same backward prepend as saveInputs; the axis string only appends '#*', which gives
			// the same text in any order. The writes inside the loop are overwritten each pass, so
			// what remains after the i = 0 pass covers all actions.
			keyCodesKey = ( (int)default_inputKeys[i] ) + "*" + keyCodesKey;
			axesNames += "#*";
			// Stored with the full KeyCode name such as Alpha1; loadConfig strips the prefix when
			// reading it back.
			descriptions = ( default_inputKeys[i].ToString() ) + "*" + descriptions;
	
			PlayerPrefs.SetString("KeyCodes", keyCodesKey );
			PlayerPrefs.SetString("Joystick_input", axesNames );
			PlayerPrefs.SetString("Names_input", descriptions );
			
			keyCodesKey2 = ( (int)alt_default_inputKeys[i] ) + "*" + keyCodesKey2;
			axesNames2 += "#*";
			descriptions2 = ( alt_default_inputKeys[i].ToString() ) + "*" + descriptions2;
	
			PlayerPrefs.SetString("KeyCodes2", keyCodesKey2 );
			PlayerPrefs.SetString("Joystick_input2", axesNames2 );
			PlayerPrefs.SetString("Names_input2", descriptions2 );
			
			PlayerPrefs.SetInt("KeyLength", DescriptionString.Length );
			
		}		
	}
	
	
	/// <summary>
	/// Rebuilds the bindings from the six strings written by saveInputs or ResetDefaults. Init
	/// calls it only when KeyLength equals the action count, and the index loop reads only that
	/// many tokens, so the empty token after the final '*' is never parsed.
	/// </summary>
	void  loadConfig ()
	{
		
		// fill in strings
		
		string tempString = PlayerPrefs.GetString("KeyCodes");
		string tempString2 = PlayerPrefs.GetString("Joystick_input");
		string tempString3 = PlayerPrefs.GetString("Names_input");
		
		string tempStringb = PlayerPrefs.GetString("KeyCodes2");
		string tempString2b = PlayerPrefs.GetString("Joystick_input2");
		string tempString3b = PlayerPrefs.GetString("Names_input2");
		
		// split each token on the *'s
		
		string[] tempStringArray = tempString.Split("*"[0]);
		joystickString = tempString2.Split("*"[0]);
		inputString = tempString3.Split("*"[0]);
		
		
		string[] tempStringArrayb = tempStringb.Split("*"[0]);
		joystickString2 = tempString2b.Split("*"[0]);
		inputString2 = tempString3b.Split("*"[0]);
		
		// Remove(0, 5) drops the first five characters of a label containing 'Alpha', so "Alpha3"
		// becomes "3".
		for ( int i = 0; i < inputString.Length; i ++)
		{
			if ( inputString[i].Contains("Alpha"))
			{
				inputString[i] = inputString[i].Remove(0, 5 );
			}
			
			if ( inputString2[i].Contains("Alpha"))
			{
				inputString2[i] = inputString2[i].Remove(0, 5 );
			}
		}
		
		// parse and fill in data
			for ( int i = 0; i < DescriptionString.Length; i++)	
		{
			
			int tempInt = 0;
			// A token that does not parse leaves tempInt at 0, so that slot loads as KeyCode 0, an
			// empty binding.
			int.TryParse( tempStringArray[i], out tempInt );
			inputKey[i] = (KeyCode)tempInt;
			
			int tempInt2 = 0;
			int.TryParse( tempStringArrayb[i], out tempInt2 );
			inputKey2[i] = (KeyCode)tempInt2;
			
			// '#' marks no axis; any other stored text counts as an axis name, including an empty
			// one.
			if ( joystickString[i] == "#")
			{
				joystickActive[i] = false;
			}
			else
			{
				joystickActive[i] = true;
			}
			
			
			if ( joystickString2[i] == "#" )
			{
				joystickActive2[i] = false;
			}
			else
			{
				joystickActive2[i] = true;
			}
		}
		
	}
	
	/// <summary>
	/// Main touch pause screen, drawn in a 1600 by 900 space that the GUI matrix fits to screen
	/// height and centres horizontally. Example on a 1024 by 768 screen: window aspect 1.333,
	/// scaleheight 1.7778 / 1.333 = 1.333, scale 1024 / 1600 × 1.333 ≈ 0.853, so 900 units span 768
	/// pixels, 1600 span about 1365, and the shift of (1365 - 1024) / 2 ≈ 171 pixels trims both
	/// sides equally.
	/// </summary>
	void  DrawIOSButtons ()
	{
		// Shared field; DrawControlSettings sets its own row spacing before using it.
		BoxesMargin_Y = 45;
		float cameraAspect = 1.7777778f;
		
		float windowAspect = (float) Screen.width / (float) Screen.height;
		float scaleheight = cameraAspect / windowAspect;
		
		float extraLeft = Screen.width * scaleheight - Screen.width;
		if(extraLeft!=0)
		{
			extraLeft/=2;
		}
		Vector3 pos = new Vector3(-extraLeft, 0, 0);
		Quaternion rot = Quaternion.Euler(0, 0, 0);
		Vector3 scale = new Vector3(Screen.width / 1600.0f * scaleheight, Screen.width / 1600.0f * scaleheight, 1.0f);		
		Matrix4x4 mat = Matrix4x4.TRS(pos, rot, scale); 
		GUI.matrix = mat; 
		// draw background
		GUI.skin = OurSkin;
		GUI.DrawTexture(new Rect(-10, -10, 1600 + 10,900 + 10), transparentBackground);
		GUI.DrawTexture(new Rect(800 - inputManagerLogoIOS.width / 2, 120, inputManagerLogoIOS.width, inputManagerLogoIOS.height),inputManagerLogoIOS, ScaleMode.ScaleToFit);
			
		float buttonW = 270;
		float buttonH = 110;
		
		int soundButtonYLoc = 290;
		
		Texture2D soundIcon = soundOffTexture;
		string soundy = "Sound Off";
		if (soundOn)
		{
			soundy = "Sound On";
			soundIcon = soundOnTexture;
		}
		
		// Sound toggles at once and is passed to the audio control; it is not written to
		// PlayerPrefs here.
		if (GUI.Button(new Rect(800+ 66, soundButtonYLoc, 128, 128), soundIcon, styleSoundButton))
		{
			soundOn = !soundOn;
			audioControl.SetSoundState(soundOn);
			audio.Play();
		}
		GUI.Label(new Rect(800 + 2, soundButtonYLoc + 128, 256, 48), soundy);
			
		Texture2D tpIcon = touchPadOnTexture;
		string tpy = "HUD Dpad On";
		if (IOStouchPadOn == 1)
		{
			tpIcon = touchPadOffTexture;
			tpy = "HUD Dpad Off";
		}
		if (GUI.Button(new Rect(800 - 194, soundButtonYLoc, 128, 128), tpIcon, styleSoundButton))
		{
			if(IOStouchPadOn==0)IOStouchPadOn=1;
			else IOStouchPadOn=0;
		}
		// Comparing with the last applied value means the save to PlayerPrefs and the update of
		// the player's TouchZone happen once per toggle, not every pass.
		if(	IOStouchPadOn != IOStouchPadOn0)
		{
			IOStouchPadOn0 = IOStouchPadOn;
			audio.Play();
			PlayerPrefs.SetInt("IOStouchPadOn",IOStouchPadOn);
			// Looks the player up through the main camera each time; GameControl there must have a
			// player with a touch zone.
			Player player = Camera.main.GetComponent<GameControl>().thePlayer;
			TouchZone tz = player.touchZone; 
			if(IOStouchPadOn==0)
			{
				tz.isDisabled = false;
			}
			else 
			{
				tz.isDisabled = true;
			}
			
		}
		GUI.Label(new Rect(800 - 258, soundButtonYLoc + 128, 256, 48), tpy);
			
		int contiY = 540;
		if ( GUI.Button( new Rect(800 - buttonW / 2, contiY, buttonW, buttonH), "CONTROLS"))
		{
			// GUI.Button reports the click on release; the extra Input.GetMouseButtonUp(0) check
			// runs the action only when Input also reports the release in that frame.
			if ( Input.GetMouseButtonUp(0))
			{	
				drawIOSControls = true;
				audio.Play();
			}
		}
			// Tripling the width to 810 centres three 270-wide buttons: left edges at 800 - 405 =
			// 395, then 665 and 935.
			buttonW = buttonW * 3;
				contiY = 720;
				if ( GUI.Button( new Rect(800 - buttonW / 2 + 0, contiY, 270, 110), "RESTART"))
			{
				if ( Input.GetMouseButtonUp(0))
				{
					// Closing the menu first resumes paused audio, restores time scale 1 and saves
					// bindings before the level load starts.
					SetMenuState(false);
					fadePlane.LoadLevel(Application.loadedLevelName);
					audio.Play();
				}
			}
			if ( GUI.Button( new Rect(800 - buttonW / 2 + 270, contiY, 270, 110), "QUIT"))
			{
				if ( Input.GetMouseButtonUp(0))
				{
					SetMenuState(false);	
					gameControl.audioControl.MusicLoud();
					fadePlane.LoadLevel("LevelSelect");
					audio.Play();
				}
			}
			if ( GUI.Button( new Rect(800 - buttonW / 2 + 270*2, contiY, 270, 110), "CONTINUE"))
			{
				if ( Input.GetMouseButtonUp(0))
				{
					audio.Play();
					// Continue goes through gameControl.Pause(false) rather than calling
					// SetMenuState here.
					gameControl.Pause(false);
				}
			}
			
		
	}
	
	bool requireControllerReset;
	/// <summary>
	/// Touch controls screen in the same 1600 by 900 space: the top panel picks the movement style,
	/// the bottom one the throw style. Each choice is saved and sent to the player once, when it
	/// differs from its applied copy, and the selected option in each row is drawn with the
	/// 'bluebutton' style.
	/// </summary>
	void  DrawIOSControls ()
	{
		BoxesMargin_Y = 45;
		float cameraAspect = 1.7777778f;
		
		float windowAspect = (float) Screen.width / (float) Screen.height;
		float scaleheight = cameraAspect / windowAspect;
		
		float extraLeft = Screen.width * scaleheight - Screen.width;
		if(extraLeft!=0)
		{
			extraLeft/=2;
		}
		Vector3 pos = new Vector3(-extraLeft, 0, 0);
		Quaternion rot = Quaternion.Euler(0, 0, 0);
		Vector3 scale = new Vector3(Screen.width / 1600.0f * scaleheight, Screen.width / 1600.0f * scaleheight, 1.0f);		
		Matrix4x4 mat = Matrix4x4.TRS(pos, rot, scale); 
		GUI.matrix = mat; 
		// draw background
		GUI.skin = OurSkin;
		GUI.DrawTexture(new Rect(-10, -10, 1600 + 10,900+ 10), transparentBackground);

		
		float buttonW = 270;
		float buttonH = 110;
		
			int contiY = 775;
			float contiX = 800 - buttonW / 2;
			
		if ( GUI.Button( new Rect(contiX, contiY, buttonW, buttonH), "CONTINUE"))
		{
			if ( Input.GetMouseButtonUp(0))
			{
				audio.Play();
				// Returns to DrawIOSButtons on the next OnGUI pass; the menu stays open.
				drawIOSControls = false;
			}
		}
		
		// controls display
		// DRAW ACTUAL AREAS
		
		int buttonBoxY = 30;
		int buttonBoxW = 1100;
		GUI.Box(new Rect(800 - buttonBoxW / 2, buttonBoxY, buttonBoxW,340), string.Empty, ( "window" ));
		
		// description
	
		int  buttonDescY = buttonBoxY-10;
		GUI.Label( new Rect(500,buttonDescY,600,110), "MOVEMENT CONTROLS");
		
		
		// The player stays null when gameControl is missing; style changes are still saved but
		// only applied to a player that exists.
		Player player = null;
		if (gameControl)
		player = gameControl.thePlayer;
		
		
		string description = string.Empty;
		// Each style index has its own help text; a value outside 0 to 2 leaves the description
		// empty.
		if(IOScontrolStyle==0)	description = GetDynamicDescription();
		if(IOScontrolStyle==1)	description = GetFixedDescription();
		if(IOScontrolStyle==2)	description = GetPathDescription();
		
		GUIStyle basicButtonStyle = (IosSkin.GetStyle("button") );
		GUIStyle basicButtonStyle2 = (IosSkin.GetStyle("button") );
		GUIStyle basicButtonStyle3 = (IosSkin.GetStyle("button") );
		if(IOScontrolStyle==0)	basicButtonStyle = (IosSkin.GetStyle("bluebutton") );
		if(IOScontrolStyle==1)	basicButtonStyle2 = (IosSkin.GetStyle("bluebutton") );
		if(IOScontrolStyle==2)	basicButtonStyle3 = (IosSkin.GetStyle("bluebutton") );
		
		if ( GUI.Button( new Rect(800 - 405, buttonBoxY+70, 270, 110),"DYNAMIC", basicButtonStyle))
		{
			IOScontrolStyle=0;
		}
		
		if ( GUI.Button( new Rect(800 - 135, buttonBoxY+70, 270, 110),"STATIC", basicButtonStyle2))
		{
			IOScontrolStyle=1;
		}
		
		if ( GUI.Button( new Rect(800 + 135, buttonBoxY+70, 270, 110),"PATH", basicButtonStyle3))
		{
			IOScontrolStyle=2;
		}
		
		
		// A movement style change also reapplies the current throw style to the player.
		if ( IOScontrolStyle != IOScontrolStyle0)
		{
			audio.Play();
			IOScontrolStyle0 = IOScontrolStyle;
			PlayerPrefs.SetInt("IOScontrolStyle",IOScontrolStyle);
			
			if ( player )
			{
				if(IOScontrolStyle==0)
				{
					// Static and dynamic both use Gesture; the second argument tells them apart.
					player.ChangeControlStyle( ControlStyle.Gesture, false);
				}
				if(IOScontrolStyle==1)
				{
					player.ChangeControlStyle( ControlStyle.Gesture, true);
				}
				if(IOScontrolStyle==2)
				{
					player.ChangeControlStyle( ControlStyle.Path, false);
				}
				
				
				if(IOSthrowStyle==0)
				{
					player.ChangeThrowStyle( RightClickStyle.DoubleTap);
				}
				if(IOSthrowStyle==1)
				{
					player.ChangeThrowStyle( RightClickStyle.Button);
				}
				if(IOSthrowStyle==2)
				{
					player.ChangeThrowStyle( RightClickStyle.TwinStick);
				}
			}
		}
		
		float descW = 1000;
		GUI.Label( new Rect(800-descW/2, buttonBoxY+100,descW,300)
			, description);
		
		
		buttonBoxW = 1100;
		contiY = 400;
		GUI.Box(new Rect(800 - buttonBoxW / 2, contiY, buttonBoxW,340), string.Empty, ( "window" ));
		
		// Path style greys out the throw buttons and shows double tap as selected and described,
		// whatever IOSthrowStyle holds; IOSthrowStyle itself is not changed by this.
		if(IOScontrolStyle==2)GUI.enabled = false;
		
		if(IOScontrolStyle==2)
		{
			GUI.Label( new Rect(300,contiY-10,1000,110), "'Path' control requires Double Tap");
		}
		else
		{
			GUI.Label( new Rect(300,contiY-10,1000,110), "THROW CONTROLS");
		}
		
		
			

		description = string.Empty;
		if(IOSthrowStyle==0)	description = GetDoubleTapDescription();
		if(IOSthrowStyle==1)	description = GetButtonDescription();
		if(IOSthrowStyle==2)	description = GetDualStick();
		if(IOScontrolStyle==2)	description = GetDoubleTapDescription();

		GUIStyle throwButtonStyle = (IosSkin.GetStyle("button") );
		GUIStyle throwButtonStyle2 = (IosSkin.GetStyle("button") );
		GUIStyle throwButtonStyle3 = (IosSkin.GetStyle("button") );
		if(IOSthrowStyle==0)	throwButtonStyle = (IosSkin.GetStyle("bluebutton") );
		if(IOSthrowStyle==1)	throwButtonStyle2 = (IosSkin.GetStyle("bluebutton") );
		if(IOSthrowStyle==2)	throwButtonStyle3 = (IosSkin.GetStyle("bluebutton") );
		if(IOScontrolStyle==2)
		{
			throwButtonStyle = (IosSkin.GetStyle("bluebutton") );
			throwButtonStyle2 = (IosSkin.GetStyle("button") );
			throwButtonStyle3 = (IosSkin.GetStyle("button") );
		}
		
		if ( GUI.Button( new Rect(800 - 405, contiY+70, 270, 110),"DOUBLE TAP", throwButtonStyle))
		{
			IOSthrowStyle=0;
			
		}
		
		if ( GUI.Button( new Rect(800 - 135, contiY+70, 270, 110),"BUTTON", throwButtonStyle2   ))
		{
			IOSthrowStyle=1;
			
		}
		
		if ( GUI.Button( new Rect(800 + 135, contiY+70, 270, 110),"DUAL STICK", throwButtonStyle3 ))
		{
			IOSthrowStyle=2;
			if(IOScontrolStyle==2)
			{
				IOScontrolStyle=0;
			PlayerPrefs.SetInt("IOScontrolStyle",0);
			}
			
			
		}
		// Re-enables GUI after the throw buttons so later controls are not greyed.
		GUI.enabled = true;
		
		// Throw style changes are saved and sent to the player once, the same way as movement
		// style.
		if ( IOSthrowStyle != IOSthrowStyle0)
		{
			IOSthrowStyle0 = IOSthrowStyle;
			PlayerPrefs.SetInt("IOSthrowStyle",IOSthrowStyle);
			
			audio.Play();

			if ( player )
			{
				if(IOSthrowStyle==0)
				{
					
					player.ChangeThrowStyle( RightClickStyle.DoubleTap);
				}
				if(IOSthrowStyle==1)
				{
					player.ChangeThrowStyle( RightClickStyle.Button);
				}
				if(IOSthrowStyle==2)
				{
					player.ChangeThrowStyle( RightClickStyle.TwinStick);
				}
			}
		}
		
		
		
		GUI.enabled = true;
		
		descW = 1000;
		
		
		GUI.Label( new Rect(800-descW/2, contiY+100,descW,300)
			, description);
	}
	
	/// <summary>
	/// Fixed help texts shown under the style buttons in DrawIOSControls.
	/// </summary>
	string GetPathDescription()
	{
		return "Touch the screen and Chuck will try to walk there. Tap Chuck to stop. This works best on larger screens, like the iPad.";
	}
	string GetDynamicDescription()
	{
		return "Touch the screen and move your finger in the direction you want to go. If you move your finger too far, the control area will move with you.";
	}
	string GetFixedDescription()
	{
		return "Touch the screen and move your finger in the direction you want to go. Chuck will move in relation to the point you first touched the screen.";
	}
	string GetButtonDescription()
	{
		return "Touch the zone in the bottom right corner. Adjust your aim with a second finger outside the zone, then lift your finger to throw. Double tap outside the zone to cancel.";
	}
	string GetDoubleTapDescription()
	{
		return "Double tap in the direction you want to throw. Fine tune your aim by moving your finger, then lift your finger to throw. Touch the screen with a second finger to cancel.";
	}
	string GetDualStick()
	{
		return "The screen is divided into two virtual control zones. Left is for movement, right is for throwing the ball. Double tap the left of the screen to cancel a throw.";
	}
	string GetDoubleTapDescriptionPath()
	{
		return "Double tap in the direction you want to throw. Fine tune your aim by gesturing a direction, then lift your finger to throw. Touch the screen with a second finger to cancel.";
	}
	/// <summary>
	/// Desktop pause screen. Each GUIhelpers.Button gets a display label and a name; the names
	/// match those in CreateControllerMappings, for example 'Sound' while the label reads 'Sound
	/// On' or 'Sound Off'. UpdateMe runs on the map before any button is drawn.
	/// </summary>
	void  DrawButtons ()
	{
		BoxesMargin_Y = 45;
		
		GUI.matrix = GetMatrix(); 
		float a = UnityEngine.Input.mousePosition.x;
		float b =UnityEngine.Input.mousePosition.y;
		UnityEngine.Vector3 mousepos = UnityEngine.GUI.matrix.inverse.MultiplyPoint3x4(new Vector3(a, Screen.height-b, 1));
		// draw background
		GUI.skin = OurSkin;
		
		
	
		
		float boxSize = 800;
		float boxX = (1600 - boxSize) / 2;
		// With an 850-high box this gives y 25, and boxX 400 centres the 800-wide box in the
		// 1600-wide space.
		float boxY = (900 - globalBoxSize) / 2;
		GUI.Box(new Rect(boxX, boxY, boxSize,globalBoxSize), string.Empty);
		GUI.DrawTexture(new Rect(800 - inputManagerLogo.width / 2, 100, inputManagerLogo.width, inputManagerLogo.height),inputManagerLogo, ScaleMode.ScaleToFit);
			
			
			
			
			
		float buttonStart_Y = 100;
		DescriptionSize = 170;
		
		buttonStart_Y = buttonStart_Y += 20;
		
		float buttonY = 235;
		float buttonMargin = 130;
		float buttonW = 270;
		float buttonH = 100;
		
		
		GUIStyle basicButtonStyle = (skin.GetStyle("Button") );
		GUIStyle hoverButtonStyle = (skin.GetStyle("ButtonHover") );
		

		
		guiMapDisplayButtons.UpdateMe();
		//Settings Button
		if (GUIhelpers.Button(new Rect(800 - buttonW, buttonY, buttonW, buttonH),"Controls", "Controls",  basicButtonStyle, hoverButtonStyle, guiMapDisplayButtons))
		{
			// Activates the controls map before DrawControlSettings takes over on the next pass,
			// so controller navigation follows the screen change.
			guiMapDisplayControls.Activate();
			displayControlSettings = true;
			audio.Play();
		}
		
		
		string soundy = "Sound Off";
		if (soundOn)
		{
			soundy = "Sound On";
		}
		
		
		if (GUIhelpers.Button(new Rect(800 , buttonY, buttonW, buttonH), soundy, "Sound",  basicButtonStyle, hoverButtonStyle, guiMapDisplayButtons))
		{
			soundOn = !soundOn;
			audioControl.SetSoundState(soundOn);
			audio.Play();
		}
		
		
		if (GUIhelpers.Button(new Rect(800 , buttonY + buttonMargin, buttonW, buttonH), "Quit Level", "Quit Level", basicButtonStyle, hoverButtonStyle, guiMapDisplayButtons))
		{
			// Closes the menu first, then calls MusicLoud on the audio control and loads the level
			// select scene through the fade plane.
			SetMenuState(false);	
			gameControl.audioControl.MusicLoud();
			
			fadePlane.LoadLevel("LevelSelect");
			audio.Play();
		}
		
		if (GUIhelpers.Button(new Rect(800 - buttonW, buttonY + buttonMargin, buttonW, buttonH), "Restart Level", "Restart Level", basicButtonStyle, hoverButtonStyle, guiMapDisplayButtons))
		{
			
			SetMenuState(false);
			fadePlane.LoadLevel(Application.loadedLevelName);
			audio.Play();
			
		}
		
		if (GUIhelpers.Button(new Rect(800 - buttonW / 2, globalContinuePosition, buttonW, buttonH), "Continue", "Continue", basicButtonStyle, hoverButtonStyle, guiMapDisplayButtons))
		{
			audio.Play();
			gameControl.Pause(false);
			
			
		}
		
		int graphicsLabelY = 480;
		GUI.Label(new Rect(800-250,graphicsLabelY,500,120),"You can change graphics quality and screen \nresolution in Options" );
	}
	




	/// <summary>
	/// Desktop rebinding screen: one row per action with its label, a primary slot in the middle
	/// column and a secondary slot on the right. Clicking a slot arms it; the next key press, or an
	/// extra mouse button for a primary slot, becomes its binding, is saved at once, and
	/// CheckDoubles then clears clashing slots.
	/// </summary>
	void  DrawControlSettings ()
	{

		GUI.matrix = GetMatrix();
		float a = UnityEngine.Input.mousePosition.x;
		float b =UnityEngine.Input.mousePosition.y;
		// Flips y, since screen pixels start bottom-left and GUI starts top-left, then applies the
		// inverse GUI matrix, so the mouse can be tested against rects in 1600 by 900 units.
		UnityEngine.Vector3 mousepos = UnityEngine.GUI.matrix.inverse.MultiplyPoint3x4(new Vector3(a, Screen.height-b, 1));
		GUI.skin = OurSkin;
		float boxSizeX = 800;
		float boxSize = globalBoxSize;
		float boxX = (1600 - boxSizeX) / 2;
		float boxY = (900 - boxSize) / 2;
		GUI.Box(new Rect(boxX, boxY, boxSizeX,globalBoxSize), string.Empty);
		guiMapDisplayControls.UpdateMe();
		GUIStyle basicButtonStyle = (skin.GetStyle("Button") );
		
		GUIStyle hoverButtonStyle = (skin.GetStyle("ButtonActive") );
		
		GUIStyle hoverButtonStyle2 = (skin.GetStyle("ButtonHover") );
		int buttonW = 270;
		int buttonH = 100;
		int tbuttonW = 220;
		int tbuttonH = 90;
		// The Keyboard tab is drawn in the active style because this is the keyboard screen;
		// pressing it only plays the click.
		if (GUIhelpers.Button(new Rect(800-tbuttonW-30, 75, tbuttonW, tbuttonH),"Keyboard", "Keyboard", hoverButtonStyle, hoverButtonStyle2, guiMapDisplayControls))
		{
			audio.Play();
		}
		if (GUIhelpers.Button(new Rect(800+30, 75, tbuttonW, tbuttonH), "Controller", "Controller",  basicButtonStyle, hoverButtonStyle2, guiMapDisplayControls))
		{
			displayControlSettings = false;
			displayControlSettingsController = true;
			audio.Play();
		}
		
		int tabbutton_Y = 75;
		
		float tabbutton1_X = 600;
		
		float tabbutton2_x = 800;
		
		float tabbutton3_X = 1000;
		

		
		
		// this adjusts the line spacing //
		float buttonStart_Y = 120 + tabbutton_Y;
		float buttonMargin = 130;
		float buttonHeight = 45;
		BoxesMargin_Y = 51;
		
		DescriptionSize = 170;
		
		
		// DRAW ACTUAL AREAS
		GUI.Box(new Rect(500, 180,  600, 530), string.Empty, ( "window" ));
		
		//description
		for ( int i = 0; i < DescriptionString.Length; i++)
		{
			
		
			
			GUI.Label( new Rect(tabbutton1_X - DescriptionSize / 2, 
		                        buttonStart_Y, 
		                        DescriptionSize, 
		                        buttonHeight), DescriptionString[i], ( "textfield" ));
			
			// the green boxes
			Rect temprect = new Rect(
					tabbutton2_x - buttonMargin / 2,
					buttonStart_Y,
					buttonMargin,
					buttonHeight);
			
			GUI.Button( temprect, inputString[i], skin.GetStyle("ButtonSlimControls") );
			// An empty primary key with no axis is marked '#', so the next save records no axis
			// for it.
			if ( !joystickActive[i] &&
			    (int)inputKey[i] == 0 )
			{
				joystickString[i] = "#";
			}
			
			if ( inputBool[i])
			{
				GUI.Toggle( temprect, true, string.Empty, skin.GetStyle("ButtonSlimControlsActive"));
			}
			
			
			
			// Arms this slot on a left-button release over it; ResetInputBools first clears every
			// other armed slot in both columns.
			if ( temprect.Contains( mousepos ) )
			{
				// mouse over it
				if ( Input.GetMouseButtonUp(0))
				{
					audio.Play();
					ResetInputBools();
					
					
					inputBool[i] = true;
					
				}
			}
			
			
			// set the key press
			if ( Event.current.type == EventType.KeyDown &&
			    inputBool[i] &&
			    Event.current.keyCode != KeyCode.Escape )
			{				
				audio.Play();
				inputKey[i] = Event.current.keyCode;
				inputBool[i] = false;
				
				
				// remove possible alpha
					string keyPressed = inputKey[i].ToString();
					if ( keyPressed.Contains("Alpha"))
					{
						keyPressed = keyPressed.Remove(0,5);
					}

				
				
				inputString[i] = keyPressed;
				
				// A keyboard binding clears any axis on the same slot.
				joystickActive[i] = false;

				joystickString[i] = "#";
				// Saved before CheckDoubles, which saves again only if it clears a clash.
				saveInputs();
				CheckDoubles( inputKey[i], i, 1);

			}
			
			// also use mouse buttons
			if ( mouseButtonsOn )
			{
					// Mouse buttons 1 to 5 become KeyCode.Mouse0 + n, that is Mouse1 to Mouse5.
					// Starting at 1 keeps the left button, which arms slots, out of the bindable
					// set, and clearing inputBool[i] on the first match lets only one button bind
					// per pass.
					int mouseButtonStartValue = (int)KeyCode.Mouse0; // 323 is the starting number
					for( int n = 1; n < 6; n++) // start at 1 not 0!
					{
						// set the key press
						if ( Input.GetMouseButton(n) &&
						    inputBool[i] &&
						    Event.current.keyCode != KeyCode.Escape )
						{		
							audio.Play();
							mouseButtonStartValue+=n;		
							inputKey[i] = (KeyCode)mouseButtonStartValue;
							inputBool[i] = false;
							
							
							
							
							
							inputString[i] = inputKey[i].ToString();
							
							joystickActive[i] = false;
				
							// empty since it is not an axis and doesn't need to be removed
							joystickString[i] = "#";
							saveInputs();
							CheckDoubles( inputKey[i], i, 1);
				
						}
					}
				
			}
			buttonStart_Y += BoxesMargin_Y;			
		}
		
		// Second pass draws the secondary column at x 1000 on the same rows; it accepts keys only,
		// not mouse buttons.
		buttonStart_Y = 120 + tabbutton_Y;
		for (int i = 0; i < DescriptionString.Length; i++)
		{

// create all the buttons - loop through twice, once for each InputKey
			Rect temprect = new Rect(tabbutton3_X - buttonMargin / 2,
				                         buttonStart_Y,
				                         buttonMargin,
				                         buttonHeight);
			
			GUI.Button( temprect, inputString2[i], skin.GetStyle("ButtonSlimControls") );
			if ( !joystickActive2[i] &&
			    (int)inputKey2[i] == 0 )
			{
				joystickString2[i] = "#";
			}
			
			if ( inputBool2[i])
			{
				GUI.Toggle( temprect, true, string.Empty, OurSkin.button);
			}
			
			if ( temprect.Contains( mousepos ) )
			{
				// mouse over it
				if ( Input.GetMouseButtonUp(0))
				{
					ResetInputBools();
					
					
					inputBool2[i] = true;
					
				}
			}
			

			// set the key press
			if ( Event.current.type == EventType.KeyDown &&
			    inputBool2[i] &&
			    Event.current.keyCode != KeyCode.Escape )
			{			
				audio.Play();
				inputKey2[i] = Event.current.keyCode;
				inputBool2[i] = false;
				
				// remove possible alpha
				string keyPressed = inputKey2[i].ToString();
				if ( keyPressed.Contains("Alpha"))
				{
					keyPressed = keyPressed.Remove(0,5);
				}
				
				
				
				inputString2[i] = keyPressed;
				
				joystickActive2[i] = false;
				
				joystickString2[i] = "#";
				saveInputs();
				CheckDoubles( inputKey2[i], i, 2);
				
			}
			
			buttonStart_Y += BoxesMargin_Y;
		}
		
		// Leaves both settings screens and hands controller navigation back to the main buttons
		// map.
		if (GUIhelpers.Button(new Rect(800 - buttonW/2, globalContinuePosition, buttonW, buttonH), "Continue", "Continue", basicButtonStyle, hoverButtonStyle2, guiMapDisplayControls))
		{
			displayControlSettings = false;
			displayControlSettingsController = false;
			guiMapDisplayButtons.Activate();
			audio.Play();
		}



	}
	
	/// <summary>
	/// Controller tab: shows a fixed picture of the controller layout and rebinds nothing. The
	/// Keyboard tab switches back to DrawControlSettings.
	/// </summary>
	void  DrawControlSettingsController ()
	{
		
		GUI.matrix = GetMatrix();
		float a = UnityEngine.Input.mousePosition.x;
		float b =UnityEngine.Input.mousePosition.y;
		UnityEngine.Vector3 mousepos = UnityEngine.GUI.matrix.inverse.MultiplyPoint3x4(new Vector3(a, Screen.height-b, 1));
		GUI.skin = OurSkin;
		float boxW = 980;
		float boxSize = globalBoxSize;
		float boxX = (1600 - boxW) / 2;
		float boxY = (900 - boxSize) / 2;
		GUI.Box(new Rect(boxX, boxY, boxW,globalBoxSize), string.Empty);
		guiMapDisplayControls.UpdateMe();
		GUIStyle basicButtonStyle = (skin.GetStyle("Button") );
		GUIStyle hoverButtonStyle = (skin.GetStyle("ButtonActive") );
		GUIStyle hoverButtonStyle2 = (skin.GetStyle("ButtonHover") );
		int buttonW = 270;
		int buttonH = 100;
		int tbuttonW = 220;
		int tbuttonH = 90;
		if (GUIhelpers.Button(new Rect(800-tbuttonW-30, 75, tbuttonW, tbuttonH),"Keyboard", "Keyboard", basicButtonStyle, hoverButtonStyle2, guiMapDisplayControls))
		{
			displayControlSettings = true;
			displayControlSettingsController = false;
			audio.Play();
		}
		if (GUIhelpers.Button(new Rect(800+30, 75, tbuttonW, tbuttonH), "Controller", "Controller",  hoverButtonStyle, hoverButtonStyle2, guiMapDisplayControls))
		{
			
			audio.Play();
		}
		
		GUI.DrawTexture(new Rect(800 - controllerLayout.width / 2, 110, controllerLayout.width, controllerLayout.height),controllerLayout);
	
		if (GUIhelpers.Button(new Rect(800 - buttonW/2, globalContinuePosition, buttonW, buttonH), "Continue", "Continue", basicButtonStyle, hoverButtonStyle2, guiMapDisplayControls))
		{
			displayControlSettings = false;
			displayControlSettingsController = false;
			guiMapDisplayButtons.Activate();
			audio.Play();
		}

	}
	
	/// <summary>
	/// Does nothing when duplicates are allowed. caseCheck names the column just set at index j: 1
	/// for primary, 2 for secondary. That slot is spared, but the other column of the same action
	/// is checked too. Example: binding Move Up primary to S while Move Down primary and Move Up
	/// secondary hold S empties both. A cleared slot gets KeyCode 0, shown as "None", loses its
	/// axis and is saved at once.
	/// </summary>
	void  CheckDoubles ( KeyCode testkey, int j, int caseCheck  )
	{
		if (allowDuplicates == false)
		{
			for ( int i = 0; i < DescriptionString.Length; i++)
			{
				
				if ( testkey == inputKey[i] )
				{
					// either the keys are different, or it is the second key that required a change
					if (i != j || caseCheck == 2)
					{
						inputKey[i] = (KeyCode)0;
						inputBool[i] = false;
						
						inputString[i] = inputKey[i].ToString();
						
						joystickActive[i] = false;
		
						joystickString[i] = "#";
						
						saveInputs();
					}
					
				}
				
				if ( testkey == inputKey2[i] )
				{
					// either the keys are different, or it is the second key that required a change
					if (i != j || caseCheck == 1)
					{
						inputKey2[i] = (KeyCode)0;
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
	/// Same clearing rule as CheckDoubles, but matched on the axis name; a matching slot loses both
	/// its key and its axis.
	/// </summary>
	void  checDoubleAxis ( string testAxisString, int j, int caseCheck  )
	{
		if (allowDuplicates == false)
		{
			
			
			
			for ( int i = 0; i < DescriptionString.Length; i++)
			{
				
				if ( testAxisString == joystickString[i] )
				{
					// either the keys are different, or it is the second key that required a change
					if (i != j || caseCheck == 2)
					{
						inputKey[i] = (KeyCode)0;
						inputBool[i] = false;
						
						inputString[i] = inputKey[i].ToString();
						
						joystickActive[i] = false;
		
						joystickString[i] = "#";
						
						saveInputs();
					}
					
				}
				
				if ( testAxisString == joystickString2[i] )
				{
					// either the keys are different, or it is the second key that required a change
					if (i != j || caseCheck == 1)
					{
						inputKey2[i] = (KeyCode)0;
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
	/// static method whose values are handed off to other functions
	/// </summary>
	/// <returns>
	/// The default descriptions.
	/// </returns>
	public static string[] GetDefaultDescriptions()
	{
		// This table sets the action count and order. The two default key tables below follow the
		// same index order, and ResetDefaults empties any of them whose length differs. Changing
		// the count makes the stored KeyLength differ, so Init rewrites the defaults.
		return new string[10]{"Move Up", "Move Down", "Move Left", "Move Right", "Ball Return", "Cloak", "Freeze-o-Matic", "Mine", "Enter Manhole", "Throw Ball" };

	}
	public static KeyCode[] GetDefaultKeys()
	{
		
		// Primary defaults by action index, for example Move Up on W and Throw Ball on Mouse1.
		return new KeyCode[10]{KeyCode.W, KeyCode.S, KeyCode.A, KeyCode.D, KeyCode.Alpha1, KeyCode.Alpha2, KeyCode.Alpha3, KeyCode.Alpha4, KeyCode.LeftControl,  KeyCode.Mouse1 };
	
	}
	public static KeyCode[] GetDefaultKeysAlt()
	{
		
		// Secondary defaults in the same index order.
		return new KeyCode[10]{
			KeyCode.UpArrow, 
			KeyCode.DownArrow, 
			KeyCode.LeftArrow, 
			KeyCode.RightArrow, 
			KeyCode.Delete, 
			KeyCode.PageDown, 
			KeyCode.Keypad0, 
			KeyCode.RightShift, 
			KeyCode.Return, 
			KeyCode.LeftShift };
	
	}
	
	/// <summary>
	/// Same 16:9 fit as the inline matrix in the touch screens, but measured from the main camera's
	/// pixel size instead of Screen. 1.7777778 is 16 / 9, matching the 1600 by 900 layout space
	/// every desktop screen draws in.
	/// </summary>
	Matrix4x4 GetMatrix()
	{
		float cameraAspect = 1.7777778f;
		float windowAspect = (float)Camera.main.pixelWidth / (float)Camera.main.pixelHeight;
		float scaleheight = cameraAspect / windowAspect;
		float extraLeft = Camera.main.pixelWidth * scaleheight - Camera.main.pixelWidth;
		if(extraLeft!=0)
		{
			extraLeft/=2;
		}
		Vector3 pos = new Vector3(-extraLeft, 0, 0);
		Quaternion rot = Quaternion.Euler(0, 0, 0);
		Vector3 scale = new Vector3(Camera.main.pixelWidth / 1600.0f * scaleheight, Camera.main.pixelWidth / 1600.0f * scaleheight, 1.0f);		
		return Matrix4x4.TRS(pos, rot, scale);
	}
	
	/// <summary>
	/// Builds four navigation maps from named entries. The comments on the Quality entry give the
	/// argument order: name, then the targets for up, down, left and right, with an empty string
	/// naming no target. The names are the ones the draw methods pass as the second
	/// GUIhelpers.Button argument.
	/// </summary>
	private void CreateControllerMappings()
	{
		guiMapDisplayButtons = new GUIMap();
		List<GUIControllerMapping> tempList = new List<GUIControllerMapping>();


		GUIControllerMapping b1 = new GUIControllerMapping("Continue", "Restart Level","","","");
		// From Restart Level, up leads to Controls, down to Continue and right to Quit Level,
		// matching the two-column grid in DrawButtons where Restart Level sits under Controls.
		GUIControllerMapping b2 = new GUIControllerMapping("Restart Level", "Controls","Continue","","Quit Level");
		GUIControllerMapping b4 = new GUIControllerMapping("Quit Level", "Sound","Continue","Restart Level","");
		GUIControllerMapping b5 = new GUIControllerMapping("Sound", "","Quit Level","Controls","");
		GUIControllerMapping b6 = new GUIControllerMapping("Controls", "","Restart Level","","Sound");
		
		tempList.Add(b1);
		tempList.Add(b2);
		tempList.Add(b4);
		tempList.Add(b5);
		tempList.Add(b6);
		
		
		guiMapDisplayButtons.allButtons = tempList.ToArray();
		// Continue is the selected entry when the main buttons map starts.
		guiMapDisplayButtons.activeButton = b1;
		
		//graphics
		
		guiMapDisplayGraphics = new GUIMap();
		
		
		tempList = new List<GUIControllerMapping>();
		
		
		
		
		GUIControllerMapping bb0 = new GUIControllerMapping("Continue", "Quality","","","");
		
		GUIControllerMapping bb1 = new GUIControllerMapping(
		 	"Quality", 								//string theButtonName,
			"Resolution", 							//string thebutton_up,
			"Continue", 							//string thebutton_down,
			"", 									//string thebutton_left,
			"", 									//string thebutton_right
			GUICustomControl.Toolbar);				//GUICustomControl
		
		
		bb1.toolBarLength = 6;
		bb1.toolBarPos = 3;
		GUIControllerMapping bb2 = new GUIControllerMapping("Resolution", "", "Quality","","FullScreen", GUICustomControl.ScrollArea);
		bb2.toolBarLength = 4;
		bb2.toolBarPos = 3;
		GUIControllerMapping bb3 = new GUIControllerMapping("FullScreen", "", "AntiAliasing", "Resolution","", GUICustomControl.Toolbar);
		bb3.toolBarLength = 2;
		bb3.toolBarPos = 0;
		GUIControllerMapping bb4 = new GUIControllerMapping("AntiAliasing", "FullScreen", "Quality", "Resolution","",GUICustomControl.Toolbar);
		bb4.toolBarLength = 2;
		bb4.toolBarPos = 0;
		
		
		tempList.Add(bb0);
		tempList.Add(bb1);
		tempList.Add(bb2);
		tempList.Add(bb3);
		tempList.Add(bb4);
		
		
		guiMapDisplayGraphics.allButtons = tempList.ToArray();
		guiMapDisplayGraphics.activeButton = bb0;
		
		//Confirmation
		
		guiMapDisplayConfirmation = new GUIMapConfirm();
		
		
		tempList = new List<GUIControllerMapping>();
		
		GUIControllerMapping bbb0 = new GUIControllerMapping("Yes", "","","","No");
		
		GUIControllerMapping bbb1 = new GUIControllerMapping("No", "","","Yes","");
		
		tempList.Add(bbb0);
		tempList.Add(bbb1);
		
		
		guiMapDisplayConfirmation.allButtons = tempList.ToArray();
		// The confirmation map starts on No.
		guiMapDisplayConfirmation.activeButton = bbb1;
		
		
		//Controls
		guiMapDisplayControls = new GUIMap();
		
		
		tempList = new List<GUIControllerMapping>();
		
		
		GUIControllerMapping bbbb0 = new GUIControllerMapping("Continue", "Controller","","","");
		GUIControllerMapping bbbb2 = new GUIControllerMapping("Controller", "","Continue","Keyboard","");
		GUIControllerMapping bbbb1 = new GUIControllerMapping("Keyboard", "", "Continue","","Controller");
		
		tempList.Add(bbbb0);
		tempList.Add(bbbb2);
		tempList.Add(bbbb1);
		
		
		
		guiMapDisplayControls.allButtons = tempList.ToArray();
		guiMapDisplayControls.activeButton = bbbb0;
	}
}
