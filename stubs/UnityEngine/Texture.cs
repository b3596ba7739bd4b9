// Stand-in for the Unity engine: Texture and Texture2D, sizes only; pixels are a blank image.

namespace UnityEngine
{
	public enum TextureFormat
	{
		RGB24 = 3
	}

	public class Texture : Object
	{
		// A placeholder texture has no image data; 64 x 64 is an arbitrary size for GUI layout.
		internal int w = 64, h = 64;

		internal Texture() { }

		public int width { get { return w; } }
		public int height { get { return h; } }
	}

	public class Texture2D : Texture
	{
		internal Texture2D() { }

		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			w = width;
			h = height;
		}

		// Nothing is rendered, so the grab gives a blank image of one constant colour.
		public void ReadPixels(Rect source, int destX, int destY) { }
		public void Apply() { }
		public Color GetPixel(int x, int y) { return Color.white; }
	}
}
