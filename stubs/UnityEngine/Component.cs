// Stands in for UnityEngine.Component, Behaviour and MonoBehaviour (coroutines, Invoke, lifecycle state).
using System;
using System.Collections;

namespace UnityEngine {
	public class Component : Object {
		internal GameObject go;
		internal bool awoken, onEnabled, started;

		public GameObject gameObject => go;
		public Transform transform => go.tr;
		public string tag { get => go.tag; set => go.tag = value; }
		internal override string GetName() => go.name;
		internal override void SetName(string value) { go.name = value; }

		public T GetComponent<T>() => go.GetComponent<T>();
		public T GetComponentInChildren<T>(bool includeInactive = false) {
			T[] all = GetComponentsInChildren<T>(includeInactive);
			return all.Length > 0 ? all[0] : default;
		}
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
		public T GetComponentInParent<T>() {
			for (Transform t = transform; t != null; t = t.parentT) {
				if (!t.go.activeInHierarchy) continue;
				foreach (Component c in t.go.components) if (c is T found) return found;
			}
			return default;
		}

		// Called when the object is active in hierarchy: Awake once, then OnEnable when enabled.
		internal void Wake() {
			if (destroyed) return;
			if (!awoken) { awoken = true; Messages.Call(this, "Awake"); }
			if (!onEnabled && !destroyed && (!(this is Behaviour b) || b.enabled) && go.activeInHierarchy) { onEnabled = true; Messages.Call(this, "OnEnable"); }
		}
		internal void Sleep() {
			if (onEnabled) { onEnabled = false; Messages.Call(this, "OnDisable"); }
		}
	}

	public class Behaviour : Component {
		bool isEnabled = true;
		public bool enabled {
			get => isEnabled;
			set {
				if (isEnabled == value) return;
				isEnabled = value;
				if (!awoken || !go.activeInHierarchy) return;
				if (value) Wake(); else Sleep();
			}
		}
	}

	public class MonoBehaviour : Behaviour {
		public Coroutine StartCoroutine(IEnumerator routine) {
			if (!go.activeInHierarchy) {
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			return Coroutines.Start(this, routine);
		}
		public void StopAllCoroutines() => Coroutines.Stop(this);

		// Scaled time; the method is found by name, any visibility.
		public void Invoke(string methodName, float time) => Coroutines.invokes.Add(new Coroutines.Invocation {
			owner = this, method = methodName, at = Time.time_ + time, frame = Time.frameCount });
	}
}
