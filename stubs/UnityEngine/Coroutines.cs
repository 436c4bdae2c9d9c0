// Stand-in for UnityEngine's coroutine types (not Unity's code): Coroutine, YieldInstruction, WaitForSeconds (scaled
// time) and AsyncOperation (done on the next frame). A yielded IEnumerator runs nested; anything else waits a frame.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class AsyncOperation : YieldInstruction
	{
		readonly int doneFrame = Time.frameCount + 1;
		public bool isDone { get { return Time.frameCount >= doneFrame; } }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		internal bool done;
		readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		object wait;
		int frame;
		double until;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			stack.Push(routine);
		}

		internal bool Ready()
		{
			if (wait is WaitForSeconds) return Time.now >= until - 1e-6;
			if (wait is AsyncOperation a) return a.isDone;
			if (wait is Coroutine c) return c.done;
			return Time.frameCount > frame;
		}

		// Runs to the next yield that has to wait.
		internal void Step()
		{
			while (stack.Count > 0 && !done)
			{
				IEnumerator top = stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e)
				{
					Debug.LogError(e);
					break;
				}
				if (!more)
				{
					stack.Pop();
					continue;
				}
				wait = top.Current;
				frame = Time.frameCount;
				if (wait is IEnumerator inner)
				{
					stack.Push(inner);
					continue;
				}
				if (wait is WaitForSeconds w) until = Time.now + w.seconds;
				return;
			}
			done = true;
		}
	}
}
