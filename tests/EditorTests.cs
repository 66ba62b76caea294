/*
 * Drives the level editor with simulated mouse taps, touches and UI button clicks. The tests check
 * which tile a tap selects, how a drag and the arrow buttons move the camera, how pickup
 * properties are set and removed on tiles, and that returning from a played stage opens that stage
 * for editing. Open loads the editor through SceneLoader and centres the camera on the selection,
 * which the screen-to-tile mapping depends on. Select taps the computed screen point and asserts
 * that the selection landed there.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

// The Editor scene as the host builds it. The main camera's size 5 makes a tile 192 pixels; after
// CameraToSelected on the start selection (0,1) the camera stands at (0.5, 2.5), so tile (i, h) lies
// under the screen point (540 + 192 i, 960 + 192 (h - 3)).
public class EditorTests
{
    /// <summary>
    /// This is the status bar text expected after a tap that falls outside the level.
    /// </summary>
    const string Clamped = "Ez a mező már nem a pálya része. (Mozgasd a kamerát)";

    static TerrainEditorController Editor => TerrainEditorController.Instance;
    static Vector3 CameraAt => Editor.mainCamera.transform.position;
    static string Status => TerrainEditorPanelController.Instance.statusBar.text;

    static void Open(Hashtable data)
    {
        World.Start("Editor");
        SceneLoader.LoadLevel(SceneLoader.EditorScene, data);
        // The loaded scene gets a tenth of a second before CameraToSelected is clicked. That click
        // puts the camera at (0.5, 2.5), as the tile mapping needs.
        Engine.Run(0.1f);
        Click("CameraToSelected");
    }

    // A mouse press and release, without a touch.
    static void Tap(float x, float y)
    {
        // The press and the release each take a frame, and no touch is set meanwhile.
        Input.SetMouse(true, new Vector3(x, y));
        Engine.Frame();
        Input.SetMouse(false, new Vector3(x, y));
        Engine.Frame();
    }

    static void Touch(TouchPhase phase, float y)
    {
        // A single touch at x 540, the centre of the fixed 1080-pixel-wide screen, advanced by one
        // frame.
        Input.SetTouches(new Touch { position = new Vector2(540, y), phase = phase });
        Engine.Frame();
    }

    static void Click(string name)
    {
        GameObject button = GameObject.Find(name);
        EventSystem.PointerDown(button);
        EventSystem.PointerUp(button);
        Engine.Frame();
    }

    static void Select(int index, int height)
    {
        // For example, Select(1, 1) taps (540 + 192, 960 - 384), which is (732, 576).
        Tap(540 + 192 * index, 960 + 192 * (height - 3));
        Assert.Equal(new Position(index, height), Editor.selectedTileData.position);
    }

    [Fact]
    public void ATapSelectsTheTileUnderItBelowTheBlock()
    {
        Open(new Hashtable());

        Select(1, 1);
        Assert.Equal(new Vector3(1.5f, 0.5f, 0), Editor.selectObject.transform.position);

        // (100, 200) maps to about tile (-2.3, -1), off the level. The selection falls back to (0,
        // 0), and the status bar shows the off-level message.
        Tap(100, 200);
        Assert.Equal(new Position(0, 0), Editor.selectedTileData.position);
        Assert.Equal(Clamped, Status);

        // A tap at y = BlockHeight leaves the selection as it was. One pixel lower, under x 732,
        // the tap selects tile (1, 6).
        Tap(732, EditorScene.BlockHeight);
        Assert.Equal(new Position(0, 0), Editor.selectedTileData.position);
        Tap(732, EditorScene.BlockHeight - 1);
        Assert.Equal(new Position(1, 6), Editor.selectedTileData.position);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ADragMovesTheCameraAndTheButtonsMoveItATile()
    {
        Open(new Hashtable());

        Touch(TouchPhase.Began, 800);
        Touch(TouchPhase.Moved, 700);
        Touch(TouchPhase.Moved, 600);
        Touch(TouchPhase.Ended, 600);
        Input.SetTouches();
        // Touches are cleared, and one more frame runs after the drag ends.
        Engine.Frame();
        Assert.Equal(new Position(0, 1), Editor.selectedTileData.position);
        float y = CameraAt.y;
        // The finger moved down 200 pixels in two steps. The expected height is 2.5 plus 100 ×
        // 1.55 × 5 / 300, about 2.583, compared to three decimals. The drag leaves the selection
        // at (0, 1).
        Assert.Equal(2.5f + 100 * 1.55f * 5 / 300, y, 3);

        Click("Up");
        Click("Left");
        // Up raises the camera one unit, the size of a tile. Left moves it from 0.5 to -0.5.
        Assert.Equal(y + 1, CameraAt.y, 3);
        Assert.Equal(-0.5f, CameraAt.x, 3);

        Click("CameraToSelected");
        // Centring on the selection restores (0.5, 2.5) exactly, so the tap mapping that Select
        // relies on holds again.
        Assert.Equal(new Vector3(0.5f, 2.5f, 0), CameraAt);
        Select(1, 1);
    }

    [Fact]
    public void ThePickupPropertyIsSetAndDeletedOnATile()
    {
        Open(new Hashtable { { "name", "level_1_1" }, { "loadTerrain", true } });
        Level level = Editor.level;

        Select(1, 3);
        Click("PickupProperty");
        // On (1, 3), both PickupProperty and CoinPickup end in an error status. Only the status
        // text is checked there.
        Assert.Equal("Nem jelöltél ki elemet.", Status);
        Click("CoinPickup");
        Assert.Equal("Nem választottál ki egyetlen elemet sem.", Status);

        Select(1, 1);
        Click("PickupProperty");
        Click("SetProperty");
        // On (1, 1), PickupProperty followed by SetProperty stores a Coin pickup on the tile.
        // DeleteProperty then sets the tile's pickup data back to null.
        Assert.Equal("Pickup tulajdonságok beállítása sikeres.", Status);
        Assert.Equal(PickupType.Coin, level.GetTile(new Position(1, 1)).data.pickupData.type);
        Click("PickupProperty");
        Click("DeleteProperty");
        Assert.Equal("Pickup tulajdonságok törlése sikeres.", Status);
        Assert.Null(level.GetTile(new Position(1, 1)).data.pickupData);

        level.CreateTile(new TileData { position = new Position(1, 2) });
        // With (1, 1) still selected, PointPickup puts a Point pickup on the newly created tile
        // (1, 2) and leaves (1, 1) empty. A second click takes the pickup off again.
        Click("PointPickup");
        Assert.Null(level.GetTile(new Position(1, 1)).data.pickupData);
        Assert.Equal(PickupType.Point, level.GetTile(new Position(1, 2)).data.pickupData.type);
        Click("PointPickup");
        Assert.Null(level.GetTile(new Position(1, 2)).data.pickupData);
    }

    [Fact]
    public void ReturnToEditorLoadsTheStageForEditing()
    {
        World.Start("Loader");
        // The stage is played from the Loader scene for half a second before ReturnToEditor is
        // called. After that, the editor is given a tenth of a second, and the camera is centred.
        SceneLoader.LoadLevel(SceneLoader.FirstLevelScene, new Hashtable { { GameController.StageData, new StageData("level_1_2", 0, 1) } });
        Engine.Run(0.5f);
        GameController.Instance.ReturnToEditor();
        Engine.Run(0.1f);
        Click("CameraToSelected");

        Assert.Equal("Pálya betöltve: level_1_2", Status);
        // Each tile in level_1_2's save becomes one child of the editor's level.
        Assert.Equal(LevelData.CreateFromSave("level_1_2").tiles.Count, Editor.level.transform.childCount);
        Select(2, 1);
        Assert.Equal(PickupType.Point, Editor.level.GetTile(new Position(2, 1)).data.pickupData.type);
        // CoinPickup on a tile that holds a Point pickup leaves the tile with no pickup at all.
        Click("CoinPickup");
        Assert.Null(Editor.level.GetTile(new Position(2, 1)).data.pickupData);
        Assert.Empty(Engine.Exceptions);
    }
}
