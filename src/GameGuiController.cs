using System.Collections;
using UnityEngine;

/// <summary>
/// The Game scene's GUI: opens the in-game HUD, the results when the game ends, the music select
/// and the pre-game shield store, and the dimmed background behind popups.
/// </summary>
public class GameGuiController : MonoBehaviour {

    public static GameGuiController Instance { get; private set; }

    public MenuSystem menuSystem;
    public IngameGui ingameGui;
    public ResultsGui resultsGui;
    public MusicSelectGui musicSelectGui;
    public PreGameStoreGui preGameStoreGui;
    public CanvasGroup background;
    public float resultsDelay = 1f;

    void Awake() {
        Instance = this;
    }

    void Start() {
        // IngameGui subscribes to onInitialized in its own Start, so it must be open (and started)
        // before the game is initialized; GameController initializes three frames after its Start.
        menuSystem.guiLayer.OpenPanel(ingameGui);
        SetBackground(false, 0);
        GameController.Instance.onGameEnded += OnGameEnded;
        GameController.Instance.onBeginMusicSelect += OnBeginMusicSelect;
    }

    public void SetBackground(bool on, float alpha) {
        background.gameObject.SetActive(on);
        background.alpha = alpha;
    }

    public void startPreGameStoreGui() {
        menuSystem.popupLayer.OpenPanel(preGameStoreGui);
    }

    void OnBeginMusicSelect() {
        menuSystem.popupLayer.OpenPanel(musicSelectGui);
        SetBackground(true, 0.3f);
    }

    void OnGameEnded(bool success) {
        StartCoroutine(OpenResultsAfter(resultsDelay));
    }

    IEnumerator OpenResultsAfter(float seconds) {
        yield return new WaitForSeconds(seconds);
        menuSystem.guiLayer.OpenPanel(resultsGui);
    }
}
