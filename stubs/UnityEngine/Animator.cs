// Stands in for Unity's Animator: it keeps its bool parameters; nothing animates.
using System.Collections.Generic;

namespace UnityEngine {
	public class Animator : Behaviour {
		Dictionary<int, bool> bools = new Dictionary<int, bool>();

		// A stable hash of the name (the same in every run).
		public static int StringToHash(string name) {
			int hash = 17;
			foreach (char c in name) {
				hash = unchecked(hash * 31 + c);
			}
			return hash;
		}

		public void SetBool(int id, bool value) { bools[id] = value; }
		public bool GetBool(string name) { return bools.GetValueOrDefault(StringToHash(name)); }
	}
}
