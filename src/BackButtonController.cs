using UnityEngine;

/// <summary>
/// The back button of the menus: it closes an open popup, else goes back to the previous screen
/// (the main menu when there is none), and on the main menu asks the Android side to exit.
/// </summary>
public class BackButtonController : MonoBehaviour, IInputListener {

	public MenuSystem menuSystem;
	public MenuPanel mainMenu;

	void Start() {
		InputController.Instance.AddInputListener(this);
	}

	void OnDestroy() {
		InputController.Instance.RemoveInputListener(this);
	}

	public void InputOccurred(InputEventType inputType) {
		if (inputType != InputEventType.Back) {
			return;
		}
		if (menuSystem.popupLayer.Current != null) {
			menuSystem.popupLayer.CloseCurrent();
		} else if (menuSystem.guiLayer.Current == mainMenu) {
			InteractiveManager.Instance.Exit();
		} else if (menuSystem.guiLayer.HasPrevious) {
			menuSystem.guiLayer.OpenPreviousPanel();
		} else {
			menuSystem.guiLayer.OpenPanel(mainMenu);
		}
	}
}
