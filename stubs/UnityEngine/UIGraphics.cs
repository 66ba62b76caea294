// Stands in for Unity's UI graphics (UnityEngine.UI Graphic, Text, Image): they hold their values, nothing is drawn.
namespace UnityEngine.UI {
	[RequireComponent(typeof(RectTransform))]
	public class Graphic : MonoBehaviour {
		public Color color = Color.white;
	}

	public class Text : Graphic {
		public string text = "";
	}

	public class Image : Graphic {
		public Sprite sprite;
	}
}
