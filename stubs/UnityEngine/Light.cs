// Stand-in for the Unity engine: Light, a plain holder.

namespace UnityEngine
{
	public class Light : Behaviour
	{
		public float intensity { get; set; } = 1f;
		public Color color { get; set; } = Color.white;
	}
}
