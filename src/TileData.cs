using System;

/// <summary>
/// One tile of a level: where it is and what it holds (pickupData is null for an empty tile).
/// </summary>
[Serializable]
public class TileData {
    public Position position;
    public PickupData pickupData;

    /// <summary>
    /// A copy that shares nothing with this one: the pickup is copied too.
    /// </summary>
    public TileData CreateClone() {
        TileData clone = new TileData();
        clone.position = position;
        if (pickupData != null) {
            clone.pickupData = new PickupData(pickupData.type);
            clone.pickupData.isPickedUp = pickupData.isPickedUp;
        }
        return clone;
    }
}
