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
                BuildMainMenu();
                break;
            case "Game":
                BuildGame();
                break;
            case "Editor":
                BuildEditor();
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

    // The main menu, level select and daily challenge: filled by issue 4.
    public static void BuildMainMenu()
    {
    }

    // The game scene: filled by issue 5.
    public static void BuildGame()
    {
    }

    // The terrain editor: filled by issue 9.
    public static void BuildEditor()
    {
    }
}
