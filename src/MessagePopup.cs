using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A message with up to buttons.Length buttons, each labelled by its child Text; pressing button i calls the data's onButtonPressed(i).
/// </summary>
public class MessagePopup : MenuPanel {

	public enum IconType { Alert, Info, Message }

	public class MessageData {
		public IconType icon;
		public string message;
		public int maxButtons;
		public Color[] buttonColors;
		public string[] buttonTexts;
		public Action<int> onButtonPressed;
	}

	public Text messageText;
	public Button[] buttons;

	private MessageData messageData;

	void Awake() {
		// Added here rather than in the scene, so each instance of the prefab calls itself.
		for (int i = 0; i < buttons.Length; i++) {
			int index = i;
			buttons[i].onClick.AddListener(() => ButtonPressed(index));
		}
	}

	public override void OnOpened(Hashtable data) {
		base.OnOpened(data);
		messageData = (MessageData)data["messageData"];
		messageText.text = messageData.message;
		for (int i = 0; i < buttons.Length; i++) {
			bool shown = i < messageData.maxButtons;
			buttons[i].gameObject.SetActive(shown);
			if (shown) {
				buttons[i].GetComponentInChildren<Text>().text = messageData.buttonTexts[i];
				ColorBlock colors = buttons[i].colors;
				colors.normalColor = messageData.buttonColors[i];
				buttons[i].colors = colors;
			}
		}
	}

	public void ButtonPressed(int index) {
		messageData.onButtonPressed(index);
	}
}
