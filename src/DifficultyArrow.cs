using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Announces a lane's difficulty for showTime seconds, in the lane's colour.
/// </summary>
public class DifficultyArrow : MonoBehaviour {

	public Text text;
	public Image image;
	public float showTime = 2f;

	public void ShowDifficulty(string difficulty, Color color) {
		gameObject.SetActive(true);
		text.text = difficulty;
		image.color = color;
		StopAllCoroutines();
		StartCoroutine(HideAfter(showTime));
	}

	private IEnumerator HideAfter(float seconds) {
		yield return new WaitForSeconds(seconds);
		gameObject.SetActive(false);
	}
}
