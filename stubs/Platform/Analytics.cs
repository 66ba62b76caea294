// Stands in for the analytics service behind PluginManager: prints each event and keeps its name for the tests.
using System.Collections.Generic;
using UnityEngine;

public class Analytics
{
    public static List<string> loggedEvents = new List<string>();

    public void LogEvent(string name, Dictionary<string, string> parameters)
    {
        loggedEvents.Add(name);
        Debug.Log("[Analytics] " + name + (parameters == null ? "" : " " + string.Join(", ", parameters)));
    }

    public void IncrementEvent(string id, int amount)
    {
        loggedEvents.Add(id);
        Debug.Log("[Analytics] " + id + " +" + amount);
    }
}
