/// <summary>
/// The platforms a store item is offered on.
/// </summary>
public enum EnabledPlatformTypes {
    ALL
}
