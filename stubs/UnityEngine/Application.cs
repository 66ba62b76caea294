// Stands in for UnityEngine.Application: an Android player; the host sets the data path and the network.
using System;
using System.IO;

namespace UnityEngine {
	public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

	public static class Application {
		public static int targetFrameRate { get; set; } = -1;
		public static string persistentDataPath { get; set; } = Path.Combine(Path.GetTempPath(), "game-prefs");
		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.NotReachable;
		public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);
	}
}
