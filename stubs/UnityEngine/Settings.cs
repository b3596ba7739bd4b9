// Stand-in for the Unity engine: QualitySettings, SystemInfo and RenderSettings, plain holders.

namespace UnityEngine
{
	public sealed class QualitySettings
	{
		// Unity's default desktop quality list has six levels; "Good" (3) is the usual default.
		static int level = 3;

		public static int GetQualityLevel() { return level; }
		public static void SetQualityLevel(int index) { level = index; }

		internal static void Reset() { level = 3; }
	}

	public sealed class SystemInfo
	{
		public static string deviceModel { get { return "PC"; } }
	}

	public sealed class RenderSettings
	{
		public static bool fog { get; set; }

		internal static void Reset() { fog = false; }
	}
}
