// Stands in for UnityEngine.Input: what the host sets (buttons, mouse button 0, touches); the down and
// up edges are worked out at the start of each frame. Mouse button 0 is the button "mouse0".
using System.Collections.Generic;

namespace UnityEngine {
	/// <summary>
	/// NextFrame compares held buttons with last frame's to give the down and up edges.
	/// </summary>
	public enum TouchPhase { Began, Moved, Ended, Canceled }

	public struct Touch {
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input {
		static readonly HashSet<string> held = new HashSet<string>(), heldLast = new HashSet<string>();
		static HashSet<string> down = new HashSet<string>(), up = new HashSet<string>();
		static Touch[] touchList = new Touch[0];

		public static void SetButton(string name, bool isHeld) { if (isHeld) held.Add(name); else held.Remove(name); }
		public static void SetMouse(bool isHeld, Vector3 position) { SetButton("mouse0", isHeld); mousePosition = position; }
		public static void SetTouches(params Touch[] touches) { touchList = touches; }

		internal static void NextFrame() {
			down = new HashSet<string>(held); down.ExceptWith(heldLast);
			up = new HashSet<string>(heldLast); up.ExceptWith(held);
			heldLast.Clear(); heldLast.UnionWith(held);
		}
		internal static void Clear() {
			held.Clear(); heldLast.Clear(); down.Clear(); up.Clear();
			mousePosition = Vector3.zero;
			touchList = new Touch[0];
		}

		/// <summary>
		/// An unknown name gives false here, unlike Unity, which throws for undefined buttons.
		/// </summary>
		public static bool GetButton(string buttonName) => held.Contains(buttonName);
		public static bool GetButtonDown(string buttonName) => down.Contains(buttonName);
		public static bool GetMouseButtonUp(int button) => up.Contains("mouse" + button);
		public static Vector3 mousePosition { get; private set; }
		public static int touchCount => touchList.Length;
		public static Touch GetTouch(int index) => touchList[index];
	}
}
