// Stands in for Unity's coroutines and Invoke: yield null (next frame), WaitForSeconds (scaled time),
// WaitForEndOfFrame, a nested IEnumerator or Coroutine; anything else: one frame.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction {
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public sealed class Coroutine : YieldInstruction {
		internal MonoBehaviour owner;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool done, endOfFrame;
		internal int frame;
		internal double until;
		internal Coroutine waitFor;
	}

	internal static class Coroutines {
		internal static readonly List<Coroutine> running = new List<Coroutine>();
		internal class Invocation { internal MonoBehaviour owner; internal string method; internal double at; internal int frame; }
		internal static readonly List<Invocation> invokes = new List<Invocation>();

		// Runs at once up to the first yield, as Unity does.
		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine) {
			var co = new Coroutine { owner = owner };
			co.stack.Push(routine);
			running.Add(co);
			Step(co);
			return co;
		}

		internal static void Stop(MonoBehaviour owner) {
			foreach (Coroutine co in running) if (ReferenceEquals(co.owner, owner)) co.done = true;
		}

		static void Step(Coroutine co) {
			while (!co.done) {
				IEnumerator top = co.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); co.done = true; return; }
				if (co.done) return;
				if (!more) {
					co.stack.Pop();
					if (co.stack.Count == 0) co.done = true;
					continue;
				}
				object y = top.Current;
				co.frame = Time.frameCount;
				co.endOfFrame = false;
				co.until = 0;
				co.waitFor = null;
				switch (y) {
					case IEnumerator nested: co.stack.Push(nested); continue;
					case WaitForSeconds w: co.until = Time.time_ + w.seconds; break;
					case WaitForEndOfFrame _: co.endOfFrame = true; break;
					case Coroutine c: co.waitFor = c; break;
				}
				return;
			}
		}

		static bool Ready(Coroutine co) {
			if (co.done || co.endOfFrame || Time.frameCount <= co.frame) return false;
			if (co.waitFor != null) return co.waitFor.done;
			return Time.time_ >= co.until;
		}

		// Once a frame after Update: resumes coroutines whose wait is over and fires due Invokes.
		internal static void Resume() {
			running.RemoveAll(co => co.done);
			foreach (Coroutine co in running.ToArray()) if (Ready(co)) Step(co);
			foreach (Invocation i in invokes.ToArray()) {
				if (i.at > Time.time_ || i.frame >= Time.frameCount || !invokes.Contains(i)) continue;
				invokes.Remove(i);
				if (i.owner) Messages.Invoke(i.owner, i.method);
			}
		}

		internal static void EndOfFrame() {
			foreach (Coroutine co in running.ToArray()) if (!co.done && co.endOfFrame) Step(co);
		}

		internal static void Clear() { foreach (Coroutine co in running) co.done = true; running.Clear(); invokes.Clear(); }
	}
}
