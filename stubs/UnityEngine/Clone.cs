// Stands in for Unity's Instantiate: copies a GameObject with its children and components. Components
// are made anew (constructors and field initializers run), then get the fields Unity would serialize;
// references into the copied hierarchy point at the copy's own objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine {
	internal static class Cloner {
		static readonly Assembly engine = typeof(Object).Assembly;
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static Object Clone(Object original) {
			GameObject src = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			var pairs = new List<(Component, Component)>();
			GameObject copy = Make(src, map, pairs);
			copy.name = src.name + "(Clone)";
			foreach ((Component a, Component b) in pairs) CopyFields(a, b, a.GetType(), map);
			Engine.Propagate(copy, true);
			return map[original];
		}

		// The objects are made but do not wake yet.
		static GameObject Make(GameObject s, Dictionary<Object, Object> map, List<(Component, Component)> pairs) {
			var g = new GameObject(s.name) { tag = s.tag, active = s.active };
			if (s.tr.GetType() != typeof(Transform)) g.tr.ReplaceWith((Transform)Activator.CreateInstance(s.tr.GetType(), true));
			g.tr.CopyFrom(s.tr);
			map[s] = g;
			map[s.tr] = g.tr;
			foreach (Component c in s.components) {
				if (c is Transform) continue;
				var n = (Component)Activator.CreateInstance(c.GetType(), true);
				if (c is Behaviour b) ((Behaviour)n).enabled = b.enabled; // not awake yet: only the flag
				g.Attach(n);
				map[c] = n;
				pairs.Add((c, n));
			}
			foreach (Transform child in s.tr.children) {
				GameObject gc = Make(child.go, map, pairs);
				gc.tr.parentT = g.tr;
				g.tr.children.Add(gc.tr);
			}
			return g;
		}

		static bool IsBase(Type t) => t == typeof(object) || t == typeof(ValueType) || t == typeof(Object)
			|| t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour);

		// The game's types: public or [SerializeField] fields, not [NonSerialized] or readonly.
		// The engine stand-in's own types (UI and the like): all their fields.
		static void CopyFields(object src, object dst, Type type, Dictionary<Object, Object> map) {
			for (Type t = type; !IsBase(t); t = t.BaseType) {
				bool eng = t.Assembly == engine;
				foreach (FieldInfo f in t.GetFields(Flags)) {
					if (f.IsLiteral) continue;
					if (!eng && (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || !(f.IsPublic || f.IsDefined(typeof(SerializeField))))) continue;
					if (Copy(f.GetValue(src), f.FieldType, eng, map, out object v)) f.SetValue(dst, v);
				}
			}
		}

		static bool Serializable(Type t) {
			if (t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
			return PlainSerializable(t);
		}
		static bool PlainSerializable(Type t) => t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false)
			&& !(t.Namespace ?? "").StartsWith("System") && !typeof(Delegate).IsAssignableFrom(t);

		// False: the field is left as the new component's initializer made it (Unity would not serialize it).
		static bool Copy(object v, Type declared, bool eng, Dictionary<Object, Object> map, out object result) {
			result = v;
			if (!eng && !Serializable(declared)) return false;
			switch (v) {
				case null: case string _: return true;
				case Object o: result = map.TryGetValue(o, out Object m) ? m : o; return true;
				case Delegate d: result = Remap(d, map); return true;
				case Array a: {
					Array n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
					for (int i = 0; i < a.Length; i++) if (Copy(a.GetValue(i), a.GetType().GetElementType(), eng, map, out object e)) n.SetValue(e, i);
					result = n;
					return true;
				}
			}
			Type t = v.GetType();
			if (t.IsPrimitive || t.IsEnum) return true;
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) {
				var n = (IList)Activator.CreateInstance(t);
				Type et = t.GetGenericArguments()[0];
				foreach (object e in (IList)v) n.Add(Copy(e, et, eng, map, out object ce) ? ce : null);
				result = n;
				return true;
			}
			if (t.IsValueType) {
				if (t.Assembly != engine) CopyFields(v, v, t, map); // v is a boxed copy already
				return true;
			}
			if (eng ? t.Assembly == engine : PlainSerializable(t)) {
				result = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
					? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
				CopyFields(v, result, t, map);
				return true;
			}
			return false; // other collections (an Animator's parameters): each copy keeps its own
		}

		// A listener bound to an object of the copied hierarchy is bound to its copy.
		static Delegate Remap(Delegate d, Dictionary<Object, Object> map) {
			Delegate r = null;
			foreach (Delegate x in d.GetInvocationList())
				r = Delegate.Combine(r, x.Target is Object o && map.TryGetValue(o, out Object m)
					? Delegate.CreateDelegate(x.GetType(), m, x.Method) : x);
			return r;
		}
	}
}
