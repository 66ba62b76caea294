using System;

/// <summary>
/// The daily challenge of one day: day counts days since 2000-01-01, difficulty is Unknown until
/// the player picks one for that day.
/// </summary>
[Serializable]
public class DailyChallengeData {
    public DailyChallengeDifficulty difficulty;
    public int day;
}
