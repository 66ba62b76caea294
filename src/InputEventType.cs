/// <summary>
/// Kinds of input handed to IInputListener.InputOccurred, including hold press and release.
/// </summary>
public enum InputEventType {
    Jump,
    Back,
    HoldDown,
    HoldUp
}
