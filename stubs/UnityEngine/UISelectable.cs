// Stands in for Unity's UI Selectable and Button: a click invokes onClick when the button is active, enabled and interactable.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI {
	public struct ColorBlock {
		public Color normalColor;
		public Color highlightedColor;
		public Color pressedColor;
		public Color disabledColor;

		public static ColorBlock defaultColorBlock {
			get {
				ColorBlock block;
				block.normalColor = Color.white;
				block.highlightedColor = new Color(0.96f, 0.96f, 0.96f, 1f);
				block.pressedColor = new Color(0.78f, 0.78f, 0.78f, 1f);
				block.disabledColor = new Color(0.78f, 0.78f, 0.78f, 0.5f);
				return block;
			}
		}
	}

	public class Selectable : MonoBehaviour {
		public bool interactable = true;
		public ColorBlock colors = ColorBlock.defaultColorBlock;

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

		public void Select() {
			EventSystem.current.SetSelectedGameObject(gameObject);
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
