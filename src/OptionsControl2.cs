/*
 * Runs a second options scene. Awake initialises input and save data. Update unlocks the menu once
 * the fade-in ends and returns to the Start scene on Escape. GetAudioControl lazily finds or
 * spawns a shared AudioControl and starts its ambience and applause.
 */
using UnityEngine;

public class OptionsControl2 : MonoBehaviour {

	internal TransitionWipe	fadePlane;						// fade in at beginning and fade to next scene at end level
	private InputManagerOptions inputManagerOptions;
	private bool optionsOn;
	private AudioControl audioControl;					// we need a global access to the audio control

	private LevelList levelList;

	private void Awake(){
		fadePlane = GetComponentInChildren<TransitionWipe>();
		inputManagerOptions = GameObject.Find("InputManagerOptions").GetComponent<InputManagerOptions>();

		inputManagerOptions.Init();
		levelList = Camera.main.GetComponent<LevelList>();
		levelList.InitSaveData();
	}
	
	private void Update(){
		
		// optionsOn latches, so the menu is switched on once, on the first frame the fade plane
		// reports it is off.
		if(!fadePlane.isOn && !optionsOn){
			optionsOn = true;
			inputManagerOptions.SetMenuState(true);				
		}
		
		// Escape is ignored while a confirmation is showing.
		if(!inputManagerOptions.confirmationOn){
			if(Input.GetKeyDown("escape")){
				inputManagerOptions.SetMenuState(false);
				PlayerPrefs.SetInt("ShowAdditionalCredits", 1);
				fadePlane.LoadLevel("Start");				
			}
		}
	}
	
	internal AudioControl GetAudioControl(){
		// Once cached, the setup and playback calls below are skipped.
		if(audioControl){
			return audioControl;
		}
		
		GameObject newGO = GameObject.Find("AudioControl");		
		if(!newGO){
			newGO = (GameObject) Instantiate(Resources.Load("AudioControl"));
			newGO.name = "AudioControl";
		}		
		
		audioControl = newGO.GetComponent<AudioControl>();
		audioControl.Init();
		audioControl.PlayAmbience();
		audioControl.PlayMusic(false);
		audioControl.PlayApplause(true);
		
		return audioControl;
	}

}
