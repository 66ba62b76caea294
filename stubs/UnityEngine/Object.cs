// Stands in for UnityEngine.Object: names, Instantiate, Destroy, FindObjectOfType and Unity's null check.
namespace UnityEngine {
	public class Object {
		string objName = "";
		internal bool destroyed;

		public string name { get => GetName(); set => SetName(value); }
		internal virtual string GetName() => objName;
		internal virtual void SetName(string value) { objName = value; }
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
		public override int GetHashCode() => base.GetHashCode();

		public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Clone(original);

		// Takes effect at the end of the frame (or t seconds of scaled time later).
		public static void Destroy(Object obj, float t = 0f) {
			if ((object)obj != null) Engine.doomed.Add((obj, Time.time_ + t));
		}

		public static void DontDestroyOnLoad(Object target) {
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.ddol = true;
		}

		// The first on an active object of the world (not a prefab), disabled components too, as in Unity.
		public static T FindObjectOfType<T>() where T : Object {
			foreach (GameObject go in Engine.objects)
				if (go.activeInHierarchy)
					foreach (Component c in go.components) if (c is T found) return found;
			return null;
		}
	}
}
