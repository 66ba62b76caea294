using System;

/// <summary>
/// The level resources of one pack, in play order.
/// </summary>
[Serializable]
public class LevelPack {
    public string[] levelResources;
}
