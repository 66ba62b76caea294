/*
 * Owns two PanelManager layers, one for full screens and one for popups, wires their open and
 * close events and manages UI selection around them. Selection is cleared when a screen is about
 * to close, recorded when a popup opens, and stashed and restored around the waiting blocker.
 * Startup switches the EventSystem to touch input by activating the TouchInputModule and
 * deactivating the StandaloneInputModule. Message popups are built from a MessageData payload,
 * with ready-made no-connection and rate-it dialogs.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using SmartLocalization;

public class MenuSystem : MonoBehaviour {

	public MessagePopup messgePopupPrefab;
	public PanelManager guiLayer;
	public PanelManager popupLayer;

	private GameObject selectedBeforeWaitingBlocker;
	
	private GameObject selectedBeforeFocusLost;

    private GameObject selectedBeforePopup;


	/// <summary>
	/// Layers are initialized in Awake so they are ready before other objects' Start runs; the
	/// WaitingBlocker subscription waits for Start, after every Awake, WaitingBlocker's included,
	/// has run.
	/// </summary>
	void Awake() {

        guiLayer.Init(this);
        guiLayer.panelOpened += GuiPanelOpened;
        guiLayer.panelWillClose += GuiPanelWillClose;
        popupLayer.Init(this);
        popupLayer.panelOpened += PopupPanelOpened;
        popupLayer.panelWillClose += PopupPanelWillClose;
	}
	
	// Use this for initialization
	void Start () {
		WaitingBlocker.Instance.onWaitingBlockerShow += OnWaitingBlockerShow;
		WaitingBlocker.Instance.onWaitingBlockerHide += OnWaitingBlockerHide;
        popupLayer.InitPopupLayer();
        SetupInputModules();
	}

    private void SetupInputModules()
    {
        // Both modules have to be on the current EventSystem's object, or GetComponent returns
        // null and the calls below throw.
        StandaloneInputModule standalone = EventSystem.current.GetComponent<StandaloneInputModule>();
        TouchInputModule touch = EventSystem.current.GetComponent<TouchInputModule>();

        touch.ActivateModule();
        // forceModuleActive is cleared first so the standalone module no longer forces itself
        // active once deactivated.
        standalone.forceModuleActive = false;
        standalone.DeactivateModule();
    }

	private void OnWaitingBlockerShow() {
		// Keeps the focused object aside and clears focus while the blocker is up;
		// OnWaitingBlockerHide selects it again.
		selectedBeforeWaitingBlocker = EventSystem.current.currentSelectedGameObject;
		EventSystem.current.SetSelectedGameObject (null);
	}

	private void OnWaitingBlockerHide() {
		EventSystem.current.SetSelectedGameObject (selectedBeforeWaitingBlocker);
	}

	private void GuiPanelOpened(MenuPanel panel) {
	}
	
	private void GuiPanelWillClose(MenuPanel panel) {
		// Clears focus before a screen closes so no object on the closing screen stays selected.
		EventSystem.current.SetSelectedGameObject (null);
	}

	private void PopupPanelOpened(MenuPanel panel) {
		// Overwritten on every popup open, so with nested popups it holds the selection from just
		// before the newest one.
		selectedBeforePopup = EventSystem.current.currentSelectedGameObject;
	}

	private void PopupPanelWillClose(MenuPanel panel) {
	}

	/// <summary>
	/// After the delay, selects shouldSelected only when nothing is selected or the selection has
	/// become inactive; a still-active selection is left alone.
	/// </summary>
	private IEnumerator CheckForDisappearedSelection(GameObject shouldSelected, float seconds) {
		yield return new WaitForSeconds (seconds);
		if (EventSystem.current.currentSelectedGameObject == null || !EventSystem.current.currentSelectedGameObject.activeInHierarchy) {
			EventSystem.current.SetSelectedGameObject (shouldSelected);
		}
	}

	/// <summary>
	/// The arguments go into a MessageData under the "messageData" key for the popup prefab; the
	/// dialogs below treat the int passed to onButtonPressed as the pressed button's index.
	/// </summary>
	public void ShowPopupMessage(MessagePopup.IconType icon, string message, int maxButtons, Color[] buttonColors, string[] buttonTexts, Action<int> onButtonPressed) {
		Hashtable data = new Hashtable();

		MessagePopup.MessageData messageData = new MessagePopup.MessageData();
		messageData.icon = icon;
		messageData.message = message;
		messageData.maxButtons = maxButtons;
		messageData.buttonColors = buttonColors;
		messageData.buttonTexts = buttonTexts;
		messageData.onButtonPressed=  onButtonPressed;

		data["messageData"] = messageData;
		popupLayer.OpenPanel(messgePopupPrefab, data);
	}

	public void ShowNoConnectionDialog() {
		string message = LanguageManager.Instance.GetTextValue("Popup.NoInternet.Message");
		string buttonText = LanguageManager.Instance.GetTextValue("Popup.Generic.Ok");

		// The single OK button only closes the popup.
		ShowPopupMessage(MessagePopup.IconType.Alert, message, 1, new Color[] { Color.green }, new String[]{buttonText}, (int button) => {
			popupLayer.CloseCurrent();
		});
	}

	public void ShowRateItDialog() {
		string text = LanguageManager.Instance.GetTextValue("Popup.Rate.Message");
		string yesButton = LanguageManager.Instance.GetTextValue("Popup.Rate.RateNow");
		string laterButton = LanguageManager.Instance.GetTextValue("Popup.Rate.RemindLater");
		string thanksButton = LanguageManager.Instance.GetTextValue("Popup.Rate.DontAsk");
		string link = "https://play.google.com/store/apps/details?id=com.example.giveitup2";

		ShowPopupMessage(MessagePopup.IconType.Message, text, 3, new Color[] { Color.green, Color.yellow, Color.red }, new String[]{yesButton, laterButton, thanksButton}, (int index) => {
			// Index 0 suppresses further prompts and opens the store link, 1 asks again later, 2
			// suppresses without opening anything; any other value only closes.
			switch (index) {
			case 0:
				SaveManager.Instance.SetRateItSuppressed(true);
				popupLayer.CloseCurrent();
				Application.OpenURL(link);
				break;
			case 1:
				SaveManager.Instance.SetRateItSuppressed(false);
				popupLayer.CloseCurrent();
				break;
			case 2:
				SaveManager.Instance.SetRateItSuppressed(true);
				popupLayer.CloseCurrent();
				break;
			default:
				popupLayer.CloseCurrent();
				break;
			}
            

		});
	}
}
