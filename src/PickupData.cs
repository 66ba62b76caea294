using System;

/// <summary>
/// What a tile holds; isPickedUp is set once the ball has collected it.
/// </summary>
[Serializable]
public class PickupData {
    public PickupType type;
    public bool isPickedUp;

    public PickupData(PickupType type) {
        this.type = type;
    }
}
