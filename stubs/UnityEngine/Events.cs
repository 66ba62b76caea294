// Stands in for UnityEngine.Events' delegates (UnityEvent itself is in the UI part).
namespace UnityEngine.Events {
	public delegate void UnityAction();
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
}
