// Stands in for Unity's UI graphics (UnityEngine.UI Graphic, Text, Image): they hold their values, nothing is drawn.
namespace UnityEngine.UI {
	[RequireComponent(typeof(RectTransform))]
	public class Graphic : MonoBehaviour {
		public Color color = Color.white;
		public bool raycastTarget = true;
	}

	public class MaskableGraphic : Graphic {
	}

	public class Text : MaskableGraphic {
		public string text = "";
	}

	public class Image : MaskableGraphic {
		public Sprite sprite;
		float fill = 1f;

		public float fillAmount {
			get { return fill; }
			set { fill = Mathf.Clamp01(value); }
		}
	}
}
