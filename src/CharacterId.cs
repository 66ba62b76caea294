/// <summary>
/// The playable characters; Default holds the fallback sounds.
/// </summary>
public enum CharacterId {
    Default,
    Blob,
    Smurf
}
