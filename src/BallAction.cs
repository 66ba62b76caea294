/// <summary>
/// An action of the ball and the beat it happened on.
/// </summary>
public struct BallAction {
    public BallActionType action;
    public int beatIndex;

    public BallAction(BallActionType action, int beatIndex) {
        this.action = action;
        this.beatIndex = beatIndex;
    }
}
