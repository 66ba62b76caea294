using System.Collections;
using SmartLocalization;
using UnityEngine.UI;

/// <summary>
/// Tells which pack is locked and how many stars open it; closed with ButtonCloseCurrentPopup.
/// </summary>
public class PackLockedPopup : MenuPanel {

	public Text messageText;
	public Text starsText;

	public override void OnOpened(Hashtable data) {
		base.OnOpened(data);
		string packName = LanguageManager.Instance.GetTextValue("Stagepack." + ((int)data["levelPackNumber"] + 1));
		messageText.text = string.Format(LanguageManager.Instance.GetTextValue("Popup.PackLocked.Message"), packName, data["stars"]);
		starsText.text = data["collectedStars"] + "/" + data["stars"];
	}
}
