using UnityEngine;

/// <summary>
/// Holds the background shader's colour: the colour of the ball's lane.
/// </summary>
public class BackgroundShaderController : MonoBehaviour {

    public Color color = Color.white;

    public void Initialize() {
        GameController.Instance.ballController.onLaneChange += OnLaneChange;
    }

    void OnLaneChange(LaneType laneType) {
        color = Database.Instance.GetColor(LaneCalculator.GetColorForLaneType(laneType));
    }
}
