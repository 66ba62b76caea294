// Stands in for UnityEngine.SceneManagement: a build list set by the host; a load at the end of the
// frame destroys the scene's roots (not DontDestroyOnLoad ones), lets the host build the new scene
// (Engine.SceneBuilder), wakes it, then raises sceneLoaded.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement {
	public enum LoadSceneMode { Single }

	public struct Scene {
		internal int handle;
		public string name { get; internal set; }
		// Only the active scene has roots; the ones kept by DontDestroyOnLoad are not among them.
		public GameObject[] GetRootGameObjects() => handle != 0 && handle == SceneManager.active.handle ? Engine.SceneRoots() : new GameObject[0];
	}

	public static class SceneManager {
		static readonly List<string> buildList = new List<string>();
		internal static Scene active;
		static string pending;
		static int loads;

		public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

		public static void SetBuildList(params string[] names) { buildList.Clear(); buildList.AddRange(names); }
		public static Scene GetActiveScene() => active;

		public static void LoadScene(string sceneName) { pending = sceneName; }
		public static void LoadScene(int sceneBuildIndex) { pending = buildList[sceneBuildIndex]; }

		internal static void LoadPending() {
			if (pending == null) return;
			string sceneName = pending;
			pending = null;
			foreach (GameObject root in Engine.SceneRoots()) Engine.DestroyNow(root);
			active = new Scene { handle = ++loads, name = sceneName };
			Engine.deferring = true;
			try { Engine.SceneBuilder?.Invoke(sceneName); }
			finally { Engine.deferring = false; }
			Engine.WakeAll();
			sceneLoaded?.Invoke(active, LoadSceneMode.Single);
		}

		internal static void Clear() { pending = null; active = default; sceneLoaded = null; }
	}
}
