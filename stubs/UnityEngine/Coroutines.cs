// Stand-in for the Unity engine: what a coroutine can yield (the frame loop in Engine.cs resumes them).
namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	// Resumes after this many seconds of scaled game time.
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	// Resumes after OnGUI in the same frame.
	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	// Returned by StartCoroutine; yielding it waits until that coroutine ends.
	public sealed class Coroutine : YieldInstruction
	{
		internal bool done;
		internal Coroutine() { }
	}

	// Returned by Application.LoadLevelAsync; the level loads at the end of the frame.
	public class AsyncOperation : YieldInstruction
	{
		internal AsyncOperation() { }
	}
}
