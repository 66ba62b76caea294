/// <summary>
/// Whether the ingame music picker is open.
/// </summary>
public enum MusicSelectState {
    Hidden,
    Selecting
}
