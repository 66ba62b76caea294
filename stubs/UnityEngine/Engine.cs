// The host's side of the engine stand-in (not Unity API): runs frames, keeps the objects, builds scenes.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine {
	public static class Engine {
		public const float FrameTime = 1f / 60f;
		// Set by the host: builds the named scene's objects when it loads.
		public static Action<string> SceneBuilder;
		// Every exception logged (Debug.LogException, or thrown by a script and caught as Unity does).
		public static readonly List<Exception> Exceptions = new List<Exception>();

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<GameObject> prefabs = new List<GameObject>();
		internal static readonly List<(Object obj, double at)> doomed = new List<(Object, double)>();
		internal static bool deferring;

		// A GameObject outside any scene: it and its parts never wake; Instantiate copies it.
		public static GameObject Prefab(string name) {
			var go = new GameObject(name);
			objects.Remove(go);
			go.isPrefab = true;
			prefabs.Add(go);
			return go;
		}

		public static void Reset() {
			foreach (GameObject go in objects) Drop(go);
			foreach (GameObject go in prefabs) Drop(go);
			objects.Clear();
			prefabs.Clear();
			doomed.Clear();
			Coroutines.Clear();
			deferring = false;
			Exceptions.Clear();
			Time.time_ = Time.unscaledTime_ = 0;
			Time.frameCount = 0;
			Time.timeScale = 1;
			Input.Clear();
			PlayerPrefs.Reload();
			SceneManager.Clear();
			Random.InitState(0);
			Application.internetReachability = NetworkReachability.NotReachable;
		}
		static void Drop(GameObject go) {
			go.destroyed = true;
			foreach (Component c in go.components) c.destroyed = true;
		}

		public static void Run(float seconds) {
			int frames = (int)Math.Ceiling(seconds / FrameTime - 1e-3);
			for (int i = 0; i < frames; i++) Frame();
		}

		public static void Frame() {
			Time.frameCount++;
			Time.unscaledTime_ += FrameTime;
			Time.time_ += FrameTime * Time.timeScale;
			Input.NextFrame();
			Each(c => { if (!c.started) { c.started = true; Messages.Call(c, "Start"); } });
			Each(c => { if (c.started) Messages.Call(c, "Update"); });
			Coroutines.Resume();
			Each(c => { if (c.started) Messages.Call(c, "LateUpdate"); });
			Coroutines.EndOfFrame();
			List<(Object obj, double at)> due;
			while ((due = doomed.FindAll(d => d.at <= Time.time_)).Count > 0) {
				doomed.RemoveAll(d => d.at <= Time.time_);
				foreach (var d in due) DestroyNow(d.obj);
			}
			SceneManager.LoadPending();
		}

		// Enabled components of active objects (or all of their components), as they stand when the pass begins.
		static void Each(Action<Component> act, bool enabledOnly = true) {
			foreach (GameObject go in objects.ToArray()) {
				if (go.destroyed || !go.activeInHierarchy) continue;
				foreach (Component c in go.components.ToArray())
					if (!c.destroyed && (c.onEnabled || !enabledOnly)) act(c);
			}
		}

		// The object became active (true) or inactive (false) in hierarchy: wake or put to sleep its
		// components and those of its active children.
		internal static void Propagate(GameObject go, bool on) {
			if (on) {
				if (deferring || !go.activeInHierarchy) return;
				foreach (Component c in go.components.ToArray()) c.Wake();
			} else {
				foreach (Component c in go.components.ToArray()) {
					c.Sleep();
					if (c is MonoBehaviour mb) mb.StopAllCoroutines();
				}
			}
			foreach (Transform child in go.tr.children.ToArray())
				if (child.go.active) Propagate(child.go, on);
		}

		// Wakes what was made while waking was deferred (scene building), in creation order.
		internal static void WakeAll() => Each(c => c.Wake(), false);

		internal static void DestroyNow(Object obj) {
			if (obj.destroyed) return;
			if (obj is GameObject go) {
				go.tr.parentT?.children.Remove(go.tr);
				DestroyTree(go);
			} else if (obj is Component c && !(c is Transform)) {
				c.go.components.Remove(c);
				Retire(c);
			} else obj.destroyed = true;
		}
		static void DestroyTree(GameObject go) {
			foreach (Component c in go.components.ToArray()) Retire(c);
			foreach (Transform child in go.tr.children.ToArray()) DestroyTree(child.go);
			objects.Remove(go);
			prefabs.Remove(go);
			go.destroyed = true;
		}
		static void Retire(Component c) {
			if (c.destroyed) return;
			c.Sleep();
			if (c is MonoBehaviour mb) mb.StopAllCoroutines();
			if (c.awoken) Messages.Call(c, "OnDestroy");
			c.destroyed = true;
		}

		// Roots of the current scene (not prefabs, not kept by DontDestroyOnLoad).
		internal static GameObject[] SceneRoots() =>
			objects.FindAll(go => !go.destroyed && go.tr.parentT == null && !go.ddol).ToArray();
	}
}
