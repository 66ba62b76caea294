using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// How far through the level the ball got, as "NN%" in the lane's colour.
/// </summary>
public class DailyProgressPercent : MonoBehaviour {

	public Text percentText;

	public void SetProgress(float progress) {
		percentText.text = Mathf.FloorToInt(progress * 100) + "%";
	}

	public void SetColor(Color color) {
		percentText.color = color;
	}
}
