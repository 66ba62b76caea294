using System.Collections;
using UnityEngine;

/// <summary>
/// Opens the MainMenu scene: makes the databases and the save manager as GameController does, then
/// opens the main menu, and level select on the given stage's pack when the scene data holds one.
/// </summary>
public class MainMenuController : MonoBehaviour {

    public Database prefabDatabasePrefab;
    public ConfigDatabase configDatabasePrefab;
    public SaveDatabase saveDatabasePrefab;
    public SaveManager saveManagerPrefab;
    public DailyEventController dailyEventControllerPrefab;

    public MenuSystem menuSystem;
    public MenuPanel mainMenuGui;
    public MenuPanel levelSelectGui;

    private Hashtable levelData;

    void Awake() {
        Make(prefabDatabasePrefab);
        Make(saveManagerPrefab).Init(Make(saveDatabasePrefab), Make(configDatabasePrefab));
        Make(dailyEventControllerPrefab);
    }

    T Make<T>(T prefab) where T : Component {
        T made = Instantiate(prefab);
        made.transform.parent = transform;
        return made;
    }

    /// <summary>
    /// Sent by SceneLoader after Awake; the Loader's plain scene load sends nothing.
    /// </summary>
    private void OnLevelDataSet(Hashtable data) {
        levelData = data;
    }

    /// <summary>
    /// Level select opens over the main menu, so going back reaches it.
    /// </summary>
    void Start() {
        menuSystem.guiLayer.OpenPanel(mainMenuGui);
        if (levelData != null && levelData.ContainsKey(LevelSelectGui.LevelToSelectData)) {
            menuSystem.guiLayer.OpenPanel(levelSelectGui, levelData);
        }
    }
}
