using UnityEngine;

/// <summary>
/// The game's one achievement, a finished stage, reported once through analytics.
/// </summary>
public class AchievementController : MonoBehaviour {

    public void Initialize() {
        GameController.Instance.onBallFinished += () => AnalyticsManager.CheckedLogEvent("Achievement_StageFinished");
    }
}
