/*
 * Runs the options screen. Awake prepares save data, reuses or spawns the shared music manager,
 * and caches two animation controllers. ConfirmReset and HideConfirm swap the options and confirm
 * panels by playing those animations in opposite directions. ResetSaveData wipes stored prefs but
 * keeps the audio settings.
 */
using UnityEngine;

public class OptionsControl : MonoBehaviour {

	internal MusicManager musicManager;
	internal bool soundOn;
	
	private FrontEndAnimationControl	animationOptions;
	private FrontEndAnimationControl	animationConfirm;
	
	private void Awake(){
		
		GetComponent<LevelList>().InitSaveData();
		// Reuse a MusicManager already in the scene; otherwise spawn the prefab and rename it so
		// it no longer carries the "(Clone)" suffix.
		GameObject newGO = GameObject.Find("MusicManager");	
		if(!newGO){
			newGO = (GameObject) Instantiate(Resources.Load("MusicManager"));
			newGO.name = "MusicManager";
		}
		
		musicManager = newGO.GetComponent<MusicManager>();
		musicManager.PlayMusic(1);
		soundOn = musicManager.soundFXOn;

		animationOptions = GameObject.Find("AnimateOptions").GetComponent<FrontEndAnimationControl>();
		animationConfirm = GameObject.Find("AnimateConfirm").GetComponent<FrontEndAnimationControl>();
		animationConfirm.SetAtStartPositions();
	}
	
	internal void ConfirmReset(){
		animationOptions.PlayBackwards();
		animationConfirm.PlayForwards();
	}
	
	internal void HideConfirm(){
		animationOptions.PlayForwards();
		animationConfirm.PlayBackwards();
	}
	
	internal void ResetSaveData(){
		
		// Read these before DeleteAll so both audio settings survive the wipe; a missing key reads
		// as 0.
		int musicOn = PlayerPrefs.GetInt("MusicOn");
		int soundOn = PlayerPrefs.GetInt("SoundOn");
		
		PlayerPrefs.DeleteAll();
		
		LevelList levelList = GetComponent<LevelList>();
		levelList.InitSaveData();
		
		PlayerPrefs.SetInt("MusicOn", musicOn);
		PlayerPrefs.SetInt("SoundOn", soundOn);
	}
	
}
