using UnityEngine;

/// <summary>
/// A HUD button shown before the run and hidden while playing.
/// </summary>
public class IngameMenuButton : MonoBehaviour {

	public void Show() {
		gameObject.SetActive(true);
	}

	public void Hide() {
		gameObject.SetActive(false);
	}
}
