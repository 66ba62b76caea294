/// <summary>
/// What the save holds of today's daily challenge: how many runs it has had.
/// </summary>
public class DailyChallengeProgress {
    public int tries;
}
