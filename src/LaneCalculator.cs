/// <summary>
/// Maps tile heights to difficulty lanes and colours. Heights up to easyMaxHeight are Easy, up to
/// mediumMaxHeight Medium, up to hardMaxHeight Hard, and above that Bonus.
/// </summary>
public static class LaneCalculator {
    public static LaneType GetDifficultyForHeight(int height, ConfigDatabase.LevelConfig levelConfig) {
        if (height <= levelConfig.easyMaxHeight) {
            return LaneType.Easy;
        }
        if (height <= levelConfig.mediumMaxHeight) {
            return LaneType.Medium;
        }
        if (height <= levelConfig.hardMaxHeight) {
            return LaneType.Hard;
        }
        return LaneType.Bonus;
    }

    public static ColorType GetColorForHeight(int height, ConfigDatabase.LevelConfig levelConfig) {
        return GetColorForLaneType(GetDifficultyForHeight(height, levelConfig));
    }

    public static ColorType GetColorForLaneType(LaneType laneType) {
        switch (laneType) {
            case LaneType.Easy:
                return ColorType.TileEasy;
            case LaneType.Medium:
                return ColorType.TileMedium;
            case LaneType.Hard:
                return ColorType.TileHard;
            default:
                return ColorType.TileBonus;
        }
    }
}
