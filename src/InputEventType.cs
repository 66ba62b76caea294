/// <summary>
/// What InputController reports to its listeners.
/// </summary>
public enum InputEventType {
    Jump,
    Back,
    HoldDown,
    HoldUp
}
