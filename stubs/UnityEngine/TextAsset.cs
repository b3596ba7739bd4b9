// Stand-in for the Unity engine: TextAsset, text that Resources.Load fills in.

namespace UnityEngine
{
	public class TextAsset : Object
	{
		internal TextAsset() { }

		public string text { get; internal set; }
	}
}
