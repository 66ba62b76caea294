using System.Collections.Generic;

/// <summary>
/// Puts the daily challenge's level together from the SectionDatabase sections of its difficulty,
/// in an order drawn from its day: each section follows the column after the previous one and is
/// lifted so that it starts at the height where the previous one ended.
/// </summary>
public class DailyChallengeBuilder {
    static DailyChallengeBuilder instance;

    public static DailyChallengeBuilder Instance {
        get {
            if (instance == null) {
                instance = new DailyChallengeBuilder();
            }
            return instance;
        }
    }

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
            int indexShift = nextIndex - section.startPosition.index;
            int heightShift = level.tiles.Count == 0 ? 0 : endHeight - section.startPosition.height;
            if (level.tiles.Count == 0) {
                level.startPosition = new Position(section.startPosition.index + indexShift, section.startPosition.height);
            }
            foreach (TileData tile in section.tiles) {
                tile.position = new Position(tile.position.index + indexShift, tile.position.height + heightShift);
                level.tiles.Add(tile);
                if (tile.position.index >= nextIndex) {
                    nextIndex = tile.position.index + 1;
                    endHeight = tile.position.height;
                }
            }
            foreach (KeyValuePair<Position, int> checkpoint in section.checkpoints) {
                level.checkpoints[new Position(checkpoint.Key.index + indexShift, checkpoint.Key.height + heightShift)] = checkpoint.Value;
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
