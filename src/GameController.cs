/*
 * Runs one play session: on wake it instantiates shared database and manager prefabs as children
 * of itself, then a coroutine waits three frames and initializes music, level, ball, camera,
 * background, stats, floating numbers, start machine and achievements in that order. Hashtable
 * arguments read by OnLevelDataSet choose a normal stage, daily challenge, tutorial or fallback
 * level, and a restart can carry over the built level and a checkpoint snapshot. The state field
 * advances from Initialized to BallAppeared to Playing to a finished state through the intro
 * coroutine, jump input and kill or finish calls. Each step fires a matching action that other
 * components subscribe to.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameController : MonoBehaviour, IInputListener {

    #region Static constants
    /// <summary>
    /// Hashtable keys for scene arguments: OnLevelDataSet reads them, and RestartGame and NextLevel
    /// write them when loading the game scene again.
    /// </summary>
    public const string StageData = "stageData";
    public const string DailyChallengeData = "dailyChallenge";
    public const string TutorialData = "tutorialData";
    public const string RestartedData = "restarted";
    public const string PersistentLevelData = "persistentLevel";
    public const string StartPositionData = "startPosition";
    public const string CheckpointData = "checkpointData";
    #endregion

    /// <summary>
    /// Prefabs that Awake instantiates; the live copies go into the hidden fields below.
    /// </summary>
    public Database prefabDatabasePrefab;
    public ConfigDatabase configDatabasePrefab;
    public SaveDatabase saveDatabasePrefab;
    public SectionDatabase sectionDatabasePrefab;
    public SaveManager saveManagerPrefab;
    public AudioEvents audioControllerPrefab;
    public AchievementController achievementControllerPrefab;
    public QualityManager qualityManagerPrefab;
    public DailyEventController dailyEventControllerPrefab;

    public BeatController beatController;
    public LevelController levelController;
    public BallController ballController;
    public InputController inputController;
    public CameraController cameraController;
    public BackgroundShaderController backgroundController;
    public PlayStatsController playStatsController;
    public FloatingNumberController floatingNumberController;
    public StartMachineController startMachine;

    [HideInInspector]
    public Database prefabDatabase;
    [HideInInspector]
    public ConfigDatabase configDatabase;
    [HideInInspector]
    public SaveDatabase saveDatabase;
    [HideInInspector]
    public SectionDatabase sectionDatabase;
    [HideInInspector]
    public SaveManager saveManager;
    [HideInInspector]
    public AudioEvents audioController;
    [HideInInspector]
    public AchievementController achievementController;
    [HideInInspector]
    public QualityManager qualityManager;
    [HideInInspector]
    public DailyEventController dailyEventController;

    /// <summary>
    /// At most one of these three is expected to be non-null, and the Is* properties use that to
    /// pick the mode; with all null, InitLevel builds the fallback level.
    /// </summary>
    public StageData stageData;
    public DailyChallengeData dailyChallengeData;
    public TutorialData tutorialData;
    bool isRestarted;
    /// <summary>
    /// Snapshot handed over by a checkpoint restart; InitBall uses its checkpoint position, and
    /// InitStats passes it to the stats controller.
    /// </summary>
    PlayStats checkpointData;
    Position? startPosition;

    [HideInInspector]
    public GameState state;

    #region events callbacks
    /// <summary>
    /// Each action starts as an empty lambda, so it can be invoked without a null check even when
    /// nobody has subscribed.
    /// </summary>
    public System.Action onInitialized = () => { };
    public System.Action<CharacterId> onBallAppeared = (a) => { };
    public System.Action onGameStarted = () => { };
    public System.Action<bool> onGameEnded = (a) => { };

    [HideInInspector]
    public MusicSelectState musicSelectState;
    public System.Action onBeginMusicSelect = () => { };
    public System.Action<MusicType> onMusicSelected = (a) => { };

    public System.Action<TileData> onPickup = (a) => { };
    public System.Action onBallKilled = () => { };
    public System.Action onBallFinished = () => { };

    public System.Action<TileData> onCheckpoint = (a) => { };
    public System.Action onGameWillExit = () => { };

    public System.Action onShieldUsed = () => { };
    public static bool isShieldShow = true;
    #endregion

    /// <summary>
    /// Starts as preGameStore.nil.
    /// </summary>
    public preGameStore shieldSelect = preGameStore.nil;
    /// <summary>
    /// A level object kept alive across a restart, so InitLevel can reuse it instead of building
    /// from a resource.
    /// </summary>
    Level persistentLevel;

    #region computed properties
    public bool IsNormalStage {
        get { return stageData != null; }
    }
    public bool IsDailyChallenge {
        get { return dailyChallengeData != null; }
    }
    public bool IsTutorial {
        get { return tutorialData != null; }
    }
    public bool IsRestarted {
        get { return isRestarted; }
    }
    public PlayStats SavedCheckpointAfterRestart {
        get { return checkpointData; }
    }
    public PlayStats PlayStats {
        get { return playStatsController.playStats; }
    }
    #endregion

    #region singleton stuff
    static GameController instance;

    /// <summary>
    /// ReferenceEquals tests only for a real null reference, bypassing Unity's overloaded equality,
    /// so the scene search runs only while no instance has been assigned.
    /// </summary>
    public static GameController Instance {
        get {
            if (object.ReferenceEquals(instance, null)) {
                instance = FindObjectOfType<GameController>();
            }
            return instance;
        }
    }
    #endregion
    #region awake start
    /// <summary>
    /// Sets the singleton before anything else, then creates the shared prefabs and parents them to
    /// this object so they share its lifetime.
    /// </summary>
    void Awake() {
        Application.targetFrameRate = -1;
        instance = this;
        prefabDatabase = Instantiate(prefabDatabasePrefab);
        prefabDatabase.transform.parent = transform;
        configDatabase = Instantiate(configDatabasePrefab);
        configDatabase.transform.parent = transform;
        saveDatabase = Instantiate(saveDatabasePrefab);
        saveDatabase.transform.parent = transform;
        sectionDatabase = Instantiate(sectionDatabasePrefab);
        sectionDatabase.transform.parent = transform;
        saveManager = Instantiate(saveManagerPrefab);
        saveManager.transform.parent = transform;
        // Runs only after both saveDatabase and configDatabase exist, because Init receives both.
        saveManager.Init(saveDatabase, configDatabase);
        audioController = Instantiate(audioControllerPrefab);
        audioController.transform.parent = transform;
        achievementController = Instantiate(achievementControllerPrefab);
        achievementController.transform.parent = transform;
        qualityManager = Instantiate(qualityManagerPrefab);
        qualityManager.transform.parent = transform;
        dailyEventController = Instantiate(dailyEventControllerPrefab);
        dailyEventController.transform.parent = transform;
        // register for input
        inputController.AddInputListener(this);
        // Hooks the ball drop to the end of Initialize, which fires onInitialized.
        onInitialized += OnGameInitialized;
    }
    /// <summary>
    /// Copies the mode data from the scene arguments, clearing any mode that is absent so the Is*
    /// properties reflect only this load.
    /// </summary>
    private void OnLevelDataSet(Hashtable data) {
        if (data.ContainsKey(GameController.StageData)) {
            stageData = (StageData)data[GameController.StageData];
        } else { stageData = null; }
        if (data.ContainsKey(GameController.DailyChallengeData)) {
            dailyChallengeData = (DailyChallengeData)data[GameController.DailyChallengeData];
        } else { dailyChallengeData = null; }
        if (data.ContainsKey(GameController.TutorialData)) {
            tutorialData = (TutorialData)data[GameController.TutorialData];
        } else { tutorialData = null; }

        // Hashtable's indexer returns null for a missing key, so startPosition becomes null when
        // no start position was passed.
        startPosition = data[StartPositionData] as Position?;

        if (data.ContainsKey(GameController.RestartedData)) {
            isRestarted = true;
        } else { isRestarted = false; }

        // Unlike the mode fields, persistentLevel and checkpointData keep their old values when
        // their keys are absent.
        if (data.ContainsKey(GameController.PersistentLevelData)) {
            persistentLevel = data[GameController.PersistentLevelData] as Level;
        }

        if (data.ContainsKey(GameController.CheckpointData)) {
            checkpointData = data[GameController.CheckpointData] as PlayStats;
        }
    }
    void Start() {
        StartCoroutine(Initialize());
    }
    /// <summary>
    /// Waits three frames before initializing.
    /// </summary>
    private IEnumerator Initialize() {
        yield return null; yield return null; yield return null;
        // Music comes first because InitLevel registers the level controller as a listener on the
        // beat controller that InitMusic sets up.
        InitMusic();
        InitLevel();
        // The ball follows the level because, without a start position or checkpoint, it takes its
        // start from the built level's data.
        InitBall();
        InitCamera();
        InitBackground();
        InitStats();
        InitFloatingNumbers();
        InitStartMachine();
        InitAchievements();
        state = GameState.Initialized;
        onInitialized();
        // Marks when initialization finished; InputOccurred ignores input for startDelay seconds
        // after this.
        startTimer = Time.time;
    }
    private void InitFloatingNumbers() {
        floatingNumberController.Initialize();
    }
    private void InitStartMachine() {
        startMachine.Initialize();
    }
    /// <summary>
    /// Picks the level source by priority: a level carried over from a restart, then a normal
    /// stage, daily challenge, tutorial, and finally the "testtube" resource.
    /// </summary>
    private void InitLevel() {
        if (persistentLevel != null) {
            levelController.BuildLevel(persistentLevel);
        } else if (IsNormalStage) {
            levelController.BuildLevel(LevelData.CreateFromSave(stageData.levelResource));
            var logParams = new Dictionary<string, string>();

            int packNumber = Instance.stageData.levelPackNumber;
            // Global stage number counted from 1, for example pack 2 with 10 stages per pack and
            // level 3 gives 2 * 10 + 3 + 1 = 24, logged as "StageStarted_24".
            int lvNumber = (packNumber * ConfigDatabase.Instance.stagesInPack) + Instance.stageData.levelNumber + 1;

            int levelTries = SaveManager.Instance.GetLevelProgress(packNumber, Instance.stageData.levelNumber).tries;
            logParams.Add("tries", AnalyticsManager.RoundDown(levelTries, 10).ToString());
            logParams.Add("totalStars", AnalyticsManager.RoundDown(SaveManager.Instance.GetTotalCollectedStars(), 10).ToString()); 
            AnalyticsManager.LogEvent("StageStarted_" + lvNumber, logParams);
        } else if (IsDailyChallenge) {
            LevelData leveldata = DailyChallengeBuilder.Instance.Build(dailyChallengeData);
            levelController.BuildLevel(leveldata);
            AnalyticsManager.LogEvent("DailyChallengeStarted", "tries", AnalyticsManager.RoundDown(SaveManager.Instance.GetDailyChallengeProgress().tries,10).ToString());
        } else if (IsTutorial) {
            levelController.BuildLevel(LevelData.CreateFromSave(tutorialData.levelResource));
            AnalyticsManager.LogEvent("TutorialStarted_" + tutorialData.sectionNumber, null);
        } else {
            levelController.BuildLevel(LevelData.CreateFromSave("testtube"));
        }
        beatController.AddBeatListener(levelController);
    }
    /// <summary>
    /// The default tempo is 177 BPM; tutorials overwrite their own bpm field by section.
    /// </summary>
    private void InitMusic() {
        float bpm = 177f;
        if (IsTutorial) {
            // For example with lastTutorial 5, section 5 gets 177, section 4 gets 140 and sections
            // 1 to 3 get 100.
            if (tutorialData.sectionNumber == ConfigDatabase.Instance.tutorialConfig.lastTutorial) {
                tutorialData.bpm = 177f;
            } else if (tutorialData.sectionNumber == ConfigDatabase.Instance.tutorialConfig.lastTutorial - 1) {
                tutorialData.bpm = 140f;
            } else { tutorialData.bpm = 100f; }
            bpm = tutorialData.bpm;
        }
        beatController.Initialize(new BeatTimeline(bpm));
        audioController.InitializeGameAudio(saveManager.GetSelectedMusic());
    }
    /// <summary>
    /// Start position priority: an explicit start position, then the checkpoint snapshot, then the
    /// level's own start position.
    /// </summary>
    private void InitBall() {
        if (startPosition != null) {
            ballController.Initialize(startPosition.Value);
        } else if (checkpointData != null) {
            ballController.Initialize(checkpointData.lastCheckpointPosition.Value);
        } else {
            ballController.Initialize(levelController.level.data.startPosition);
        }
    }
    private void InitCamera() {
        cameraController.Initialize();
    }
    private void InitBackground() {
        backgroundController.Initialize();
    }
    private void InitStats() {
        playStatsController.Init(checkpointData);
    }
    private void InitAchievements() {
        achievementController.Initialize();
    }

    private void OnGameInitialized() {
        Logger.Log("OnGameInitialized");
        DropDownBall();
    }
    private void DropDownBall() {
        StartCoroutine(DropDownBallCoroutine());
    }
    /// <summary>
    /// After a restart the drop animation is not waited for, only one frame.
    /// </summary>
    IEnumerator DropDownBallCoroutine() {
        startMachine.DropDownBall(isRestarted);
        if (isRestarted)
            yield return null;
        else
            yield return new WaitForSeconds(startMachine.DropAnimationTime);
        // The state check lets SkipIntroAnim run first without the ball appearing twice or
        // onBallAppeared firing twice.
        if (state == GameState.Initialized) {
            ballController.ball.Appear();
            state = GameState.BallAppeared;
            onBallAppeared(SaveManager.Instance.GetUsedCharacter());
        }
    }
    /// <summary>
    /// Called from jump input and from BeginMusicSelect; it makes the ball appear right away if the
    /// drop coroutine has not done so yet.
    /// </summary>
    public void SkipIntroAnim() {
        startMachine.SkipIntroAnim();
        if (state == GameState.Initialized) {
            ballController.ball.Appear();
            state = GameState.BallAppeared;
            onBallAppeared(SaveManager.Instance.GetUsedCharacter());
        }
    }
    #endregion
    #region GameController.Instance
    /// <summary>
    /// Seconds after initialization during which input is ignored.
    /// </summary>
    float startDelay = 0.1f;
    float startTimer;
    /// <summary>
    /// Does nothing while the music selection is open or still closing, which includes the 0.8
    /// second delay after a choice.
    /// </summary>
    public void StartGame() {
        if (musicSelectState != MusicSelectState.Hidden)
            return;
        state = GameState.Playing;
        onGameStarted();
        Debug.Log("##########################################StartGame##########################################################");
        beatController.Play();
    }
    public void KillBall() {
        onBallKilled();
        EndGame(false);
    }
    /// <summary>
    /// Registers the tutorial as completed before the finish callbacks run.
    /// </summary>
    public void FinishGame() {
        SaveManager.Instance.RegisterTutorialCompleted();
        onBallFinished();
        EndGame(true);
    }
    /// <summary>
    /// The state is set before onGameEnded fires, so listeners already see the final result; the
    /// beat stops afterwards.
    /// </summary>
    void EndGame(bool success) {
        if (success) {
            state = GameState.FinishedSuccess;
        } else {
            state = GameState.FinishedFailed;
        }
        onGameEnded(success);
        beatController.Stop();
    }
    /// <summary>
    /// Tiles without pickup data are ignored.
    /// </summary>
    public void PickUp(TileData tileData) {
        if (tileData.pickupData == null)
            return;

        // already collected coins should be treated as already picked up
        if (tileData.pickupData.type == PickupType.Coin) {
            if (IsNormalStage) {
                int packNumber = stageData.levelPackNumber;
                int lvNumber = stageData.levelNumber;
                if (SaveManager.Instance.IsCoinCollected(packNumber, lvNumber, tileData.position)) {
                    tileData.pickupData.isPickedUp = true;
                }
            } else if (IsDailyChallenge) {
                if (SaveManager.Instance.IsDailyCoinCollected(tileData.position)) {
                    tileData.pickupData.isPickedUp = true;
                }
            }
        }
        if (tileData.pickupData != null && !tileData.pickupData.isPickedUp) {
            tileData.pickupData.isPickedUp = true;
            onPickup(tileData);
        }
    }
    /// <summary>
    /// Stores the tile position in the play stats first, so onCheckpoint listeners see the updated
    /// checkpoint.
    /// </summary>
    public void SaveCheckpoint(TileData tileData) {
        playStatsController.SaveCheckpoint(tileData.position);
        onCheckpoint(tileData);
    }
    /// <summary>
    /// A normal stage reopens the editor with its level resource and terrain; a daily challenge
    /// opens its own editor with no arguments.
    /// </summary>
    public void ReturnToEditor() {
        onGameWillExit();
        Hashtable args = new Hashtable();
        if (IsNormalStage) {
            args.Add("name", stageData.levelResource);
            args.Add("loadTerrain", true);
            SceneLoader.LoadLevel((int)SceneId.Editor, false, args);
        } else if (IsDailyChallenge) {
            SceneLoader.LoadLevel((int)SceneId.DailyChallengeEditor, false);
        }
    }
    public void ReturnToMainMenu() {
        onGameWillExit();
        Hashtable args = new Hashtable();
        // Added even when stageData is null, since a Hashtable accepts null values.
        args.Add("levelToSelect", stageData);

        if (IsNormalStage) {
            int packNumber = Instance.stageData.levelPackNumber;
            int lvNumber = (packNumber * ConfigDatabase.Instance.stagesInPack) + Instance.stageData.levelNumber + 1;

            AnalyticsManager.LogEvent("IngameMenuPressed", "stage", lvNumber.ToString());
        } else if (IsDailyChallenge) {
            // For a daily challenge the stage value is the key constant itself.
            AnalyticsManager.LogEvent("IngameMenuPressed", "stage", GameController.DailyChallengeData);
        } else if (IsTutorial) {
            AnalyticsManager.LogEvent("IngameMenuPressed", "stage", Instance.tutorialData.sectionNumber.ToString());
        }

        SceneLoader.LoadLevel((int)SceneId.Menu, false, args);
    }
    /// <summary>
    /// Reloads the game scene with arguments that OnLevelDataSet reads back: the current mode's
    /// data, the restarted flag and the built level, plus a checkpoint snapshot when asked for and
    /// one exists.
    /// </summary>
    public void RestartGame(bool fromCheckpoint) {

        Hashtable args = new Hashtable();

        if (fromCheckpoint && playStatsController.IsCheckpointAvailable()) {
            // The copy constructor gives new lists, so the running stats can keep changing without
            // altering the saved checkpoint.
            args[CheckpointData] = new PlayStats(playStatsController.lastCheckpoint);

            // The checkpoint analytics count the stage, so only a normal stage logs them.
            if (IsNormalStage) {
                var logParams = new Dictionary<string, string>();
                int packNumber = Instance.stageData.levelPackNumber;
                int lvNumber = (packNumber * ConfigDatabase.Instance.stagesInPack) + Instance.stageData.levelNumber + 1;

                int levelTries = SaveManager.Instance.GetLevelProgress(packNumber, Instance.stageData.levelNumber).tries;
                logParams.Add("tries", AnalyticsManager.RoundDown(levelTries, 10).ToString());

                // Progress as a whole percent, for example 0.437 becomes 44 before rounding for
                // the log.
                int percent = Mathf.RoundToInt(PlayStats.progress * 100f);
                logParams.Add("percent", AnalyticsManager.RoundDown(percent, 10).ToString());

                int points = AnalyticsManager.RoundDown(PlayStats.NumberOfPointsCollected, 10);
                logParams.Add("points", points.ToString());

                logParams.Add("difficulty", LaneCalculator.GetDifficultyForHeight(Instance.ballController.ball.GetPosition().height, ConfigDatabase.Instance.levelConfig).ToString());
                logParams.Add("totalStars", AnalyticsManager.RoundDown(SaveManager.Instance.GetTotalCollectedStars(), 10).ToString()); 
                AnalyticsManager.LogEvent("CheckpointUsed_" + lvNumber, logParams);
            }
        }
        if (IsNormalStage) {
            args[StageData] = stageData;
        } else if (IsDailyChallenge) {
            args[DailyChallengeData] = dailyChallengeData;
        } else if (IsTutorial) {
            args[TutorialData] = tutorialData;
        }
        args.Add(RestartedData, true);

        Level level = levelController.level;
        // Unity keeps only root objects across scene loads, so the level is detached before
        // DontDestroyOnLoad.
        level.transform.SetParent(null);
        DontDestroyOnLoad(level.gameObject);
        args.Add(PersistentLevelData, level);

        SceneLoader.LoadLevel((int)SceneId.Game, false, args);
    }

    /// <summary>
    /// Moves to the next stage or tutorial section; a stage that is not unlocked leaves the player
    /// where they are.
    /// </summary>
    public void NextLevel() {
        if (IsNormalStage) {
            int packNr = Instance.stageData.levelPackNumber;
            int lvNr = Instance.stageData.levelNumber;

            bool endsPack = false;
            if (packNr >= 0) {
                // For example a pack with 8 resources ends at level 7, so level 7 moves to level 0
                // of the next pack; a negative pack number never ends a pack and only increments
                // the level.
                endsPack = lvNr >= Database.Instance.levelPacks[packNr].levelResources.Length - 1;
            }
            if (endsPack) {
                packNr++;
                lvNr = 0;
            } else {
                lvNr++;
            }

            if (SaveManager.Instance.IsLevelUnlcokked(packNr, lvNr)) {
                string lvResource = prefabDatabase.levelPacks[packNr].levelResources[lvNr];
                StageData data = new StageData();
                data.levelResource = lvResource;
                data.levelPackNumber = packNr;
                data.levelNumber = lvNr;
                Hashtable args = new Hashtable();
                args.Add(StageData, data);
                SceneLoader.LoadLevel((int)SceneId.Game, args);
            }
        } else if (IsTutorial) {
            // Before the last tutorial the next section loads, for example section 2 loads
            // resource "tutorial3"; after the last one the menu opens.
            if (tutorialData.sectionNumber < ConfigDatabase.Instance.tutorialConfig.lastTutorial) {
                TutorialData data = new TutorialData();
                data.sectionNumber = tutorialData.sectionNumber + 1;
                data.levelResource = "tutorial" + data.sectionNumber;
                Hashtable args = new Hashtable();
                args.Add(TutorialData, data);
                SceneLoader.LoadLevel((int)SceneId.Game, args);
            } else {
                Hashtable args = new Hashtable();
                args.Add("levelToSelect", new StageData(string.Empty, 0, 0));
                SceneLoader.LoadLevel((int)SceneId.Menu, false, args);
            }

        }
    }
    public void PauseGame() {
    }
    /// <summary>
    /// Opening the selection skips the intro so the ball is shown; it returns false when a
    /// selection is already open.
    /// </summary>
    public bool BeginMusicSelect() {
        if (musicSelectState == MusicSelectState.Hidden) {
            SkipIntroAnim();
            musicSelectState = MusicSelectState.Selecting;
            onBeginMusicSelect();
            return true;
        }
        return false;
    }
    /// <summary>
    /// Unlike BeginMusicSelect, this neither skips the intro nor fires onBeginMusicSelect.
    /// </summary>
    public void BeginShieldSelect() {
        if (musicSelectState == MusicSelectState.Hidden) {
            musicSelectState = MusicSelectState.Selecting;
        }
    }
    public void EndShieldSelect() {
        if (musicSelectState == MusicSelectState.Selecting) {
            // The state returns to Hidden only after 0.8 seconds, so StartGame stays blocked until
            // then.
            StartCoroutine(SetMusicStateAfter(MusicSelectState.Hidden, 0.8f));
        }
    }
    public void SelectMusic(MusicType music) {
        if (musicSelectState == MusicSelectState.Selecting) {
            saveManager.SetSelectedMusic(music);
            onMusicSelected(music);
            StartCoroutine(SetMusicStateAfter(MusicSelectState.Hidden, 0.8f));
        }
    }
    /// <summary>
    /// Sets musicSelectState, not the game state field, after the delay.
    /// </summary>
    IEnumerator SetMusicStateAfter(MusicSelectState state, float seconds) {
        yield return new WaitForSeconds(seconds);
        musicSelectState = state;
    }
    #endregion

    #region input
    /// <summary>
    /// Input is dropped until startDelay seconds have passed since initialization finished.
    /// </summary>
    public void InputOccurred(InputEventType inputType) {
        if (startTimer + startDelay > Time.time)
            return;

        if (inputType == InputEventType.Jump) {
            // BallAppeared is checked before Initialized, so a jump that skips the intro cannot
            // also start the game; a second jump is needed.
            if (state == GameState.BallAppeared) {
                StartGame();
            }
            if (state == GameState.Initialized) {
                SkipIntroAnim();
            }
        }
    }
    #endregion
}
