// Stands in for UnityEngine.PlayerPrefs: kept in a text file under Application.persistentDataPath,
// written on every change, so values survive a restart.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine {
	public static class PlayerPrefs {
		static Dictionary<string, object> data;
		static string loadedFrom;
		static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

		// One line a key: kind (i, f, s), escaped key, escaped value.
		static Dictionary<string, object> Data {
			get {
				if (data != null && loadedFrom == FilePath) return data;
				data = new Dictionary<string, object>();
				loadedFrom = FilePath;
				if (File.Exists(loadedFrom))
					foreach (string line in File.ReadAllLines(loadedFrom)) {
						string[] p = line.Split('\t');
						if (p.Length != 3) continue;
						string key = Uri.UnescapeDataString(p[1]), v = Uri.UnescapeDataString(p[2]);
						data[key] = p[0] == "i" ? int.Parse(v, CultureInfo.InvariantCulture)
							: p[0] == "f" ? float.Parse(v, CultureInfo.InvariantCulture) : (object)v;
					}
				return data;
			}
		}
		internal static void Reload() { data = null; }

		public static void Save() {
			Directory.CreateDirectory(Application.persistentDataPath);
			var lines = new List<string>();
			foreach (var kv in Data) {
				string kind = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
				lines.Add(kind + "\t" + Uri.EscapeDataString(kv.Key) + "\t"
					+ Uri.EscapeDataString(Convert.ToString(kv.Value, CultureInfo.InvariantCulture)));
			}
			File.WriteAllLines(FilePath, lines);
		}
		/// <summary>
		/// Unity keeps a set value in memory until Save or quit, but here each set rewrites the
		/// whole file at once.
		/// </summary>
		static void Set(string key, object value) { Data[key] = value; Save(); }

		public static void SetInt(string key, int value) => Set(key, value);
		public static void SetFloat(string key, float value) => Set(key, value);
		public static void SetString(string key, string value) => Set(key, value);
		public static int GetInt(string key, int defaultValue) => Data.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
		public static float GetFloat(string key, float defaultValue) => Data.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
		public static string GetString(string key, string defaultValue) => Data.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
	}
}
