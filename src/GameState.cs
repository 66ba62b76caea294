/// <summary>
/// Play session states, in the order GameController moves through them.
/// </summary>
public enum GameState {
    Initialized,
    BallAppeared,
    Playing,
    FinishedSuccess,
    FinishedFailed
}
