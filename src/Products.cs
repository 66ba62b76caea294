/// <summary>
/// In-app products; the names are the store product ids.
/// </summary>
public enum Products {
    shieldForever,
    smallCoin1000,
    OpenAllMap,
    FreeCheckpoints,
    GiftPack51
}
