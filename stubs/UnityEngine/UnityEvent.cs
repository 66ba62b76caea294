// Stands in for Unity's UnityEngine.Events.UnityEvent: runtime listeners only.
using System.Collections.Generic;

namespace UnityEngine.Events {
	public class UnityEvent {
		List<UnityAction> listeners = new List<UnityAction>();

		public void AddListener(UnityAction call) { listeners.Add(call); }

		public void Invoke() {
			foreach (UnityAction call in listeners.ToArray()) {
				call();
			}
		}
	}
}
