using UnityEngine;

/// <summary>
/// Follows the ball, keeping the offset the camera had from it when the game was built.
/// </summary>
public class CameraController : MonoBehaviour {

    Transform target;
    Vector3 offset;

    public void Initialize() {
        target = GameController.Instance.ballController.ball.transform;
        offset = transform.position - target.position;
    }

    void LateUpdate() {
        if (target != null) {
            transform.position = target.position + offset;
        }
    }
}
