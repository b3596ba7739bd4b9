// Stand-in for the Unity engine: ScriptableObject, the base of GUISkin.
namespace UnityEngine
{
	public class ScriptableObject : Object
	{
	}
}
