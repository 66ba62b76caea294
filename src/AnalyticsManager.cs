using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Hands the game's analytics events to the platform's analytics service.
/// </summary>
public static class AnalyticsManager {
    const string CheckedEventPrefix = "CheckedEvent_";

    public static void LogEvent(string name) {
        LogEvent(name, null);
    }

    public static void LogEvent(string name, string key, string value) {
        Dictionary<string, string> parameters = new Dictionary<string, string>();
        parameters.Add(key, value);
        LogEvent(name, parameters);
    }

    public static void LogEvent(string name, Dictionary<string, string> parameters) {
        PluginManager.Instance.Analytics.LogEvent(name, parameters);
    }

    /// <summary>
    /// Logs an event only the first time ever: PlayerPrefs remembers that it was sent.
    /// </summary>
    public static void CheckedLogEvent(string name, Dictionary<string, string> parameters = null) {
        string key = CheckedEventPrefix + name;
        if (PlayerPrefs.GetInt(key, 0) == 1) {
            return;
        }
        PlayerPrefs.SetInt(key, 1);
        PlayerPrefs.Save();
        LogEvent(name, parameters);
    }

    /// <summary>
    /// value (0 or more) rounded down to a multiple of step: RoundDown(37, 10) is 30.
    /// </summary>
    public static int RoundDown(int value, int step) {
        return value / step * step;
    }
}
