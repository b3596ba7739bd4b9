// Stand-in for the Unity engine: Time, advanced by the frame loop (Engine.Frame).
namespace UnityEngine
{
	public sealed class Time
	{
		// Scaled: frame time times timeScale, so 0 while paused.
		public static float deltaTime { get; internal set; } = 1f / 30f;
		// Scaled game time since the start.
		public static float time { get; internal set; }
		public static float timeScale { get; set; } = 1f;
	}
}
