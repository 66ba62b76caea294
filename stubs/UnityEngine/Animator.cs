// Stands in for Unity's Animator: it keeps its parameters and the state last played; nothing animates.
using System.Collections.Generic;

namespace UnityEngine {
	public class Animator : Behaviour {
		public float speed = 1f;
		public string playedState;
		Dictionary<int, bool> bools = new Dictionary<int, bool>();

		// A stable hash of the name (the same in every run).
		public static int StringToHash(string name) {
			int hash = 17;
			foreach (char c in name) {
				hash = unchecked(hash * 31 + c);
			}
			return hash;
		}

		public void SetBool(string name, bool value) { bools[StringToHash(name)] = value; }
		public void SetBool(int id, bool value) { bools[id] = value; }
		public bool GetBool(string name) { return GetBool(StringToHash(name)); }
		public bool GetBool(int id) { bool value; return bools.TryGetValue(id, out value) && value; }

		// A trigger is kept as a bool parameter set true.
		public void SetTrigger(string name) { SetBool(name, true); }
		public void SetTrigger(int id) { SetBool(id, true); }

		public void Play(string stateName) { playedState = stateName; }
	}
}
