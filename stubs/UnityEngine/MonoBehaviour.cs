// Stand-in for Unity (UnityEngine): MonoBehaviour (Invoke, coroutines) and the yield instructions
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public class MonoBehaviour : Behaviour {
		internal bool awoken, started, on;

		public void Invoke (string methodName, float time) => Host.invokes.Add((this, methodName, Time.time + time));
		public void CancelInvoke () => Host.invokes.RemoveAll(i => i.b == this);
		public void CancelInvoke (string methodName) => Host.invokes.RemoveAll(i => i.b == this && i.name == methodName);

		public Coroutine StartCoroutine (IEnumerator routine) {
			if (!gameObject.activeInHierarchy) {
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { owner = this };
			c.stack.Push(routine);
			Host.coroutines.Add(c);
			c.Step();
			return c;
		}
		public void StopCoroutine (Coroutine routine) { if (routine != null) routine.done = true; }
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction {
		internal float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction {
		internal MonoBehaviour owner;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool done;
		object wait;
		int frame;
		float until;

		internal bool Ready => Host.frameCount > frame && wait switch {
			WaitForSeconds _ => Time.time >= until,
			Coroutine c => c.done,
			_ => true,
		};

		// runs the routine to its next yield (nested IEnumerators run inside it, as Unity's nested coroutines)
		internal void Step () {
			while (!done) {
				var e = stack.Peek();
				try {
					if (!e.MoveNext()) { stack.Pop(); done = stack.Count == 0; continue; }
				} catch (Exception x) { Debug.LogException(x); done = true; return; }
				wait = e.Current;
				if (wait is IEnumerator inner) { stack.Push(inner); continue; }
				frame = Host.frameCount;
				if (wait is WaitForSeconds w) until = Time.time + w.seconds;
				return;
			}
		}
	}
}
