// Stand-in for the Unity engine: AudioSource, AudioClip and AudioListener; nothing is heard, the play state reads back.

namespace UnityEngine
{
	public class AudioClip : Object
	{
		internal AudioClip() { }
	}

	public class AudioSource : Behaviour
	{
		bool playing;

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }

		// Plays until Stop or Pause; as in Unity, a source without a clip does not play.
		public bool isPlaying { get { return playing; } }

		public void Play() { playing = clip != null; }
		public void Stop() { playing = false; }
		public void Pause() { playing = false; }
	}

	public class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;

		internal static void Reset() { volume = 1f; }
	}
}
