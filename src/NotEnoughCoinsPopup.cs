using System.Collections;
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Tells how many coins are missing for what ("Something"); closed with ButtonCloseCurrentPopup.
/// </summary>
public class NotEnoughCoinsPopup : MenuPanel {

	public Text messageText;
	public GameObject background;

	public override void OnOpened(Hashtable data) {
		base.OnOpened(data);
		messageText.text = string.Format(LanguageManager.Instance.GetTextValue("Popup.NotEnoughCoins.Message"), data["difference"], data["Something"]);
		background.SetActive((bool)data["EnableBackground"]);
	}
}
