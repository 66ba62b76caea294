using UnityEngine;

/// <summary>
/// Builds each scene's objects as its scene file would; the engine calls Build when a scene loads.
/// </summary>
public static class Scenes
{
    public static void Build(string name)
    {
        switch (name)
        {
            case "Loader":
                BuildLoader();
                break;
            case "MainMenu":
                MainMenuScene.Build();
                break;
            case "Game":
                GameScene.Build();
                break;
            case "Editor":
                EditorScene.Build();
                break;
        }
    }

    /// <summary>
    /// The plugin loader, which goes on to MainMenu, and the loading circle on a canvas.
    /// </summary>
    public static void BuildLoader()
    {
        new GameObject("PluginLoader").AddComponent<PluginLoader>();
        GameObject canvas = new GameObject("Canvas");
        GameObject circle = new GameObject("LoadingCircle");
        circle.transform.SetParent(canvas.transform);
        circle.AddComponent<LoadingCircle>();
    }
}
