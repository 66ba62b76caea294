/*
 * Stores all progress and settings in PlayerPrefs, with every key run through Key() so that it
 * starts with saveDatabase.keyPrefix. Init must run before any getter, because the prefix and the
 * defaults come from the two databases it receives. When a GameController exists, Init also
 * subscribes to its pickup and game-end events. Collected coins and end-of-run results then flow
 * into keys built from the pack and level, or from today's date for the daily challenge. The typed
 * getters and setters read and write those keys. Synchronize reads them back into a text snapshot
 * for the cloud.
 */
using System;
using System.Text;
using UnityEngine;

/// <summary>
/// The player's save, kept in PlayerPrefs under SaveDatabase.keyPrefix: coins, stage progress and
/// stars, collected coin positions, the daily challenge of each day, the tutorial, settings and
/// purchases. In the Game scene it records each run when GameController ends it.
/// </summary>
public class SaveManager : MonoBehaviour {
    public static SaveManager Instance;

    SaveDatabase saveDatabase;
    ConfigDatabase configDatabase;

    void Awake() {
        // The last SaveManager to wake becomes the shared instance that other screens call.
        Instance = this;
    }

    public void Init(SaveDatabase saveDatabase, ConfigDatabase configDatabase) {
        this.saveDatabase = saveDatabase;
        this.configDatabase = configDatabase;
        // Outside the Game scene, GameController.Instance can be null, and then no run recording
        // is wired up.
        GameController game = GameController.Instance;
        if (game != null) {
            game.onPickup += OnPickup;
            game.onGameEnded += OnGameEnded;
        }
    }

    #region recording a run
    /// <summary>
    /// Only coins count. A coin is keyed by the stage, or by today's daily challenge, plus its tile
    /// position, so each coin pays out once. Picking it up again, or in a later run, adds nothing.
    /// </summary>
    void OnPickup(TileData tile) {
        GameController game = GameController.Instance;
        if (tile.pickupData.type != PickupType.Coin) {
            return;
        }
        string key;
        if (game.IsNormalStage) {
            key = CoinKey(LevelKey(game.stageData.levelPackNumber, game.stageData.levelNumber), tile.position);
        } else if (game.IsDailyChallenge) {
            key = CoinKey(DailyKey(), tile.position);
        } else {
            // Tutorial runs keep no coin records.
            return;
        }
        if (!GetBool(key)) {
            SetBool(key, true);
            // The coin goes straight into the saved total as it is picked up, not at the end of
            // the run.
            AddCoinsOutsideOfStage(1);
        }
    }

    /// <summary>
    /// Adds one try, and keeps the higher of the stored points and this run's points, so a worse
    /// run never lowers the record. The finished flag is set only on success, and IsLevelUnlcokked
    /// uses it to open the next level.
    /// </summary>
    void OnGameEnded(bool success) {
        GameController game = GameController.Instance;
        PlayStats stats = game.PlayStats;
        if (game.IsNormalStage) {
            string key = LevelKey(game.stageData.levelPackNumber, game.stageData.levelNumber);
            SetInt(key + ".tries", GetInt(key + ".tries", 0) + 1);
            SetInt(key + ".points", Mathf.Max(GetInt(key + ".points", 0), stats.NumberOfPointsCollected));
            if (success) {
                SetBool(key + ".finished", true);
            }
        } else if (game.IsDailyChallenge) {
            // For a failed daily run the percentage is progress rounded, e.g. progress 0.456 gives
            // 46. A success always counts as 100. Only the best percentage of the day is kept.
            int percentage = success ? 100 : Mathf.RoundToInt(stats.progress * 100f);
            SetInt(DailyKey() + ".tries", GetDailyChallengeProgress().tries + 1);
            SetInt(DailyKey() + ".percentage", Mathf.Max(GetDailyChallengePercentage(), percentage));
        } else if (game.IsTutorial && success) {
            // Stores the next section, so GetCurrentTutorialSection resumes after the last section
            // completed.
            SetInt("tutorialSection", game.tutorialData.sectionNumber + 1);
        }
    }
    #endregion

    #region coins, stars and progress
    public int GetTotalCollectedCoins() {
        // Until a coin total is first saved, the total is saveDatabase.startingCoins.
        return GetInt("coins", saveDatabase.startingCoins);
    }

    public void AddCoinsOutsideOfStage(int coins) {
        SetInt("coins", GetTotalCollectedCoins() + coins);
    }

    public void ReduceCoins(int coins) {
        // Reuses the add path with a negative amount.
        AddCoinsOutsideOfStage(-coins);
    }

    public LevelProgress GetLevelProgress(int pack, int level) {
        LevelProgress progress = new LevelProgress();
        progress.pointsCollected = GetInt(LevelKey(pack, level) + ".points", 0);
        progress.tries = GetInt(LevelKey(pack, level) + ".tries", 0);
        return progress;
    }

    public int GetCollectedStarsForLevel(int pack, int level) {
        int points = GetLevelProgress(pack, level).pointsCollected;
        ConfigDatabase.PointsConfig config = configDatabase.pointsConfig;
        // The thresholds are tested from the highest down. For example, with easy 10, medium 20
        // and hard 30, a level with 25 points gives 2 stars and one with 5 points gives 0.
        if (points >= config.hardPoints) {
            return 3;
        }
        if (points >= config.mediumPoints) {
            return 2;
        }
        return points >= config.easyPoints ? 1 : 0;
    }

    public int GetTotalCollectedStars() {
        int stars = 0;
        // Walks packs 0 through levelpackRequirements.Length - 2, with stagesInPack levels in
        // each, and reads every level's stored points.
        for (int pack = 0; pack < configDatabase.progressConfig.levelpackRequirements.Length - 1; pack++) {
            for (int level = 0; level < configDatabase.stagesInPack; level++) {
                stars += GetCollectedStarsForLevel(pack, level);
            }
        }
        return stars;
    }

    public bool IsLevelPackUnlocked(int pack) {
        // The allOpen flag unlocks every pack whatever the stars. Otherwise the recomputed star
        // total is compared with this pack's requirement.
        return GetBool("allOpen") || GetTotalCollectedStars() >= configDatabase.progressConfig.levelpackRequirements[pack];
    }

    /// <summary>
    /// Level 0 of an unlocked pack is open, and each next level once the one before is finished.
    /// </summary>
    public bool IsLevelUnlcokked(int pack, int level) {
        if (GetBool("allOpen")) {
            return true;
        }
        // Level 0 needs only the pack, which also keeps LevelKey from being built with level -1.
        return IsLevelPackUnlocked(pack) && (level == 0 || GetBool(LevelKey(pack, level - 1) + ".finished"));
    }

    public void SetLeveAllOpen(bool open) {
        SetBool("allOpen", open);
    }

    public bool IsCoinCollected(int pack, int level, Position position) {
        return GetBool(CoinKey(LevelKey(pack, level), position));
    }

    public bool IsDailyCoinCollected(Position position) {
        return GetBool(CoinKey(DailyKey(), position));
    }

    public DailyChallengeProgress GetDailyChallengeProgress() {
        DailyChallengeProgress progress = new DailyChallengeProgress();
        progress.tries = GetInt(DailyKey() + ".tries", 0);
        return progress;
    }

    /// <summary>
    /// Today's best percentage of the daily challenge, 0 to 100.
    /// </summary>
    public int GetDailyChallengePercentage() {
        // The key includes today's date, so a new day starts again at 0 tries and 0 percent.
        return GetInt(DailyKey() + ".percentage", 0);
    }
    #endregion

    #region tutorial
    public bool IsTutorialCompleted() {
        return GetBool("tutorialCompleted");
    }

    public void RegisterTutorialCompleted() {
        SetBool("tutorialCompleted", true);
    }

    /// <summary>
    /// The section after the last one finished, within first and last.
    /// </summary>
    public int GetCurrentTutorialSection(int first, int last) {
        // Clamping keeps a stored value past the last section on the last one. For example, with
        // first 0 and last 4, a stored 5 reads as 4.
        return Mathf.Clamp(GetInt("tutorialSection", first), first, last);
    }
    #endregion

    #region characters, music and settings
    public CharacterId GetUsedCharacter() {
        return (CharacterId)GetInt("character", (int)saveDatabase.defaultCharacter);
    }

    public void SetUsedCharacter(CharacterId id) {
        SetInt("character", (int)id);
    }

    public void AddOwnedCharacter(CharacterId id) {
        // Ownership is a separate flag per character id. Setting the used character does not set
        // it.
        SetBool("owned." + id, true);
    }

    public MusicType GetSelectedMusic() {
        return (MusicType)GetInt("music", (int)saveDatabase.defaultMusic);
    }

    public void SetSelectedMusic(MusicType music) {
        SetInt("music", (int)music);
    }

    public float MasterVolume {
        // Volumes default to full (1) until set. Each setter saves at once.
        get { return PlayerPrefs.GetFloat(Key("masterVolume"), 1f); }
        set { PlayerPrefs.SetFloat(Key("masterVolume"), value); PlayerPrefs.Save(); }
    }

    public float MusicVolume {
        get { return PlayerPrefs.GetFloat(Key("musicVolume"), 1f); }
        set { PlayerPrefs.SetFloat(Key("musicVolume"), value); PlayerPrefs.Save(); }
    }

    public float SoundVolume {
        get { return PlayerPrefs.GetFloat(Key("soundVolume"), 1f); }
    }

    public bool TapIndicator {
        // The tap indicator is on unless 0 has been stored.
        get { return GetInt("tapIndicator", 1) == 1; }
    }

    public CloudSaveAutoSync AutoSync {
        get { return (CloudSaveAutoSync)GetInt("autoSync", (int)CloudSaveAutoSync.On); }
    }
    #endregion

    #region purchases and flags
    public void SetRateItSuppressed(bool suppressed) {
        SetBool("rateItSuppressed", suppressed);
    }

    public bool IsRateItSuppressed() {
        return GetBool("rateItSuppressed");
    }

    public void SetFreePoints(bool granted) {
        SetBool("freePoints", granted);
    }

    public void SetFreeCheckpoints(bool granted) {
        SetBool("freeCheckpoints", granted);
    }

    public bool IsFreeCheckpointsGranted() {
        // Either of the two flags counts as free checkpoints.
        return GetBool("freeCheckpoints") || GetBool("freePoints");
    }

    public void SetShieldForever(bool owned) {
        SetBool("shieldForever", owned);
    }

    public bool GetShieldForever() {
        return GetBool("shieldForever");
    }

    public void SetBonusRemoveAdsGiven(bool given) {
        SetBool("bonusRemoveAdsGiven", given);
    }

    public void SetRemoveAdsPurchased(bool purchased) {
        SetBool("removeAdsPurchased", purchased);
    }

    public void SetValuesAndKey(string key, string value) {
        // Free-form strings live under "value.", apart from the int keys, e.g. StoreGui's
        // "firstBuy" marker.
        PlayerPrefs.SetString(Key("value." + key), value);
        PlayerPrefs.Save();
    }

    public string GetValueFromKey(string key, string defaultValue) {
        return PlayerPrefs.GetString(Key("value." + key), defaultValue);
    }
    #endregion

    /// <summary>
    /// Uploads a plain-text snapshot of the save to the cloud; callback tells whether it was kept.
    /// </summary>
    public void Synchronize(Action<bool> callback) {
        // The snapshot is plain key=value lines, e.g. "level.0.3=120 points, 2 tries". It uses the
        // keys without the prefix and covers the same packs as GetTotalCollectedStars.
        StringBuilder text = new StringBuilder();
        text.AppendLine("coins=" + GetTotalCollectedCoins());
        text.AppendLine("stars=" + GetTotalCollectedStars());
        text.AppendLine("tutorialCompleted=" + IsTutorialCompleted());
        text.AppendLine("character=" + GetUsedCharacter());
        for (int pack = 0; pack < configDatabase.progressConfig.levelpackRequirements.Length - 1; pack++) {
            for (int level = 0; level < configDatabase.stagesInPack; level++) {
                LevelProgress progress = GetLevelProgress(pack, level);
                text.AppendLine(LevelKey(pack, level) + "=" + progress.pointsCollected + " points, " + progress.tries + " tries");
            }
        }
        // The callback receives whatever the game platform reports for the upload.
        PluginManager.Instance.GamePlatform.SaveGame(text.ToString(), callback);
    }

    #region PlayerPrefs keys
    string Key(string name) {
        return saveDatabase.keyPrefix + name;
    }

    static string LevelKey(int pack, int level) {
        return "level." + pack + "." + level;
    }

    static string DailyKey() {
        // One set of daily keys per day, so each day's challenge has its own coins, tries and
        // percentage.
        return "daily." + DailyEventController.Today;
    }

    static string CoinKey(string owner, Position position) {
        // For example, the coin at index 12, height 3 of pack 1, level 4 becomes
        // "level.1.4.coin.12.3".
        return owner + ".coin." + position.index + "." + position.height;
    }

    int GetInt(string name, int defaultValue) {
        return PlayerPrefs.GetInt(Key(name), defaultValue);
    }

    void SetInt(string name, int value) {
        PlayerPrefs.SetInt(Key(name), value);
        // Every write is saved to disk right away, so progress survives the app being killed
        // mid-run.
        PlayerPrefs.Save();
    }

    bool GetBool(string name) {
        // Only a stored 1 reads as true. A missing key reads as false.
        return GetInt(name, 0) == 1;
    }

    void SetBool(string name, bool value) {
        SetInt(name, value ? 1 : 0);
    }
    #endregion
}
