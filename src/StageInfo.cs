using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Before a run starts: the pack and stage, or the daily challenge, with the try number; or a
/// tutorial message.
/// </summary>
public class StageInfo : MonoBehaviour {

	public Text titleText;
	public Text tryText;

	public void Hide() {
		gameObject.SetActive(false);
	}

	public void ShowEmpty() {
		Show("", "");
	}

	public void ShowForStage(int pack, int stageNumber, int tryNumber) {
		string packName = LanguageManager.Instance.GetTextValue("Stagepack." + (pack + 1));
		Show(packName + " - " + string.Format(LanguageManager.Instance.GetTextValue("StageInfo.Stage"), stageNumber), TryString(tryNumber));
	}

	public void ShowForDaily(int tryNumber) {
		Show(LanguageManager.Instance.GetTextValue("StageInfo.Daily"), TryString(tryNumber));
	}

	public void ShowForTutorial(string message) {
		Show(message, "");
	}

	private string TryString(int tryNumber) {
		return string.Format(LanguageManager.Instance.GetTextValue("StageInfo.Try"), tryNumber);
	}

	private void Show(string title, string tries) {
		gameObject.SetActive(true);
		titleText.text = title;
		tryText.text = tries;
	}
}
