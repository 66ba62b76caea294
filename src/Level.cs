using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// A built level: a child object for each tile, at (index * tileWidth + tileWidth / 2,
/// height * tileHeight - tileHeight / 2) from the level, found by its position.
/// </summary>
public class Level : MonoBehaviour {

    public LevelData data;
    public bool isInEditor;

    Dictionary<Position, Tile> tiles = new Dictionary<Position, Tile>();

    /// <summary>
    /// The index of the level's last column; reaching it finishes the stage.
    /// </summary>
    public int LastColumn {
        get { return tiles.Keys.Max(p => p.index); }
    }

    public void Load(LevelData data) {
        this.data = data;
        foreach (TileData tileData in data.tiles) {
            CreateTile(tileData);
        }
        Beautify();
    }

    public Tile GetTile(Position position) {
        Tile tile;
        tiles.TryGetValue(position, out tile);
        return tile;
    }

    public void CreateTile(TileData tileData) {
        ConfigDatabase.LevelConfig config = ConfigDatabase.Instance.levelConfig;
        Position position = tileData.position;
        Tile tile = new GameObject("Tile").AddComponent<Tile>();
        tile.data = tileData;
        tile.transform.SetParent(transform);
        tile.transform.localPosition = new Vector3(position.index * config.tileWidth + config.tileWidth / 2,
            position.height * config.tileHeight - config.tileHeight / 2, 0);
        tiles[position] = tile;
    }

    public void DestroyTileAtPosition(Position position) {
        Tile tile = GetTile(position);
        if (tile != null) {
            tiles.Remove(position);
            Destroy(tile.gameObject);
        }
    }

    /// <summary>
    /// Names each tile after its position and pickup, so the hierarchy reads as the level does.
    /// </summary>
    public void Beautify() {
        foreach (Tile tile in tiles.Values) {
            PickupData pickup = tile.data.pickupData;
            tile.gameObject.name = "Tile " + tile.data.position.index + "," + tile.data.position.height
                + (pickup != null && !pickup.isPickedUp ? " " + pickup.type : "");
        }
    }
}
