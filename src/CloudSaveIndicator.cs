using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the state of the cloud save: in progress, saved, or failed.
/// </summary>
public class CloudSaveIndicator : MonoBehaviour {

	public Text text;

	public void IndicateProgress() {
		Show("CloudSave.Progress");
	}

	public void IndicateSuccess() {
		Show("CloudSave.Success");
	}

	public void IndicateError() {
		Show("CloudSave.Error");
	}

	private void Show(string key) {
		gameObject.SetActive(true);
		text.text = LanguageManager.Instance.GetTextValue(key);
	}
}
