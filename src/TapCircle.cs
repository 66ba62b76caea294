using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A circle under a tap, green in time and red not, that disappears after playTime.
/// </summary>
public class TapCircle : MonoBehaviour {

	public Image image;
	public float playTime = 0.3f;

	public void Play(Color color, bool wrong) {
		image.color = color;
		StopAllCoroutines();
		StartCoroutine(HideAfter(playTime));
	}

	private IEnumerator HideAfter(float seconds) {
		yield return new WaitForSeconds(seconds);
		gameObject.SetActive(false);
	}
}
