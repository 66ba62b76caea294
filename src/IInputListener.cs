/// <summary>
/// Receives the input events that InputController hands to every registered listener.
/// </summary>
public interface IInputListener {
	void InputOccurred(InputEventType inputType);
}
