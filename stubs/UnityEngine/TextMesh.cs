// Stand-in for the Unity engine: TextMesh, a holder whose text reads back.

namespace UnityEngine
{
	public class TextMesh : Component
	{
		public string text { get; set; } = "";
		public float characterSize { get; set; } = 1f;
	}
}
