/// <summary>
/// Normal plays a sound list in order, Random picks one at random.
/// </summary>
public enum SoundPlayMode {
    Normal,
    Random
}
