using UnityEngine;

/// <summary>
/// Keeps the run's PlayStats: points and coins picked up, progress, and the stats as they were at
/// the last checkpoint reached.
/// </summary>
public class PlayStatsController : MonoBehaviour {

    public PlayStats playStats = new PlayStats();
    /// <summary>
    /// A copy of playStats taken at the last checkpoint; no checkpoint while its position is null.
    /// </summary>
    public PlayStats lastCheckpoint = new PlayStats();
    public System.Action onPlayStatsChanged = () => { };

    /// <summary>
    /// A restart from a checkpoint starts from (a copy of) its stats, and keeps that checkpoint.
    /// </summary>
    public void Init(PlayStats checkpointData) {
        if (checkpointData != null) {
            playStats = new PlayStats(checkpointData);
            lastCheckpoint = new PlayStats(checkpointData);
        }
        GameController.Instance.onPickup += OnPickup;
    }

    public bool IsCheckpointAvailable() {
        return lastCheckpoint.lastCheckpointPosition != null;
    }

    public void SaveCheckpoint(Position position) {
        playStats.lastCheckpointPosition = position;
        playStats.lastCheckpointValue = GameController.Instance.levelController.level.data.checkpoints[position];
        lastCheckpoint = new PlayStats(playStats);
        onPlayStatsChanged();
    }

    public void SetProgress(float progress) {
        playStats.progress = progress;
        onPlayStatsChanged();
    }

    void OnPickup(TileData tileData) {
        if (tileData.pickupData.type == PickupType.Coin) {
            playStats.coinsCollected.AddLast(tileData.position);
        } else {
            playStats.pointsCollected.AddLast(tileData.position);
        }
        onPlayStatsChanged();
    }
}
