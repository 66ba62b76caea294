using UnityEngine;

/// <summary>
/// Prefab of what SaveManager needs to keep the save: the prefix of its PlayerPrefs keys and the
/// values of a new save.
/// </summary>
public class SaveDatabase : MonoBehaviour {
    public string keyPrefix = "save.";
    public int startingCoins = 0;
    public CharacterId defaultCharacter = CharacterId.Blob;
    public MusicType defaultMusic = MusicType.Groove;
}
