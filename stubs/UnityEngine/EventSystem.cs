// Stands in for Unity's UnityEngine.EventSystems: selection, pointer events sent by the host, and the input modules.
using System;

namespace UnityEngine.EventSystems {
	public interface IEventSystemHandler { }
	public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
	public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
	public interface ISelectHandler : IEventSystemHandler { void OnSelect(BaseEventData eventData); }
	public interface IDeselectHandler : IEventSystemHandler { void OnDeselect(BaseEventData eventData); }

	public class BaseEventData {
		public BaseEventData(EventSystem eventSystem) { }
	}

	public class PointerEventData : BaseEventData {
		public enum InputButton { Left, Right, Middle }

		public Vector2 position;
		public Vector2 pressPosition;
		public InputButton button = InputButton.Left;

		public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
	}

	public class EventSystem : MonoBehaviour {
		public static EventSystem current;

		public GameObject firstSelectedGameObject;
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

		void Start() {
			if (firstSelectedGameObject != null) {
				SetSelectedGameObject(firstSelectedGameObject);
			}
		}

		public void SetSelectedGameObject(GameObject go) {
			if (go == selected) {
				return;
			}
			GameObject old = selected;
			selected = go;
			Send<IDeselectHandler>(old, h => h.OnDeselect(new BaseEventData(this)));
			Send<ISelectHandler>(go, h => h.OnSelect(new BaseEventData(this)));
		}

		// Host-facing: a press on the target (its IPointerDownHandlers).
		public static void PointerDown(GameObject target) {
			Send<IPointerDownHandler>(target, h => h.OnPointerDown(PointerAt()));
		}

		// Host-facing: a release on the target (IPointerUpHandlers, then IPointerClickHandlers such as Button).
		public static void PointerUp(GameObject target) {
			Send<IPointerUpHandler>(target, h => h.OnPointerUp(PointerAt()));
			Send<IPointerClickHandler>(target, h => h.OnPointerClick(PointerAt()));
		}

		static PointerEventData PointerAt() {
			PointerEventData data = new PointerEventData(current);
			data.position = Input.mousePosition;
			data.pressPosition = data.position;
			return data;
		}

		// Like Unity's ExecuteEvents: to the target's components, disabled behaviours skipped.
		static void Send<T>(GameObject target, Action<T> call) where T : class {
			if (target == null || !target.activeInHierarchy) {
				return;
			}
			foreach (Component c in target.GetComponents<Component>()) {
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
