// Stands in for the SmartLocalization library's LanguageManager: the game's texts from src/Resources/Language.txt.
using System.Collections.Generic;
using UnityEngine;

namespace SmartLocalization {
    /// <summary>
    /// Reads Resources/Language: one key=value a line (the first '=' splits), lines starting with
    /// # are comments, "\n" in a value is a newline.
    /// </summary>
    public class LanguageManager {
        public static readonly LanguageManager Instance = new LanguageManager();
        readonly Dictionary<string, string> texts = new Dictionary<string, string>();

        LanguageManager() {
            foreach (string line in Resources.Load<TextAsset>("Language").text.Split('\n')) {
                int split = line.IndexOf('=');
                if (line.StartsWith("#") || split < 0) {
                    continue;
                }
                texts[line.Substring(0, split).Trim()] = line.Substring(split + 1).TrimEnd('\r').Replace("\\n", "\n");
            }
        }

        /// <summary>
        /// The text of the key; a missing key gives the key itself, so it shows where it is used.
        /// </summary>
        public string GetTextValue(string key) {
            string text;
            return texts.TryGetValue(key, out text) ? text : key;
        }

        public bool HasKey(string key) {
            return texts.ContainsKey(key);
        }
    }
}
