using UnityEngine;

public class MusicManager : MonoBehaviour {
    public AudioClip track1;
    public AudioClip track2;
    public AudioClip track3;
    public AudioClip track4;
    public AudioClip track5;
	
	/// <summary>
	/// Runtime only; these flags are not saved with the scene, SetMusic/SetSoundFX store them
	/// in PlayerPrefs, and Awake reads them back.
	/// </summary>
	[System.NonSerialized] public bool musicOn = true;
	[System.NonSerialized] public bool soundFXOn = true;
		
	void OnDrawGizmos(){
		Gizmos.DrawIcon(transform.position,"Music.png");
	}
	
	void Awake(){
		// Kept across scene loads so the music is not restarted by each level.
		DontDestroyOnLoad(gameObject);
		// A missing key counts as on.
		musicOn = !PlayerPrefs.HasKey("MusicOn") || PlayerPrefs.GetInt("MusicOn") == 1;
		soundFXOn = !PlayerPrefs.HasKey("SoundOn") || PlayerPrefs.GetInt("SoundOn") == 1;
	}
		
    public void PlayMusic(int whichClip) {
		AudioClip[] tracks = {track1, track2, track3, track4, track5};
		audio.clip = tracks[whichClip - 1];
		if (musicOn)
			audio.Play();
    }
	
	public void SetMusic(bool on){
		if (on) {
			musicOn = true;
			audio.Play();
			PlayerPrefs.SetInt ("MusicOn",1);
		}else{
			musicOn = false;
			audio.Stop();
			PlayerPrefs.SetInt ("MusicOn",0);
		}
    }
	
	/// <summary>
	/// Only stores the setting; no audio is stopped here.
	/// </summary>
	public void SetSoundFX(bool on){
		if (on) {
			soundFXOn = true;
			PlayerPrefs.SetInt ("SoundOn",1);
		}else{
			soundFXOn = false;
			PlayerPrefs.SetInt ("SoundOn",0);
		}
    }
    
}
