using System;
using UnityEngine;

/// <summary>
/// Prefab of the game's tuning values: points for the stars, lane heights, tutorial sections, pack
/// requirements, store amounts and the result tips.
/// </summary>
public class ConfigDatabase : MonoBehaviour {

    [Serializable]
    public class PointsConfig {
        public int easyPoints = 3;
        public int mediumPoints = 6;
        public int hardPoints = 9;
        /// <summary>
        /// The points each level holds.
        /// </summary>
        public int TotalPoints = 10;
    }

    [Serializable]
    public class LevelConfig {
        public float tileWidth = 1f;
        public float tileHeight = 1f;
        public int easyMaxHeight = 3;
        public int mediumMaxHeight = 6;
        public int hardMaxHeight = 9;
    }

    [Serializable]
    public class TutorialConfig {
        public int firstTutorial = 1;
        public int lastTutorial = 3;
    }

    [Serializable]
    public class ProgressConfig {
        /// <summary>
        /// Total stars that unlock each pack; the last entry stands for the pack still to come.
        /// </summary>
        public int[] levelpackRequirements = { 0, 12, 30, 60 };
    }

    [Serializable]
    public class StoreConfig {
        public int shieldForever;
        public int coin1000;
        public int openAllMap;
        public int freePoint;
    }

    [Serializable]
    public class Tip {
        public string key;
        public int number;
    }

    [Serializable]
    public class TipsConfig {
        public Tip stageFinished = new Tip { key = "Tip.StageFinished", number = 3 };
        public Tip diedOnHard = new Tip { key = "Tip.DiedOnHard", number = 2 };
        public Tip diedElsewhere = new Tip { key = "Tip.DiedElsewhere", number = 3 };
        public Tip dailyFinished = new Tip { key = "Tip.DailyFinished", number = 2 };
        public Tip diedOnDaily = new Tip { key = "Tip.DiedOnDaily", number = 2 };
    }

    public static ConfigDatabase Instance;

    public int stagesInPack = 9;
    public PointsConfig pointsConfig = new PointsConfig();
    public LevelConfig levelConfig = new LevelConfig();
    public TutorialConfig tutorialConfig = new TutorialConfig();
    public ProgressConfig progressConfig = new ProgressConfig();
    /// <summary>
    /// What each store item gives: shields, coins, stages, free checkpoints.
    /// </summary>
    public StoreConfig storeCoinsConfig = new StoreConfig { shieldForever = 3, coin1000 = 1000, openAllMap = 27, freePoint = 1 };
    /// <summary>
    /// What each store item costs, in yuan.
    /// </summary>
    public StoreConfig storeCoinsPriceConfig = new StoreConfig { shieldForever = 6, coin1000 = 2, openAllMap = 8, freePoint = 4 };
    public TipsConfig tipsConfig = new TipsConfig();

    void Awake() {
        Instance = this;
    }
}
