/// <summary>
/// What a tile holds: a coin, or a point that counts toward the stage's stars.
/// </summary>
public enum PickupType {
    Coin,
    Point
}
