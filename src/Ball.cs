using UnityEngine;

/// <summary>
/// The ball: the position of the tile it stands on (or the gap column it is over). Hidden until it
/// appears.
/// </summary>
public class Ball : MonoBehaviour {

    [HideInInspector]
    public Position position;

    public Position GetPosition() {
        return position;
    }

    public void Appear() {
        gameObject.SetActive(true);
    }
}
