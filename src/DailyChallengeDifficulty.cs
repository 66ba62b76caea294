/// <summary>
/// Unknown until the player picks today's difficulty.
/// </summary>
public enum DailyChallengeDifficulty {
    Unknown,
    Easy,
    Medium,
    Hard
}
