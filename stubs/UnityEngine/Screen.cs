// Stand-in for the Unity engine: Screen, Resolution. Stand-in-only: internal Screen.Reset; the host sizes the screen with SetResolution.

namespace UnityEngine
{
	public struct Resolution
	{
		int m_Width;
		int m_Height;

		public int width { get { return m_Width; } set { m_Width = value; } }
		public int height { get { return m_Height; } set { m_Height = value; } }
	}

	public sealed class Screen
	{
		const int DefaultWidth = 1024;
		const int DefaultHeight = 768;

		static int s_Width = DefaultWidth;
		static int s_Height = DefaultHeight;
		static bool s_FullScreen;

		public static int width { get { return s_Width; } }
		public static int height { get { return s_Height; } }
		public static bool fullScreen { get { return s_FullScreen; } set { s_FullScreen = value; } }

		// A fixed list, smallest first, as a desktop player reports them.
		public static Resolution[] resolutions
		{
			get
			{
				int[] sizes = { 800, 600, 1024, 768, 1280, 720, 1280, 800, 1366, 768, 1600, 900, 1920, 1080 };
				Resolution[] r = new Resolution[sizes.Length / 2];
				for (int i = 0; i < r.Length; i++)
				{
					r[i].width = sizes[2 * i];
					r[i].height = sizes[2 * i + 1];
				}
				return r;
			}
		}

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			s_Width = width;
			s_Height = height;
			s_FullScreen = fullscreen;
		}

		internal static void Reset()
		{
			s_Width = DefaultWidth;
			s_Height = DefaultHeight;
			s_FullScreen = false;
		}
	}
}
