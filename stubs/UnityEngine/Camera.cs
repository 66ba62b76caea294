// Stands in for Unity's Camera: an orthographic camera looking along +z, screen centre at its position.
namespace UnityEngine {
	public class Camera : Behaviour {
		public bool orthographic = true;
		public float orthographicSize = 5f;

		float UnitsPerPixel {
			get { return 2f * orthographicSize / Screen.height; }
		}

		public Vector3 ScreenToWorldPoint(Vector3 position) {
			Vector3 p = transform.position;
			return new Vector3(p.x + (position.x - Screen.width / 2f) * UnitsPerPixel,
				p.y + (position.y - Screen.height / 2f) * UnitsPerPixel, p.z + position.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position) {
			Vector3 p = transform.position;
			return new Vector3((position.x - p.x) / UnitsPerPixel + Screen.width / 2f,
				(position.y - p.y) / UnitsPerPixel + Screen.height / 2f, position.z - p.z);
		}
	}

	public static class RectTransformUtility {
		public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint) {
			if (cam == null) {
				return new Vector2(worldPoint.x, worldPoint.y);
			}
			Vector3 screen = cam.WorldToScreenPoint(worldPoint);
			return new Vector2(screen.x, screen.y);
		}

		// Screen point to world (through the camera, or as is without one), then relative to the rect's position.
		public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint) {
			Vector3 world = new Vector3(screenPoint.x, screenPoint.y, 0f);
			if (cam != null) {
				world = cam.ScreenToWorldPoint(world);
			}
			Vector3 p = rect.position;
			localPoint = new Vector2(world.x - p.x, world.y - p.y);
			return true;
		}
	}
}
