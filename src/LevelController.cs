using UnityEngine;

/// <summary>
/// Builds the stage's level under itself, or takes back the level kept across a restart.
/// </summary>
public class LevelController : MonoBehaviour, IBeatListener {

    [HideInInspector]
    public Level level;

    public void BuildLevel(LevelData data) {
        level = new GameObject("Level").AddComponent<Level>();
        level.transform.SetParent(transform);
        level.Load(data);
    }

    /// <summary>
    /// The kept level keeps its tiles; their pickups are offered again in the new run.
    /// </summary>
    public void BuildLevel(Level keptLevel) {
        level = keptLevel;
        level.transform.SetParent(transform);
        foreach (TileData tileData in level.data.tiles) {
            if (tileData.pickupData != null) {
                tileData.pickupData.isPickedUp = false;
            }
        }
        level.Beautify();
    }

    // The tiles do not change with the beat; the ball reads them.
    public void Play(float beatLength) { }
    public void Stop() { }
    public void Beat(int beatIndex, float beatTime) { }
    public void EnteringBeat(int beatIndex, float beatTime) { }
    public void LeavingBeat(int beatIndex, float beatTime) { }
}
