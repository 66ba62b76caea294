/// <summary>
/// Whether the music select is hidden or the player is choosing.
/// </summary>
public enum MusicSelectState {
    Hidden,
    Selecting
}
