// Stands in for UnityEngine.Application: an Android player; the host sets the data path and the network.
using System;
using System.IO;

namespace UnityEngine {
	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17 }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application {
		public static int targetFrameRate { get; set; } = -1;
		public static string persistentDataPath { get; set; } = Path.Combine(Path.GetTempPath(), "game-prefs");
		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.NotReachable;
		public static RuntimePlatform platform => RuntimePlatform.Android;
		public static bool isEditor => false;
		public static bool isPlaying => true;
		public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);
		public static void Quit() => Console.WriteLine("Application.Quit");
	}
}
