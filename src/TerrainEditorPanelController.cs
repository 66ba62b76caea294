using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The editor's panel: its status bar, and its block, whose screen height bounds the area where a
/// tap selects a tile. It also loads the level the Game scene sends back (ReturnToEditor).
/// </summary>
public class TerrainEditorPanelController : MonoBehaviour {

    public static TerrainEditorPanelController Instance { get; private set; }

    public Text statusBar;
    public RectTransform block;

    void Awake() {
        Instance = this;
    }

    public void WarningToStatusBar(string text) {
        statusBar.text = text;
    }

    /// <summary>
    /// GameController.ReturnToEditor sends the stage's level resource as "name" with "loadTerrain".
    /// </summary>
    private void OnLevelDataSet(Hashtable data) {
        if (!data.ContainsKey("loadTerrain") || !(bool)data["loadTerrain"]) {
            return;
        }
        string resourceName = (string)data["name"];
        LevelData levelData = LevelData.CreateFromSave(resourceName);
        TerrainEditorController.Instance.level.Load(levelData);
        TerrainEditorController.Instance.checkpointValues = new Dictionary<Position, int>(levelData.checkpoints);
        WarningToStatusBar("Pálya betöltve: " + resourceName);
    }
}
