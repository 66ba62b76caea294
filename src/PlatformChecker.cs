/// <summary>
/// The platform of this build, the Android one; null would mean an unknown one.
/// </summary>
public static class PlatformChecker {
    public static PlatformTypes? PlatformType {
        get { return PlatformTypes.Android; }
    }
}
