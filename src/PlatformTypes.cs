/// <summary>
/// Build platforms PlatformChecker can report.
/// </summary>
public enum PlatformTypes {
    Windows,
    WebGL,
    PC_EDITOR,
    Tizen,
    Android
}
