/*
 * Builds the Editor scene in code from two camera and canvas pairs. The main camera carries the
 * terrain editor camera controller and renders a world-space canvas for in-level objects. A second
 * GUI camera renders a screen-space canvas that holds the editor panel, its status bar and block,
 * and the mobile and Unity editor panels. The terrain editor controller gets its prefabs and both
 * the main camera and the world canvas. The mobile panel's buttons call a property-select
 * controller and the camera controller. Each object is created before any field that points to it
 * is set, and the event system comes last.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The Editor scene's objects, as its scene file would hold them.
/// </summary>
public static class EditorScene
{
    /// <summary>
    /// Screen height of the editor panel's lower edge: taps below it select a tile.
    /// </summary>
    public const float BlockHeight = 1500f;

    public static void Build()
    {
        Camera camera = Common.MainCamera();
        // Kept in a local because the Up, Down, Left, Right and To Selected buttons below capture
        // it. They move this main camera, not the GUI camera.
        TerrainEditorCameraController cameraController = camera.gameObject.AddComponent<TerrainEditorCameraController>();

        Canvas gameObjectCanvas = Common.Canvas("GameObjectCanvas");
        // World-space mode with the main camera as its camera puts this canvas's children in level
        // coordinates, so they move with the editor camera rather than staying fixed on screen.
        gameObjectCanvas.renderMode = RenderMode.WorldSpace;
        gameObjectCanvas.worldCamera = camera;

        TerrainEditorController editor = Ui.Add<TerrainEditorController>("TerrainEditorController", null);
        editor.databasePrefab = Ui.Prefab<Database>("Database");
        editor.configDatabasePrefab = Ui.Prefab<ConfigDatabase>("ConfigDatabase");
        editor.selectObjectPrefab = Engine.Prefab("SelectObject");
        editor.levelPrefab = Ui.Prefab<Level>("Level");
        editor.mainCamera = camera;
        editor.gameObjectCanvas = gameObjectCanvas;

        // The GUI camera sees the GUI canvas one unit a pixel, so its objects stand at screen points.
        Camera guiCamera = Ui.Add<Camera>("GuiCamera", null);
        // Worked example: on a 1080 by 1920 screen the size is 960 and the camera sits at (540,
        // 960). The view then spans x 0 to 1080 and y 0 to 1920 in world units.
        guiCamera.orthographicSize = Screen.height / 2f;
        guiCamera.transform.position = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);

        Canvas guiCanvas = Common.Canvas("GuiCanvas");
        guiCanvas.renderMode = RenderMode.ScreenSpaceCamera;
        guiCanvas.worldCamera = guiCamera;
        // Centring the canvas on the GUI camera keeps the canvas and the camera's view in the same
        // place.
        guiCanvas.transform.position = guiCamera.transform.position;
        TerrainEditorGuiController gui = guiCanvas.gameObject.AddComponent<TerrainEditorGuiController>();
        gui.GuiCamera = guiCamera;
        gui.editorPanel = Ui.Add<RectTransform>("EditorPanel", guiCanvas.transform);
        TerrainEditorPanelController panel = gui.editorPanel.gameObject.AddComponent<TerrainEditorPanelController>();
        panel.statusBar = Ui.Label("StatusBar", gui.editorPanel);
        panel.block = Ui.Add<RectTransform>("Block", gui.editorPanel);
        // BlockHeight is measured in screen points because of the GUI camera mapping. The block's
        // centre is halfway across the screen at y 1500, whatever the screen height is.
        panel.block.position = new Vector3(Screen.width / 2f, BlockHeight, 0);
        gui.mobileEditorPanel = Ui.Add<RectTransform>("MobileEditorPanel", gui.editorPanel);
        gui.unityEditorPanel = Ui.Add<RectTransform>("UnityEditorPanel", gui.editorPanel);

        Transform buttons = gui.mobileEditorPanel;
        // The controller sits on the mobile panel itself and is handed the panel controller, which
        // owns the status bar and block set above.
        TerrainEditorGuiPropertySelectController property = buttons.gameObject.AddComponent<TerrainEditorGuiPropertySelectController>();
        property.panelController = panel;
        Ui.Button("PickupProperty", buttons, "Pickup", property.SelectPickupProperty);
        Ui.Button("ActionSoundProperty", buttons, "Action Sound", property.SelectActionSoundProperty);
        Ui.Button("SetProperty", buttons, "Set", () => property.ActiveSelectPanel());
        Ui.Button("DeleteProperty", buttons, "Delete", property.DeleteProperty);
        // Coin and Point share one handler and differ only in the PickupType passed.
        Ui.Button("CoinPickup", buttons, "Coin", () => property.CreateOrDeletePickUp(PickupType.Coin));
        Ui.Button("PointPickup", buttons, "Point", () => property.CreateOrDeletePickUp(PickupType.Point));
        Ui.Button("Up", buttons, "Up", () => cameraController.MovingCamera(TerrainEditorCameraController.MovingType.Up));
        Ui.Button("Down", buttons, "Down", () => cameraController.MovingCamera(TerrainEditorCameraController.MovingType.Down));
        Ui.Button("Left", buttons, "Left", () => cameraController.MovingCamera(TerrainEditorCameraController.MovingType.Left));
        Ui.Button("Right", buttons, "Right", () => cameraController.MovingCamera(TerrainEditorCameraController.MovingType.Right));
        Ui.Button("CameraToSelected", buttons, "To Selected", cameraController.CameraToSelected);

        Common.EventSystem();
    }
}
