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
		public bool CompareTag(string tag) => go.tag == tag;

		public T GetComponent<T>() => go.GetComponent<T>();
		public Component GetComponent(Type type) => go.GetComponent(type);
		public T[] GetComponents<T>() => go.GetComponents<T>();
		public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
		public T GetComponentInParent<T>() => go.GetComponentInParent<T>();

		public void SendMessage(string methodName, SendMessageOptions options) => go.SendMessage(methodName, options);
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) =>
			go.SendMessage(methodName, value, options);
		public void BroadcastMessage(string methodName, SendMessageOptions options) => go.BroadcastMessage(methodName, options);
		public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) =>
			go.BroadcastMessage(methodName, parameter, options);

		internal virtual bool EnabledFlag => true;

		// Called when the object is active in hierarchy: Awake once, then OnEnable when enabled.
		internal void Wake() {
			if (destroyed) return;
			if (!awoken) { awoken = true; Messages.Call(this, "Awake"); }
			if (!onEnabled && !destroyed && EnabledFlag && go.activeInHierarchy) { onEnabled = true; Messages.Call(this, "OnEnable"); }
		}
		internal void Sleep() {
			if (onEnabled) { onEnabled = false; Messages.Call(this, "OnDisable"); }
		}
	}

	public class Behaviour : Component {
		bool isEnabled = true;
		internal override bool EnabledFlag => isEnabled;
		public bool enabled {
			get => isEnabled;
			set {
				if (isEnabled == value) return;
				isEnabled = value;
				if (!awoken || Engine.deferring || !go.activeInHierarchy) return;
				if (value) Wake(); else Sleep();
			}
		}
		internal void SetEnabledRaw(bool value) { isEnabled = value; }
		public bool isActiveAndEnabled => isEnabled && go.activeInHierarchy;
	}

	public class MonoBehaviour : Behaviour {
		public Coroutine StartCoroutine(IEnumerator routine) {
			if (!go.activeInHierarchy) {
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			return Coroutines.Start(this, routine);
		}
		public void StopCoroutine(Coroutine routine) { if (routine != null) routine.done = true; }
		public void StopAllCoroutines() => Coroutines.Stop(this);

		// Scaled time; the method is found by name, any visibility.
		public void Invoke(string methodName, float time) => Coroutines.invokes.Add(new Coroutines.Invocation {
			owner = this, method = methodName, at = Time.time_ + time, frame = Time.frameCount });
		public void CancelInvoke() => Coroutines.invokes.RemoveAll(i => ReferenceEquals(i.owner, this));
		public void CancelInvoke(string methodName) => Coroutines.invokes.RemoveAll(i => ReferenceEquals(i.owner, this) && i.method == methodName);
		public bool IsInvoking(string methodName) => Coroutines.invokes.Exists(i => ReferenceEquals(i.owner, this) && i.method == methodName);
	}
}
