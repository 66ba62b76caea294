// Stands in for UnityEngine.GameObject: components, tags, active flags, Find and messages.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		internal Transform tr;
		internal bool active = true, isPrefab, ddol;

		public GameObject(string name) {
			this.name = name;
			tr = new Transform();
			Attach(tr);
			Engine.objects.Add(this);
		}

		public string tag { get; set; } = "Untagged";
		public Transform transform => tr;
		public bool activeSelf => active;
		// Prefabs (Engine.Prefab) and their parts are never active in hierarchy.
		public bool activeInHierarchy => active && (tr.parentT == null ? !isPrefab : tr.parentT.go.activeInHierarchy);

		public void SetActive(bool value) {
			if (active == value) return;
			bool was = activeInHierarchy;
			active = value;
			if (was != activeInHierarchy) Engine.Propagate(this, !was);
		}

		internal void Attach(Component c) { c.go = this; components.Add(c); }

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type type) {
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
			if (typeof(Transform).IsAssignableFrom(type)) {
				if (!type.IsInstanceOfType(tr)) tr.ReplaceWith((Transform)Activator.CreateInstance(type, true));
				return tr;
			}
			var c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			if (activeInHierarchy && !Engine.deferring) c.Wake();
			return c;
		}

		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
		public Component GetComponent(Type type) {
			foreach (Component c in components) if (type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false) {
			var list = new List<T>();
			Collect(this, includeInactive, list);
			return list.ToArray();
		}
		static void Collect<T>(GameObject go, bool includeInactive, List<T> list) {
			if (!includeInactive && !go.activeInHierarchy) return;
			foreach (Component c in go.components) if (c is T t) list.Add(t);
			foreach (Transform child in go.tr.children) Collect(child.go, includeInactive, list);
		}

		// Active objects only, in creation order.
		public static GameObject Find(string name) => Engine.objects.Find(go => go.name == name && go.activeInHierarchy);
		/// <summary>
		/// A tag that is not defined gives null in this stub, the same as a defined tag that no
		/// active object carries, unlike Unity, which throws for a tag missing from the project's
		/// tag list.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag) => Engine.objects.Find(go => go.tag == tag && go.activeInHierarchy);

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) {
			if (!Messages.Send(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) {
			if (!Broadcast(this, methodName, parameter) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
		}
		static bool Broadcast(GameObject go, string methodName, object parameter) {
			bool received = Messages.Send(go, methodName, parameter);
			foreach (Transform child in go.tr.children.ToArray())
				received |= Broadcast(child.go, methodName, parameter);
			return received;
		}
	}
}
