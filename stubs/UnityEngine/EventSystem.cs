// Stands in for Unity's UnityEngine.EventSystems: selection, pointer events sent by the host, and the input modules.
using System;

namespace UnityEngine.EventSystems {
	public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
	public interface IPointerClickHandler { void OnPointerClick(PointerEventData eventData); }
	public interface ISelectHandler { void OnSelect(BaseEventData eventData); }

	public class BaseEventData { }
	public class PointerEventData : BaseEventData { }

	public class EventSystem : MonoBehaviour {
		public static EventSystem current;

		GameObject selected;

		public GameObject currentSelectedGameObject {
			get { return selected; }
		}

		void OnEnable() {
			current = this;
		}

		void OnDisable() {
			if (current == this) {
				current = null;
			}
		}

		public void SetSelectedGameObject(GameObject go) {
			if (go == selected) {
				return;
			}
			selected = go;
			Send<ISelectHandler>(go, h => h.OnSelect(new BaseEventData()));
		}

		// Host-facing: a press on the target (its IPointerDownHandlers).
		public static void PointerDown(GameObject target) {
			Send<IPointerDownHandler>(target, h => h.OnPointerDown(new PointerEventData()));
		}

		// Host-facing: a release on the target (IPointerUpHandlers, then IPointerClickHandlers such as Button).
		public static void PointerUp(GameObject target) {
			Send<IPointerUpHandler>(target, h => h.OnPointerUp(new PointerEventData()));
			Send<IPointerClickHandler>(target, h => h.OnPointerClick(new PointerEventData()));
		}

		// Like Unity's ExecuteEvents: to the target's components, disabled behaviours skipped.
		static void Send<T>(GameObject target, Action<T> call) where T : class {
			if (target == null || !target.activeInHierarchy) {
				return;
			}
			foreach (Component c in target.components.ToArray()) {
				Behaviour b = c as Behaviour;
				if (c is T && (b == null || b.enabled)) {
					call(c as T);
				}
			}
		}
	}

	public class BaseInputModule : MonoBehaviour {
		public virtual void ActivateModule() { }
		public virtual void DeactivateModule() { }
	}

	public class StandaloneInputModule : BaseInputModule {
		public bool forceModuleActive;
	}

	public class TouchInputModule : BaseInputModule {
	}
}
