using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The parts that the MainMenu and Game scenes share: the camera, the canvas with its menu system
/// and overlays, the event system and the input controller.
/// </summary>
public static class Common
{
    public static Camera MainCamera()
    {
        Camera camera = Ui.Add<Camera>("Main Camera", null);
        camera.tag = "MainCamera";
        camera.orthographic = true;
        return camera;
    }

    public static Canvas Canvas(string name = "Canvas")
    {
        return Ui.Add<Canvas>(name, null);
    }

    /// <summary>
    /// MenuSystem tagged "MenuSystem", its screen and popup layers, and the message popup prefab.
    /// </summary>
    public static MenuSystem MenuSystem(Canvas canvas)
    {
        MenuSystem menuSystem = Ui.Add<MenuSystem>("MenuSystem", canvas.transform);
        menuSystem.tag = "MenuSystem";
        menuSystem.guiLayer = Ui.Add<PanelManager>("GuiLayer", menuSystem.transform);
        menuSystem.popupLayer = Ui.Add<PanelManager>("PopupLayer", menuSystem.transform);

        MessagePopup popup = Ui.Prefab<MessagePopup>("MessagePopup");
        popup.messageText = Ui.Label("Message", popup.transform);
        popup.buttons = new Button[3];
        for (int i = 0; i < popup.buttons.Length; i++)
        {
            popup.buttons[i] = Ui.Button("MessageButton" + i, popup.transform, "");
        }
        menuSystem.messgePopupPrefab = popup;
        return menuSystem;
    }

    /// <summary>
    /// The waiting blocker and the screen transition cover, over everything on the canvas.
    /// </summary>
    public static void Overlays(Canvas canvas)
    {
        WaitingBlocker blocker = Ui.Add<WaitingBlocker>("WaitingBlocker", canvas.transform);
        blocker.canvas = canvas;
        blocker.waitingBlockerPopupPrefab = Ui.Prefab<WaitingBlockerPopup>("WaitingBlockerPopup");
        blocker.waitingBlockerPopupPrefab.gameObject.AddComponent<RectTransform>();
        Ui.Label("Waiting", blocker.waitingBlockerPopupPrefab.transform, "Please wait...");

        ScreenTransition transition = Ui.Add<ScreenTransition>("ScreenTransition", canvas.transform);
        transition.canvasGroup = transition.gameObject.AddComponent<CanvasGroup>();
    }

    public static void EventSystem()
    {
        GameObject go = Ui.Node("EventSystem", null);
        go.AddComponent<EventSystem>();
        go.AddComponent<StandaloneInputModule>();
        go.AddComponent<TouchInputModule>();
    }

    public static InputController InputController()
    {
        return Ui.Add<InputController>("InputController", null);
    }
}
