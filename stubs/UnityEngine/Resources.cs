// Stands in for UnityEngine.Resources and TextAsset: text files in Resources/ beside the build.
using System;
using System.IO;

namespace UnityEngine {
	public class TextAsset : Object {
		public TextAsset(string text) { this.text = text; }
		public string text { get; }
	}

	public static class Resources {
		// Only text assets: <base>/Resources/<path>.txt; null when missing.
		public static T Load<T>(string path) where T : Object {
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
			if (!typeof(T).IsAssignableFrom(typeof(TextAsset)) || !File.Exists(file)) return null;
			return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) } as T;
		}
	}
}
