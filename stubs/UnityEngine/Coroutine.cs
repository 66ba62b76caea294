// Stands in for Unity's coroutines and Invoke: yield null (next frame), WaitForSeconds (scaled time),
// WaitForSecondsRealtime (unscaled time), WaitForEndOfFrame; anything else: one frame.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public sealed class WaitForSeconds {
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public sealed class WaitForSecondsRealtime {
		internal readonly float seconds;
		public WaitForSecondsRealtime(float seconds) { this.seconds = seconds; }
	}
	public sealed class WaitForEndOfFrame { }

	public sealed class Coroutine {
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal bool done, endOfFrame;
		internal int frame;
		internal double until, untilUnscaled;
	}

	internal static class Coroutines {
		internal static readonly List<Coroutine> running = new List<Coroutine>();
		internal class Invocation { internal MonoBehaviour owner; internal string method; internal double at; internal int frame; }
		internal static readonly List<Invocation> invokes = new List<Invocation>();

		// Runs at once up to the first yield, as Unity does.
		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine) {
			var co = new Coroutine { owner = owner, routine = routine };
			running.Add(co);
			Step(co);
			return co;
		}

		internal static void Stop(MonoBehaviour owner) {
			foreach (Coroutine co in running) if (ReferenceEquals(co.owner, owner)) co.done = true;
		}

		static void Step(Coroutine co) {
			bool more;
			try { more = co.routine.MoveNext(); }
			catch (Exception e) { Debug.LogException(e); more = false; }
			if (!more) { co.done = true; return; }
			co.frame = Time.frameCount;
			co.endOfFrame = co.routine.Current is WaitForEndOfFrame;
			// A yielded Coroutine is not waited on in this stub: it resumes the caller after one
			// frame like any other value, unlike Unity, which waits until that coroutine has
			// finished.
			co.until = co.routine.Current is WaitForSeconds w ? Time.time_ + w.seconds : 0;
			co.untilUnscaled = co.routine.Current is WaitForSecondsRealtime r ? Time.unscaledTime_ + r.seconds : 0;
		}

		static bool Ready(Coroutine co) => !co.done && !co.endOfFrame && Time.frameCount > co.frame && Time.time_ >= co.until && Time.unscaledTime_ >= co.untilUnscaled;

		// Once a frame after Update: resumes coroutines whose wait is over and fires due Invokes.
		internal static void Resume() {
			running.RemoveAll(co => co.done);
			foreach (Coroutine co in running.ToArray()) if (Ready(co)) Step(co);
			foreach (Invocation i in invokes.ToArray()) {
				if (i.at > Time.time_ || i.frame >= Time.frameCount) continue;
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
