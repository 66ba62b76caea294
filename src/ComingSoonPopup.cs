using System.Collections;
using SmartLocalization;
using UnityEngine.UI;

/// <summary>
/// Shown past the last pack: more packs are coming; closed with ButtonCloseCurrentPopup.
/// </summary>
public class ComingSoonPopup : MenuPanel {

	public Text messageText;
	public Text starsText;

	public override void OnOpened(Hashtable data) {
		base.OnOpened(data);
		messageText.text = LanguageManager.Instance.GetTextValue("Popup.ComingSoon.Message");
		starsText.text = data["collectedStars"] + "/" + data["stars"];
	}
}
