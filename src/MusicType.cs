/// <summary>
/// The musics the player can choose; the first is the default.
/// </summary>
public enum MusicType {
    Groove,
    Electro,
    Rock
}
