/*
 * Builds the Options scene and its buttons directly. It checks that Yes resets level locks but
 * leaves the music and sound keys alone, that the music manager swaps clips but plays only while
 * music is on, and that the toggles save their keys and labels.
 */
using UnityEngine;
using Xunit;

public class OptionsTests : EngineTest
{
	// The Options scene: the two slide-in groups, then the controller on the camera, which loads the
	// music manager that no earlier scene left.
	static OptionsControl Options()
	{
		foreach (string name in new[] { "AnimateOptions", "AnimateConfirm" })
		{
			FrontEndAnimationControl anim = new GameObject(name).AddComponent<FrontEndAnimationControl>();
			// All four groups share one empty array, so each slide-in has nothing to move.
			anim.group1 = anim.group2 = anim.group3 = anim.group4 = new FrontEndAnimatedObject[0];
		}
		// The camera is left active, so OptionsControl wakes as soon as it is added, after both
		// animation objects exist.
		GameObject camera = MainCamera();
		camera.AddComponent<LevelList>();
		return camera.AddComponent<OptionsControl>();
	}

	// A labelled 3-D button, initialised by its first frame.
	static T Button<T>() where T : ButtonBase
	{
		GameObject go = new GameObject(typeof(T).Name);
		// The TextMesh is added before the button so the label is there when its first frame runs.
		go.AddComponent<TextMesh>();
		T button = go.AddComponent<T>();
		Engine.Frame();
		return button;
	}

	[Fact]
	public void YesResetsProgressButKeepsMusicAndSound()
	{
		OptionsControl options = Options();
		PlayerPrefs.SetInt("Level1_locked", 0);
		PlayerPrefs.SetInt("MusicOn", 0);
		PlayerPrefs.SetInt("SoundOn", 1);

		Button<ButtonOptionsYes>().ClickedButton();

		Assert.Equal(1, PlayerPrefs.GetInt("Level1_locked"));
		// The reset shows both in the save key and in the LevelList already on the camera.
		Assert.True(options.GetComponent<LevelList>().GetLevel(1).isLocked);
		Assert.Equal(0, PlayerPrefs.GetInt("MusicOn"));
		Assert.Equal(1, PlayerPrefs.GetInt("SoundOn"));
	}

	[Fact]
	public void PlayMusicPutsTheTrackOnTheSource()
	{
		MusicManager musicManager = Options().musicManager;
		AudioSource source = musicManager.audio;
		Assert.Same(musicManager.track1, source.clip);
		Assert.True(source.isPlaying);

		musicManager.PlayMusic(5);
		Assert.Same(musicManager.track5, source.clip);
		Assert.True(source.isPlaying);

		// With music off, PlayMusic still swaps the clip to track 3 but leaves the source stopped.
		musicManager.SetMusic(false);
		musicManager.PlayMusic(3);
		Assert.Same(musicManager.track3, source.clip);
		Assert.False(source.isPlaying);
	}

	[Fact]
	public void MusicAndSoundTogglesSaveTheirKeys()
	{
		// Both turned off in an earlier run: the new MusicManager takes them from the save.
		PlayerPrefs.SetInt("MusicOn", 0);
		PlayerPrefs.SetInt("SoundOn", 0);
		MusicManager musicManager = Options().musicManager;
		ButtonOptionsMusic music = Button<ButtonOptionsMusic>();
		ButtonOptionsSound sound = Button<ButtonOptionsSound>();
		Assert.False(musicManager.audio.isPlaying);
		Assert.Equal("MUSIC: OFF", music.GetComponent<TextMesh>().text);
		Assert.Equal("SOUNDFX: OFF", sound.GetComponent<TextMesh>().text);

		// One click each turns both keys from 0 to 1 and starts the music. A second click turns
		// them back to 0 and stops it.
		music.ClickedButton();
		sound.ClickedButton();
		Assert.Equal(1, PlayerPrefs.GetInt("MusicOn"));
		Assert.Equal(1, PlayerPrefs.GetInt("SoundOn"));
		Assert.True(musicManager.audio.isPlaying);
		Assert.Equal("MUSIC: ON", music.GetComponent<TextMesh>().text);

		music.ClickedButton();
		sound.ClickedButton();
		Assert.Equal(0, PlayerPrefs.GetInt("MusicOn"));
		Assert.Equal(0, PlayerPrefs.GetInt("SoundOn"));
		Assert.False(musicManager.audio.isPlaying);
	}
}
