/// <summary>
/// Whether a native audio source plays a sound or music (which volume setting applies).
/// </summary>
public enum NativeAudioType {
    Sound,
    Music
}
