/// <summary>
/// Incremental events sent through PluginManager's analytics; names are the event ids.
/// </summary>
public enum GooglePlayEvents {
    DoubleCoinSucceeded,
    CheckpointUsed
}
