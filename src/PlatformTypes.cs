/// <summary>
/// Platforms a build can target; PlatformChecker reports Android for this build.
/// </summary>
public enum PlatformTypes {
    Windows,
    WebGL,
    PC_EDITOR,
    Tizen,
    Android
}
