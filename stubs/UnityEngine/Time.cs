// Stands in for UnityEngine.Time: a simulated clock advanced by Engine.Frame, one fixed step a frame.
namespace UnityEngine {
	public static class Time {
		internal static double time_, unscaledTime_;
		public static float time => (float)time_;
		public static float unscaledTime => (float)unscaledTime_;
		public static float deltaTime => Engine.FrameTime * timeScale;
		public static float timeScale { get; set; } = 1f;
		public static int frameCount { get; internal set; }
	}
}
