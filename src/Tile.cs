using UnityEngine;

/// <summary>
/// One tile of a built level; its data holds its position and pickup.
/// </summary>
public class Tile : MonoBehaviour {
    public TileData data;
}
