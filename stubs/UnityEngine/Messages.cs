// Stands in for Unity's calls by name: lifecycle messages (Awake, Update...), SendMessage and Invoke.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	internal static class Messages {
		static readonly Dictionary<(Type, string, int, bool), MethodInfo> cache = new Dictionary<(Type, string, int, bool), MethodInfo>();

		// The method (an instance one, or a static one) of that name with that many parameters, walking
		// base classes (private ones too) down to MonoBehaviour.
		internal static MethodInfo Find(Type type, string name, int parameterCount, bool isStatic = false) {
			if (cache.TryGetValue((type, name, parameterCount, isStatic), out MethodInfo m)) return m;
			BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly | (isStatic ? BindingFlags.Static : BindingFlags.Instance);
			for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (MethodInfo mi in t.GetMethods(flags))
					if (mi.Name == name && mi.GetParameters().Length == parameterCount) { m = mi; break; }
			return cache[(type, name, parameterCount, isStatic)] = m;
		}

		internal static void Call(Component c, string name) => Run(c, Find(c.GetType(), name, 0), null);

		// Runs a found method; exceptions are logged and the frame goes on, as in Unity.
		// A method that returns IEnumerator becomes a coroutine of its MonoBehaviour.
		internal static void Run(Component c, MethodInfo m, object[] args) {
			if (m == null) return;
			object result;
			try { result = m.Invoke(c, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return; }
			if (result is IEnumerator routine && c is MonoBehaviour mb) mb.StartCoroutine(routine);
		}

		// Calls methodName (0 or 1 parameter) on every component; false when none has it.
		internal static bool Send(GameObject go, string methodName, object value) {
			if (!go.activeInHierarchy) return false;
			bool found = false;
			foreach (Component c in go.components.ToArray()) {
				if (c.destroyed) continue;
				MethodInfo m = Find(c.GetType(), methodName, 1);
				if (m != null) { Run(c, m, new[] { value }); found = true; continue; }
				m = Find(c.GetType(), methodName, 0);
				if (m != null) { Run(c, m, null); found = true; }
			}
			return found;
		}

		internal static void Invoke(MonoBehaviour mb, string methodName) {
			MethodInfo m = Find(mb.GetType(), methodName, 0);
			if (m == null) Debug.LogError("Trying to Invoke method: " + mb.GetType().Name + "." + methodName + " couldn't be called.");
			Run(mb, m, null);
		}
	}
}
