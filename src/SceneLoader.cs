using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Loads scenes by build index and hands them data: once the scene has loaded, every root object
/// gets the message OnLevelDataSet with the Hashtable (empty when none was given).
/// </summary>
public static class SceneLoader {
    public const int MainMenuScene = (int)SceneId.Menu;
    public const int FirstLevelScene = (int)SceneId.Game;
    public const int EditorScene = (int)SceneId.Editor;

    static Hashtable levelData;

    public static void LoadLevel(int scene) {
        LoadLevel(scene, new Hashtable());
    }

    /// <summary>
    /// The flag changes nothing in how the scene loads.
    /// </summary>
    public static void LoadLevel(int scene, bool flag) {
        LoadLevel(scene);
    }

    public static void LoadLevel(int scene, bool flag, Hashtable data) {
        LoadLevel(scene, data);
    }

    public static void LoadLevel(int scene, Hashtable data) {
        levelData = data;
        SceneManager.sceneLoaded -= OnSceneLoaded;
        SceneManager.sceneLoaded += OnSceneLoaded;
        SceneManager.LoadScene(scene);
    }

    static void OnSceneLoaded(Scene scene, LoadSceneMode mode) {
        SceneManager.sceneLoaded -= OnSceneLoaded;
        foreach (GameObject root in scene.GetRootGameObjects()) {
            root.BroadcastMessage("OnLevelDataSet", levelData, SendMessageOptions.DontRequireReceiver);
        }
    }
}
