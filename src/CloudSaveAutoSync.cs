/// <summary>
/// Whether the save is uploaded to the cloud after each game.
/// </summary>
public enum CloudSaveAutoSync {
    On,
    Off
}
