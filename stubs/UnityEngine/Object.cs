// Stands in for UnityEngine.Object: names, Instantiate, Destroy, FindObjectOfType and Unity's null check.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public class Object {
		static int nextId;
		readonly int id = ++nextId;
		string objName = "";
		internal bool destroyed;

		public string name { get => GetName(); set => SetName(value); }
		internal virtual string GetName() => objName;
		internal virtual void SetName(string value) { objName = value; }
		public int GetInstanceID() => id;
		public override string ToString() => destroyed ? "null" : name + " (" + GetType().FullName + ")";

		// A destroyed object equals null, as in Unity; object.ReferenceEquals does not see it.
		static bool IsNull(Object o) => (object)o == null || o.destroyed;
		public static implicit operator bool(Object o) => !IsNull(o);
		public static bool operator ==(Object a, Object b) {
			bool an = IsNull(a), bn = IsNull(b);
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => o is Object u ? this == u : o == null && destroyed;
		public override int GetHashCode() => id;

		public static Object Instantiate(Object original) => Cloner.Clone(original, null, false);
		public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace = false) =>
			Cloner.Clone(original, parent, instantiateInWorldSpace);
		public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Clone(original, null, false);
		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays = false) where T : Object =>
			(T)Cloner.Clone(original, parent, worldPositionStays);

		// Takes effect at the end of the frame (or t seconds of scaled time later).
		public static void Destroy(Object obj, float t = 0f) {
			if ((object)obj != null) Engine.doomed.Add((obj, Time.time_ + t));
		}
		public static void DestroyImmediate(Object obj) {
			if ((object)obj != null) Engine.DestroyNow(obj);
		}

		public static void DontDestroyOnLoad(Object target) {
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.ddol = true;
		}

		public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
		public static Object FindObjectOfType(Type type) {
			Object[] all = FindObjectsOfType(type);
			return all.Length > 0 ? all[0] : null;
		}
		public static T[] FindObjectsOfType<T>() where T : Object => Array.ConvertAll(FindObjectsOfType(typeof(T)), o => (T)o);
		// Active objects of the world (not prefabs), enabled components.
		public static Object[] FindObjectsOfType(Type type) {
			var found = new List<Object>();
			foreach (GameObject go in Engine.objects) {
				if (go.destroyed || !go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) found.Add(go);
				foreach (Component c in go.components)
					if (type.IsInstanceOfType(c) && !(c is Behaviour b && !b.enabled)) found.Add(c);
			}
			return found.ToArray();
		}
	}
}
