using System.Collections;
using UnityEngine;

/// <summary>
/// The machine that lowers the ball onto its start tile before it appears.
/// </summary>
public class StartMachineController : MonoBehaviour {

    public float DropAnimationTime = 1.5f;
    public float dropHeight = 5f;

    Vector3 target;

    public void Initialize() {
        target = GameController.Instance.ballController.ball.transform.position;
        transform.position = target + Vector3.up * dropHeight;
    }

    /// <summary>
    /// After a restart the machine is at the ball at once.
    /// </summary>
    public void DropDownBall(bool restarted) {
        if (restarted) {
            transform.position = target;
        } else {
            StartCoroutine(Drop());
        }
    }

    public void SkipIntroAnim() {
        StopAllCoroutines();
        transform.position = target;
    }

    IEnumerator Drop() {
        Vector3 from = transform.position;
        float startTime = Time.time;
        while (Time.time < startTime + DropAnimationTime) {
            transform.position = Vector3.Lerp(from, target, (Time.time - startTime) / DropAnimationTime);
            yield return null;
        }
        transform.position = target;
    }
}
