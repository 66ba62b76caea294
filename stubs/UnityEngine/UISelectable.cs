// Stands in for Unity's UI Selectable and Button: a click invokes onClick when the button is active, enabled and interactable.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI {
	public struct ColorBlock {
		public Color normalColor;
		public Color highlightedColor;
		public Color pressedColor;
	}

	public class Selectable : MonoBehaviour {
		public bool interactable = true;
		// Unity's default colours.
		public ColorBlock colors = new ColorBlock { normalColor = Color.white,
			highlightedColor = new Color(0.96f, 0.96f, 0.96f), pressedColor = new Color(0.78f, 0.78f, 0.78f) };

		// Like Unity: a CanvasGroup above with interactable off makes the selectable not interactable.
		public bool IsInteractable() {
			if (!interactable) {
				return false;
			}
			for (Transform t = transform; t != null; t = t.parent) {
				CanvasGroup group = t.GetComponent<CanvasGroup>();
				if (group != null && group.enabled && !group.interactable) {
					return false;
				}
			}
			return true;
		}
	}

	public class Button : Selectable, IPointerClickHandler {
		public class ButtonClickedEvent : UnityEvent {
		}

		public ButtonClickedEvent onClick = new ButtonClickedEvent();

		public void OnPointerClick(PointerEventData eventData) {
			if (enabled && gameObject.activeInHierarchy && IsInteractable()) {
				onClick.Invoke();
			}
		}
	}
}
