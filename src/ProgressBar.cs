using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Points against the stage's total, with three stars at their point values; a star lights once
/// the points reach it, when lighting is on.
/// </summary>
public class ProgressBar : MonoBehaviour {

	public Text pointsText;
	public Text starsText;
	public Action<int> onLightUpStarsEvent = (a) => { };

	private int[] starValues = new int[3];
	private bool[] litStars = new bool[3];

	public void SetStarValue(int star, int points, int totalPoints) {
		starValues[star] = points;
		litStars[star] = false;
		RefreshStars();
	}

	public void SetTotalPointsProgress(int points, int total, bool lightStars) {
		pointsText.text = points + "/" + total;
		if (lightStars) {
			for (int i = 0; i < starValues.Length; i++) {
				// A star without a value yet is not lit.
				if (!litStars[i] && starValues[i] > 0 && points >= starValues[i]) {
					litStars[i] = true;
					onLightUpStarsEvent(i);
				}
			}
		}
		RefreshStars();
	}

	private void RefreshStars() {
		string stars = "";
		for (int i = 0; i < litStars.Length; i++) {
			stars += litStars[i] ? "★" : "☆";
		}
		starsText.text = stars;
	}
}
