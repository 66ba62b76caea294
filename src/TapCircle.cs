using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A circle under a tap, green in time and red not (its mark a cross), that disappears after playTime.
/// </summary>
public class TapCircle : MonoBehaviour {

	public Image image;
	public Text mark;
	public float playTime = 0.3f;

	public void Play(Color color, bool wrong) {
		image.color = color;
		mark.text = wrong ? "X" : "O";
		mark.color = color;
		StopAllCoroutines();
		StartCoroutine(HideAfter(playTime));
	}

	private IEnumerator HideAfter(float seconds) {
		yield return new WaitForSeconds(seconds);
		gameObject.SetActive(false);
	}
}
