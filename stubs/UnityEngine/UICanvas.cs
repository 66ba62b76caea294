// Stands in for Unity's Canvas, CanvasGroup and GridLayoutGroup: settings only, no layout or drawing.
namespace UnityEngine {
	public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

	[RequireComponent(typeof(RectTransform))]
	public class Canvas : Behaviour {
		public Camera worldCamera;
		public RenderMode renderMode = RenderMode.ScreenSpaceOverlay;
	}

	public class CanvasGroup : Behaviour {
		public float alpha = 1f;
		public bool interactable = true;
		public bool blocksRaycasts = true;
	}
}

namespace UnityEngine.UI {
	[RequireComponent(typeof(RectTransform))]
	public class GridLayoutGroup : MonoBehaviour {
	}
}
