using System;
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Starts the engine as the host does, over a fresh save folder, and reaches scene objects.
/// </summary>
public static class World
{
    public static void Start(string scene)
    {
        Fresh();
        SceneManager.LoadScene(scene);
        Engine.Frame();
    }

    /// <summary>
    /// A scene loaded through SceneLoader with its data, as the menus load the Game scene.
    /// </summary>
    public static void Start(int scene, Hashtable data)
    {
        Fresh();
        SceneLoader.LoadLevel(scene, data);
        Engine.Frame();
    }

    // The Game scene from the host's builder, loaded through SceneLoader with its data and initialized.
    public static GameController Game(Hashtable data)
    {
        Start(SceneLoader.FirstLevelScene, data);
        Engine.Run(0.2f);
        return GameController.Instance;
    }

    // A fresh save folder, and no shields left from an earlier test: IngameGui.Life is static.
    static void Fresh()
    {
        Program.Setup(Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString()));
        IngameGui.Life = 0;
    }

    public static T Find<T>() where T : UnityEngine.Object
    {
        return UnityEngine.Object.FindObjectOfType<T>();
    }
}
