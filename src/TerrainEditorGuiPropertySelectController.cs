/*
 * Edits properties of the tile at the editor's selected position. The Select methods record which
 * property type is being edited, but only after confirming a tile exists there. ActiveSelectPanel
 * applies that type and DeleteProperty clears it; both rebuild the tile by destroying it and
 * recreating it from a clone, then clear the type. CreateOrDeletePickUp toggles a pickup on the
 * topmost tile of the stack above the selection and then calls Beautify on the level.
 */
using UnityEngine;
using System;

public class TerrainEditorGuiPropertySelectController : MonoBehaviour 
{
    private static TerrainEditorGuiPropertySelectController instance;

    public static TerrainEditorGuiPropertySelectController Instance
    {
        get { return instance; }
    }

    public TerrainEditorPanelController panelController;

    private enum SelectedType
    {
        Pickup,
        ActionSound,
    }

    /// <summary>
    /// Null means no property is being edited; ActiveSelectPanel and DeleteProperty return early in
    /// that case.
    /// </summary>
    private SelectedType? type;

    private Tile selectedTile;

    void Awake()
    {
        instance = this;
    }
    
    private bool SelectedProperty()
    {
        // Also caches the tile that the following apply, delete and refresh steps act on.
        selectedTile = TerrainEditorController.Instance.level.GetTile(TerrainEditorController.Instance.selectedTileData.position);

        if (selectedTile == null)
        {
            TerrainEditorPanelController.Instance.WarningToStatusBar("Nem jelöltél ki elemet.");
            return false;
        }

        return true;
    }

    public void SelectPickupProperty()
    {
        if (SelectedProperty())
        {
            type = SelectedType.Pickup;
            UpdateProperty();
        }
    }

    public void SelectActionSoundProperty()
    {
        if (SelectedProperty())
        {
            type = SelectedType.ActionSound;
            UpdateProperty();
        }
    }

    public void DeleteProperty()
    {
        if (!type.HasValue || !SelectedProperty()) return;

        switch (type.Value)
        {
            case SelectedType.Pickup:
                selectedTile.data.pickupData = null;
                RefreshTerrainObject();
                panelController.WarningToStatusBar("Pickup tulajdonságok törlése sikeres.");
                break;
            case SelectedType.ActionSound:
                RefreshTerrainObject();
                panelController.WarningToStatusBar("Action Sound tulajdonságok törlése sikeres.");
                break;
        }

        type = null;
    }

    public void ActiveSelectPanel(bool nextObject = false)
    {
        if (nextObject)
        {
            // With nextObject true the type is cleared first, so the check below returns and
            // nothing is applied.
            SwitchToSelectPanel();
        }

        if (!type.HasValue || !SelectedProperty()) return;

        switch (type.Value)
        {
            case SelectedType.Pickup:
                // StringToEnum("0") yields 0, so a new pickup always gets the first PickupType
                // value.
                selectedTile.data.pickupData = new PickupData((PickupType)StringToEnum("0", typeof(PickupType)));
                RefreshTerrainObject();
                panelController.WarningToStatusBar("Pickup tulajdonságok beállítása sikeres.");
                break;
            case SelectedType.ActionSound:
                RefreshTerrainObject();
                panelController.WarningToStatusBar("Action Sound tulajdonságok beállítása sikeres.");
                break;
        }
        
        SwitchToSelectPanel();
    }

    public void CreateOrDeletePickUp(PickupType pickupType)
    {
        selectedTile = TerrainEditorController.Instance.level.GetTile(TerrainEditorController.Instance.selectedTileData.position);

        if (selectedTile == null || selectedTile.data == null)
        {
            panelController.WarningToStatusBar("Nem választottál ki egyetlen elemet sem.");
            return;
        }

        TileData actualTileData = TerrainEditorController.Instance.selectedTileData.CreateClone();
        Tile tempTile;

        int height = actualTileData.position.height;

        TileData actualTile = TerrainEditorController.Instance.selectedTileData;

        // Walks upward while tiles exist. Example: tiles at heights 1, 2 and 3 with 1 selected
        // leaves actualTile as the data of height 3. The early return guarantees at least one
        // pass.
        while ((tempTile = TerrainEditorController.Instance.level.GetTile(actualTileData.position)) != null)
        {
            actualTile = tempTile.data;
            height++;
            actualTileData.position.height++;
        }

        if (actualTile.pickupData != null)
        {
            actualTile.pickupData = null;
        }
        else
        {
            actualTile.pickupData = new PickupData(pickupType);
        }

        TileData tempTileData = actualTile.CreateClone();

        // Destroying and recreating the tile from a clone makes the level show the changed pickup
        // state.
        TerrainEditorController.Instance.level.DestroyTileAtPosition(tempTileData.position);
        TerrainEditorController.Instance.level.CreateTile(tempTileData);

        TerrainEditorController.Instance.level.Beautify();
    }

    private void RefreshTerrainObject()
    {
        TileData tileData = selectedTile.data.CreateClone();

        TerrainEditorController.Instance.level.DestroyTileAtPosition(tileData.position);
        TerrainEditorController.Instance.level.CreateTile(tileData);
    }

    private void SwitchToSelectPanel()
    {
        type = null;
    }

    private int StringToEnum(string str, Type type)
    {
        // Convert.ToInt32 throws on non-numeric text, and out-of-range values fall back to 0.
        int index = Convert.ToInt32(str);

        int length = Enum.GetNames(type).Length;

        if (index < 0 || index >= length) index = 0;

        return index;
    }

    private void UpdateProperty()
    {
        if (selectedTile == null)
        {
            return;
        }
    }
}
