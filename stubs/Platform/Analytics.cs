// Stands in for the analytics service behind PluginManager: prints each event.
using System.Collections.Generic;
using UnityEngine;

public class Analytics
{
    public void LogEvent(string name, Dictionary<string, string> parameters)
    {
        Debug.Log("[Analytics] " + name + (parameters == null ? "" : " " + string.Join(", ", parameters)));
    }

    public void IncrementEvent(string id, int amount)
    {
        Debug.Log("[Analytics] " + id + " +" + amount);
    }
}
