/// <summary>
/// The slot machine screen opened from the results; its close button is bound to
/// ButtonBackToPreviousScreen, which goes back to them.
/// </summary>
public class SlotmachineGui : MenuPanel {
}
