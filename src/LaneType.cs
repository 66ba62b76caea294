/// <summary>
/// Difficulty lanes by height, lowest first (see LaneCalculator).
/// </summary>
public enum LaneType {
    Easy,
    Medium,
    Hard,
    Bonus
}
