using System.Collections.Generic;

/// <summary>
/// Puts the daily challenge's level together from the SectionDatabase sections of its difficulty,
/// in an order drawn from its day: each section follows the column after the previous one and is
/// lifted so that it starts at the height where the previous one ended. It has no checkpoints:
/// ResultsGui prices a checkpoint by the stage.
/// </summary>
public class DailyChallengeBuilder {
    public static readonly DailyChallengeBuilder Instance = new DailyChallengeBuilder();

    public LevelData Build(DailyChallengeData challenge) {
        List<string> sections = new List<string>(GetSections(challenge.difficulty));
        System.Random random = new System.Random(challenge.day);
        LevelData level = new LevelData();
        int nextIndex = 0;
        int endHeight = 0;
        while (sections.Count > 0) {
            string name = sections[random.Next(sections.Count)];
            sections.Remove(name);
            LevelData section = LevelData.CreateFromSave(name);
            if (level.tiles.Count == 0) {
                endHeight = section.startPosition.height;
                level.startPosition = new Position(0, endHeight);
            }
            int indexShift = nextIndex - section.startPosition.index;
            int heightShift = endHeight - section.startPosition.height;
            foreach (TileData tile in section.tiles) {
                tile.position = new Position(tile.position.index + indexShift, tile.position.height + heightShift);
                level.tiles.Add(tile);
                if (tile.position.index >= nextIndex) {
                    nextIndex = tile.position.index + 1;
                    endHeight = tile.position.height;
                }
            }
        }
        return level;
    }

    string[] GetSections(DailyChallengeDifficulty difficulty) {
        switch (difficulty) {
            case DailyChallengeDifficulty.Medium:
                return SectionDatabase.Instance.mediumSections;
            case DailyChallengeDifficulty.Hard:
                return SectionDatabase.Instance.hardSections;
            default:
                return SectionDatabase.Instance.easySections;
        }
    }
}
