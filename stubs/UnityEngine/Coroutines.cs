// Stand-in for the Unity engine: the things a coroutine can yield.
namespace UnityEngine
{
	public class YieldInstruction {}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction {}

	/// <summary>A running coroutine; yielding it waits until it has finished.</summary>
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal string methodName;
		internal readonly System.Collections.Generic.Stack<System.Collections.IEnumerator> stack = new System.Collections.Generic.Stack<System.Collections.IEnumerator> ();
		internal object waitingOn;
		internal float resumeAt;
		internal int frame;
		internal bool done;
	}

	/// <summary>A background operation such as a level load; isDone when it has ended.</summary>
	public class AsyncOperation : YieldInstruction
	{
		internal bool finished;

		public bool isDone { get { return finished; } }
		public float progress { get { return finished ? 1f : 0f; } }
	}
}
