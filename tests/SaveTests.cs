/*
 * Checks the save manager by driving a game controller built from prefabs over a temporary save
 * folder, then reading progress back. Play replaces the stage data and play stats before each run,
 * so a run counts only its own points. One test rebuilds the controller over the same folder to
 * check that progress reloads from disk, and the last one reads a level file with no controller at
 * all.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class SaveTests
{
    /// <summary>
    /// Adds the component to the engine prefab named after the type, so each slot below gets an
    /// object of the matching type.
    /// </summary>
    static T Prefab<T>() where T : Component => Engine.Prefab(typeof(T).Name).AddComponent<T>();

    // The Game scene's controller: its Awake clones the databases and the save manager from their
    // prefabs and calls saveManager.Init, which hooks the save on the controller's events.
    static GameController Game(string dataPath)
    {
        Program.Setup(dataPath);
        GameController prefab = Prefab<GameController>();
        prefab.prefabDatabasePrefab = Prefab<Database>();
        prefab.configDatabasePrefab = Prefab<ConfigDatabase>();
        prefab.saveDatabasePrefab = Prefab<SaveDatabase>();
        prefab.sectionDatabasePrefab = Prefab<SectionDatabase>();
        prefab.saveManagerPrefab = Prefab<SaveManager>();
        prefab.audioControllerPrefab = Prefab<AudioEvents>();
        prefab.achievementControllerPrefab = Prefab<AchievementController>();
        prefab.qualityManagerPrefab = Prefab<QualityManager>();
        prefab.dailyEventControllerPrefab = Prefab<DailyEventController>();
        prefab.inputController = new GameObject("Input").AddComponent<InputController>();
        prefab.playStatsController = new GameObject("Stats").AddComponent<PlayStatsController>();
        prefab.beatController = new GameObject("Beat").AddComponent<BeatController>();
        // Instantiating runs the Awake described above; the assertion fails setup if any exception
        // was recorded meanwhile.
        GameController game = UnityEngine.Object.Instantiate(prefab);
        Assert.Empty(Engine.Exceptions);
        return game;
    }

    /// <summary>
    /// A new GUID folder per call keeps tests from sharing save data unless they pass the same
    /// path.
    /// </summary>
    static GameController Game() => Game(Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString()));

    // One run of a stage that ends with the given points.
    static void Play(GameController game, int pack, int level, int points, bool finished = true)
    {
        game.stageData = new StageData("", pack, level);
        game.playStatsController.playStats = new PlayStats();
        // Each iteration adds one point at a distinct position, so pointsCollected holds exactly
        // points entries.
        for (int i = 0; i < points; i++)
        {
            game.PlayStats.pointsCollected.AddLast(new Position(i, 1));
        }
        if (finished) game.FinishGame(); else game.KillBall();
    }

    static TileData Coin(int index, int height) =>
        new TileData { position = new Position(index, height), pickupData = new PickupData(PickupType.Coin) };

    [Fact]
    public void NextLevelOpensWhenTheOneBeforeIsFinished()
    {
        GameController game = Game();
        SaveManager save = game.saveManager;
        Assert.True(save.IsLevelUnlcokked(0, 0));
        Assert.False(save.IsLevelUnlcokked(0, 1));

        // An unfinished run keeps level 1 locked; the finished run opens it, and tries counts both
        // runs, giving 2.
        Play(game, 0, 0, 0, false);
        Assert.False(save.IsLevelUnlcokked(0, 1));
        Play(game, 0, 0, 0);
        Assert.True(save.IsLevelUnlcokked(0, 1));
        Assert.Equal(2, save.GetLevelProgress(0, 0).tries);
    }

    [Fact]
    public void PackUnlocksWhenTotalStarsReachItsRequirement()
    {
        GameController game = Game();
        SaveManager save = game.saveManager;
        int required = game.configDatabase.progressConfig.levelpackRequirements[1];
        Assert.False(save.IsLevelPackUnlocked(1));
        Assert.False(save.IsLevelUnlcokked(1, 0));

        // Plays successive pack 0 levels with hard points until the star total reaches the
        // requirement; with a requirement of 6 and 3 stars a run, levels 0 and 1 are played.
        for (int level = 0; save.GetTotalCollectedStars() < required; level++)
        {
            Assert.False(save.IsLevelPackUnlocked(1));
            Play(game, 0, level, game.configDatabase.pointsConfig.hardPoints);
        }
        Assert.True(save.IsLevelPackUnlocked(1));
        Assert.True(save.IsLevelUnlcokked(1, 0));
        Assert.False(save.IsLevelUnlcokked(1, 1));
    }

    [Fact]
    public void SetLeveAllOpenOpensEveryLevel()
    {
        SaveManager save = Game().saveManager;
        save.SetLeveAllOpen(true);
        Assert.True(save.IsLevelPackUnlocked(2));
        Assert.True(save.IsLevelUnlcokked(2, 8));
    }

    [Fact]
    public void StarsComeFromBestPointsAgainstEasyMediumHard()
    {
        GameController game = Game();
        ConfigDatabase.PointsConfig points = game.configDatabase.pointsConfig;
        // Level n gets the points for n stars: easy minus one gives 0, easy gives 1, medium 2 and
        // hard 3.
        int[] levelPoints = { points.easyPoints - 1, points.easyPoints, points.mediumPoints, points.hardPoints };
        for (int level = 0; level < levelPoints.Length; level++)
        {
            Play(game, 0, level, levelPoints[level]);
            Assert.Equal(level, game.saveManager.GetCollectedStarsForLevel(0, level));
        }
        // A weaker unfinished replay keeps the best score at hardPoints, so the total stays
        // 0+1+2+3 = 6.
        Play(game, 0, 3, points.easyPoints, false);
        Assert.Equal(points.hardPoints, game.saveManager.GetLevelProgress(0, 3).pointsCollected);
        Assert.Equal(6, game.saveManager.GetTotalCollectedStars());
    }

    [Fact]
    public void CoinPositionCountsOnceInAStageAndInTheDailyChallenge()
    {
        GameController game = Game();
        SaveManager save = game.saveManager;
        game.stageData = new StageData("", 0, 0);
        // A repeated position in one stage counts once, giving a total of 1, and is marked for
        // that stage only.
        game.PickUp(Coin(5, 2));
        game.PickUp(Coin(5, 2));
        Assert.Equal(1, save.GetTotalCollectedCoins());
        Assert.True(save.IsCoinCollected(0, 0, new Position(5, 2)));
        Assert.False(save.IsDailyCoinCollected(new Position(5, 2)));

        // Daily coins are tracked apart from stage coins, so the same position adds one more,
        // giving 2.
        game.stageData = null;
        game.dailyChallengeData = new DailyChallengeData();
        game.PickUp(Coin(5, 2));
        game.PickUp(Coin(5, 2));
        Assert.Equal(2, save.GetTotalCollectedCoins());
        Assert.True(save.IsDailyCoinCollected(new Position(5, 2)));
    }

    [Fact]
    public void DailyGameEndRecordsTriesAndBestPercentage()
    {
        GameController game = Game();
        SaveManager save = game.saveManager;
        game.dailyChallengeData = new DailyChallengeData();
        // The best of 0.4 and 0.2 is kept as 40 percent, and each kill counts a try.
        game.PlayStats.progress = 0.4f;
        game.KillBall();
        game.PlayStats.progress = 0.2f;
        game.KillBall();
        Assert.Equal(2, save.GetDailyChallengeProgress().tries);
        Assert.Equal(40, save.GetDailyChallengePercentage());

        // Finishing counts a third try and gives 100 even though progress stays at 0.2.
        game.FinishGame();
        Assert.Equal(3, save.GetDailyChallengeProgress().tries);
        Assert.Equal(100, save.GetDailyChallengePercentage());
    }

    [Fact]
    public void SaveSurvivesANewSaveManagerOverTheSameFile()
    {
        string dataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString());
        GameController game = Game(dataPath);
        game.saveManager.AddCoinsOutsideOfStage(7);
        game.saveManager.SetUsedCharacter(CharacterId.Smurf);
        // Medium points give the 2 stars checked after the reload.
        Play(game, 0, 0, game.configDatabase.pointsConfig.mediumPoints);

        // A new manager over the same dataPath can only see these values if the first one stored
        // them.
        SaveManager save = Game(dataPath).saveManager;
        Assert.NotSame(game.saveManager, save);
        Assert.Equal(7, save.GetTotalCollectedCoins());
        Assert.Equal(CharacterId.Smurf, save.GetUsedCharacter());
        Assert.Equal(1, save.GetLevelProgress(0, 0).tries);
        Assert.Equal(2, save.GetCollectedStarsForLevel(0, 0));
        Assert.True(save.IsLevelUnlcokked(0, 1));
        Assert.True(save.IsTutorialCompleted());
    }

    [Fact]
    public void CreateFromSaveReadsALevel()
    {
        // Reads a level by name without any controller, checking its start position, tile count,
        // pickups and a checkpoint keyed by position.
        LevelData level = LevelData.CreateFromSave("level_1_1");
        Assert.Equal(new Position(0, 1), level.startPosition);
        Assert.Equal(26, level.tiles.Count);
        Assert.Equal(new Position(0, 1), level.tiles[0].position);
        Assert.Null(level.tiles[0].pickupData);
        Assert.Equal(PickupType.Point, level.tiles[2].pickupData.type);
        Assert.Equal(new Position(12, 5), level.tiles[12].position);
        Assert.Equal(PickupType.Coin, level.tiles[12].pickupData.type);
        Assert.Equal(1, level.checkpoints[new Position(13, 5)]);
    }
}
