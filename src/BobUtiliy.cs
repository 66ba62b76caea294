using UnityEngine;

namespace BobtheRobot {
    public static class BobUtiliy {
        /// <summary>
        /// Logs the message as rich text in the given colour, e.g. "#ff0000".
        /// </summary>
        public static void DebugColor(string hexColor, string message) {
            Debug.Log("<color=" + hexColor + ">" + message + "</color>");
        }
    }
}
