/// <summary>
/// What the save holds of one stage: its best points and how many runs it has had.
/// </summary>
public class LevelProgress {
    public int pointsCollected;
    public int tries;
}
