// Stands in for Unity's Android bridge: the "Java" class is a C# class of the same full name in a loaded assembly.
using System;
using System.Reflection;

namespace UnityEngine {
	public class AndroidJavaObject : IDisposable {
		protected Type type;
		protected object instance;

		protected AndroidJavaObject() { }

		AndroidJavaObject(object instance) {
			this.instance = instance;
			type = instance.GetType();
		}

		public void Call(string methodName, params object[] args) { Invoke(false, methodName, args); }
		public T Call<T>(string methodName, params object[] args) { return Result<T>(Invoke(false, methodName, args)); }
		public T CallStatic<T>(string methodName, params object[] args) { return Result<T>(Invoke(true, methodName, args)); }

		public void Dispose() { }

		object Invoke(bool isStatic, string methodName, object[] args) {
			if (type == null) {
				return null;
			}
			MethodInfo method = Messages.Find(type, methodName, args.Length, isStatic);
			if (method == null) {
				Debug.LogError("AndroidJavaObject: no method " + methodName + " on " + type.FullName);
				return null;
			}
			return method.Invoke(isStatic ? null : instance, args);
		}

		// A returned object that is no string or primitive comes back wrapped, as Java objects do.
		static T Result<T>(object value) {
			if (value != null && typeof(AndroidJavaObject).IsAssignableFrom(typeof(T)) && !(value is AndroidJavaObject)) {
				value = new AndroidJavaObject(value);
			}
			return value == null ? default(T) : (T)value;
		}
	}

	public class AndroidJavaClass : AndroidJavaObject {
		public AndroidJavaClass(string className) {
			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies()) {
				type = type ?? assembly.GetType(className);
			}
			if (type == null) {
				Debug.LogError("AndroidJavaClass: class not found: " + className);
			}
		}
	}
}
