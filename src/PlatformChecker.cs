/// <summary>
/// The platform of this build; null would mean an unknown one.
/// </summary>
public static class PlatformChecker {
    /// <summary>
    /// This is the Android build.
    /// </summary>
    public static PlatformTypes? PlatformType {
        get { return PlatformTypes.Android; }
    }
}
