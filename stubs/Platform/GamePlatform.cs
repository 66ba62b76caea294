// Stands in for the sign-in and cloud-save service behind PluginManager: signs in locally and keeps the cloud copy in a file.
using System;
using System.IO;
using UnityEngine;

public class GamePlatform
{
    public bool IsLoggedIn { get; private set; }

    public void Login(Action<bool> callback)
    {
        IsLoggedIn = true;
        Debug.Log("[GamePlatform] signed in");
        callback(true);
    }

    /// <summary>
    /// Keeps the uploaded save beside the PlayerPrefs file; only a signed-in player has a cloud copy.
    /// </summary>
    public void SaveGame(string data, Action<bool> callback)
    {
        if (IsLoggedIn)
        {
            File.WriteAllText(Path.Combine(Application.persistentDataPath, "cloudsave.txt"), data);
        }
        callback(IsLoggedIn);
    }
}
