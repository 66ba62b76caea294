/*
 * Drives the in-game HUD. It waits for GameController's initialization event, then subscribes to
 * input, play-stats, lane-change, start and end events, and sets up its widgets for a normal
 * stage, a daily challenge or a tutorial. Every frame it rewrites the coin total and redraws the
 * shield count from the static Life value. Difficulty labels are localized once in Start and
 * reused whenever the ball enters a lane type not yet announced. Buttons route to GameController
 * for pausing, music or shield selection, and for returning to the main menu, which covers the
 * screen and may refund coins for an unused shield first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System;

using SmartLocalization;
using System.Linq;

/// <summary>
/// Implements IInputListener so that InputOccurred receives input events once OnGameInitialized
/// registers this panel with the input controller.
/// </summary>
public class IngameGui : MenuPanel, IInputListener {

	public ProgressBar progressBar;
	public DifficultyArrow difficutlyArrow;
	public GameObject coinsProgress;
	public Text coinsText;
	public DailyProgressPercent dailyProgress;
	public StageInfo stageInfo;
	public TutorialMessage tutorialMessage;
	public GameObject tutorialControllerHelp;
	public TapCircle tapCircle;
	public IngameMenuButton menuButton;
	public IngameMenuButton musicButton;
	public IngameMenuButton playButton;
	public GameObject musicHandPointer;
	public Image musicImage;
	public Image shieldImage;
	public Image musicBase;
	public ParticleSystem musicParticle;
	public ShieldCounter shield;

	Canvas canvas;

	bool needTapIndicator;

	/// <summary>
	/// Lane types already announced by the difficulty arrow. Nothing here clears the set, so each
	/// lane type is shown at most once for the life of this component.
	/// </summary>
	HashSet<LaneType> previousLaneDifficulties = new HashSet<LaneType>();

	/// <summary>
	/// Filled in Start and read by UpdateDifficultyArrow; they stay empty if a lane is announced
	/// before Start has run.
	/// </summary>
	string easyString = string.Empty;
	string mediumString = string.Empty;
	string hardString = string.Empty;
	string bonusString = string.Empty;

	/// <summary>
	/// Static shield count shared with other code. It is displayed here and compared with the
	/// selected shield item's life to decide refunds.
	/// </summary>
	public static int Life;

	/// <summary>
	/// Only onInitialized is hooked here; the remaining GameController subscriptions are attached
	/// in OnGameInitialized.
	/// </summary>
	void Start() {
		canvas = GetComponentInParent<Canvas>();
		tapCircle.gameObject.SetActive(false);

		GameController.Instance.onInitialized += OnGameInitialized;

		easyString = LanguageManager.Instance.GetTextValue("Difficulty.Easy");
		mediumString = LanguageManager.Instance.GetTextValue("Difficulty.Medium");
		hardString = LanguageManager.Instance.GetTextValue("Difficulty.Hard");
		bonusString = LanguageManager.Instance.GetTextValue("Difficulty.Bonus");
	}

	/// <summary>
	/// Polling every frame keeps coins and shields current even when they change outside play-stats
	/// events.
	/// </summary>
	void Update(){
		RefreshCoins();

		ReShieldNumber();
	}

	void OnGameInitialized() {
		GameController.Instance.inputController.AddInputListener(this);
		// Plain assignment, unlike the += subscriptions, so it replaces whatever handler was set
		// before.
		GameController.Instance.playStatsController.onPlayStatsChanged = OnPlayStatsChanged;
		GameController.Instance.ballController.onLaneChange += OnLaneChange;
		GameController.Instance.onGameStarted += OnGameStarted;
		GameController.Instance.onGameEnded += OnGameEnded;

		RefreshCoins();
		RefreshPercentageColor();
		RefreshPercentageProgress();
		ShowStageInfo();
		menuButton.Show();

		// All mode-specific widgets are hidden first; the branch below re-enables only those the
		// current mode uses.
		tutorialMessage.gameObject.SetActive(false);
		tutorialControllerHelp.SetActive(false);
		progressBar.gameObject.SetActive(false);
		musicButton.gameObject.SetActive(false);
		musicImage.gameObject.SetActive(false);
		shieldImage.gameObject.SetActive(false);
		musicParticle.gameObject.SetActive(false);

		musicHandPointer.SetActive(false);

		shield.gameObject.SetActive(false);

		if (GameController.Instance.IsNormalStage) {
			progressBar.gameObject.SetActive(true);
			// The bar starts at zero, and stars 0 to 2 are placed at the easy, medium and hard
			// point thresholds against TotalPoints.
			progressBar.SetTotalPointsProgress(0, ConfigDatabase.Instance.pointsConfig.TotalPoints, true);
			progressBar.SetStarValue(0, ConfigDatabase.Instance.pointsConfig.easyPoints, ConfigDatabase.Instance.pointsConfig.TotalPoints);
			progressBar.SetStarValue(1, ConfigDatabase.Instance.pointsConfig.mediumPoints, ConfigDatabase.Instance.pointsConfig.TotalPoints);
			progressBar.SetStarValue(2, ConfigDatabase.Instance.pointsConfig.hardPoints, ConfigDatabase.Instance.pointsConfig.TotalPoints);

			// Owning the permanent shield sets Life to 3, so the shield counter shows three
			// shields for this stage.
			if (SaveManager.Instance.GetShieldForever())
            {
                Debug.Log("拥有永久免费3盾牌");
				Life = 3;
            }
			
		} else if (GameController.Instance.IsDailyChallenge) {
			Color buttonTint = Database.Instance.GetColor(ColorType.ButtonGreen);
			musicBase.color = buttonTint;
			// Button.colors is a struct (ColorBlock), so it has to be copied, edited and assigned
			// back for the tint to take effect.
			var colors = musicButton.GetComponent<Button>().colors;
			colors.highlightedColor = buttonTint;
			colors.pressedColor = buttonTint;
			musicButton.GetComponent<Button>().colors = colors;
			musicButton.GetComponent<Button>().onClick.AddListener(ButtonMusicSelectPressed);

			musicButton.gameObject.SetActive(true);
			musicImage.gameObject.SetActive(true);
			musicParticle.gameObject.SetActive(true);
			musicHandPointer.SetActive(true);
		} else if(GameController.Instance.IsTutorial){
			tutorialMessage.gameObject.SetActive(true);
			// Keys are built from the section number; for example, section 2 reads
			// "Tutorial.Message.2".
			SetTutorialMessage(LanguageManager.Instance.GetTextValue("Tutorial.Message." + GameController.Instance.tutorialData.sectionNumber));
			coinsProgress.SetActive(false);
			dailyProgress.gameObject.SetActive(false);
		}

		ReShieldNumber();

		// Cached once per initialization; InputOccurred shows tap feedback only when this is true.
		needTapIndicator = SaveManager.Instance.TapIndicator;
	}

	void OnBallAppeared(CharacterId characterId) {
		musicButton.gameObject.SetActive(false);
	}

	void OnGameEnded(bool success) {
		ScreenTransition.Instance.HideImmediate(0);
		// Cancels any coroutine still running on this panel, including the shield refresh and the
		// delayed return to the main menu.
		StopAllCoroutines();
		if (success) {
			// A successful finish forces the progress display to full, whatever the last reported
			// progress was.
			dailyProgress.SetProgress(1);
		}
	}

	public override void OnWillClose() {
		base.OnWillClose();

		stageInfo.Hide();
		menuButton.Hide();
		musicButton.Hide();
	}

	void OnGameStarted() {
		stageInfo.Hide();
		menuButton.Hide();
		musicButton.Hide();
		GameController.isShieldShow = false;
		musicHandPointer.SetActive(false);

		// Daily challenges use their fixed difficulty, with unknown values shown as Hard; other
		// modes derive the lane from the ball's current height.
		if (GameController.Instance.IsDailyChallenge) {
			switch (GameController.Instance.dailyChallengeData.difficulty) {
				case DailyChallengeDifficulty.Easy:
					UpdateDifficultyArrow(LaneType.Easy);
					break;
				case DailyChallengeDifficulty.Medium:
					UpdateDifficultyArrow(LaneType.Medium);
					break;
				case DailyChallengeDifficulty.Hard:
					UpdateDifficultyArrow(LaneType.Hard);
					break;
				default:
					UpdateDifficultyArrow(LaneType.Hard);
					break;
			}
		} else {
			UpdateDifficultyArrow(LaneCalculator.GetDifficultyForHeight(GameController.Instance.ballController.ball.GetPosition().height, ConfigDatabase.Instance.levelConfig));
		}
	}

	void OnLaneChange(LaneType laneType) {
		UpdateDifficultyArrow(laneType);
	}

	/// <summary>
	/// Returns early for lane types already shown, so the arrow appears only on the first entry
	/// into each type. An unknown type gets the easy label but keeps its own lane colour.
	/// </summary>
	private void UpdateDifficultyArrow(LaneType laneType) {
		if (previousLaneDifficulties.Contains(laneType)) {
			return;
		}

		previousLaneDifficulties.Add(laneType);

		string laneString = string.Empty;
		Color arrowBgColor = Database.Instance.GetColor(LaneCalculator.GetColorForLaneType(laneType));

		switch (laneType) {
			case LaneType.Easy:
				laneString = easyString;
				break;
			case LaneType.Medium:
				laneString = mediumString;
				break;
			case LaneType.Hard:
				laneString = hardString;
				break;
			case LaneType.Bonus:
				laneString = bonusString;
				break;
			default:
				laneString = easyString;
				break;
		}

		difficutlyArrow.ShowDifficulty(laneString, arrowBgColor);

	}

	void OnPlayStatsChanged() {
		Refresh();
	}

	void ReShieldNumber() {
		StartCoroutine(RefreshShieldNumber());
	}

	/// <summary>
	/// With Life above zero it shows the counter with the number. Otherwise it hides the image and
	/// text, leaving the shield object's active state unchanged, and then waits 0.8 seconds before
	/// ending.
	/// </summary>
	IEnumerator RefreshShieldNumber() {
		if (Life > 0){
			shield.gameObject.SetActive(true);
			shield.shieldText.text = Life.ToString();
			shield.shieldImage.gameObject.SetActive(true);
			shield.shieldText.gameObject.SetActive(true);
		}
		else {
			shield.shieldImage.gameObject.SetActive(false);
			shield.shieldText.gameObject.SetActive(false);
			yield return new WaitForSeconds(0.8f);
		}
	}

    public void ButtonPausePressed() {
		GameController.Instance.PauseGame();
	}

	public void ButtonPlayGame() {
		menuButton.Hide();
		musicButton.Hide();
	}

	/// <summary>
	/// Input is disabled first so that nothing reacts during the cover transition. The refund check
	/// runs before the scene change, while Life still holds this stage's value.
	/// </summary>
	public void ButtonReturnToMainMenu() {
		GameController.Instance.inputController.inputEnaled = false;
		ScreenTransition.Instance.Cover(0);
		shieldReturnCoin();
		StartCoroutine(ButtonReturnToMainMenuAfter(ScreenTransition.Instance.transitionTime));
	}

	/// <summary>
	/// Uses unscaled time, so the wait still elapses while the game is paused with a time scale of
	/// zero.
	/// </summary>
	IEnumerator ButtonReturnToMainMenuAfter(float seconds) {
		float startTime = Time.unscaledTime;
		while (Time.unscaledTime < startTime + seconds) {
			yield return null;
		}
		GameController.Instance.ReturnToMainMenu();
	}
	private void shieldReturnCoin()
	{
		// The permanent shield and no selection never refund.
		if (GameController.Instance.shieldSelect == preGameStore.shield3Forever || GameController.Instance.shieldSelect == preGameStore.nil)
		{
			return;
		}
		else
		{
			shieldItem a = shieldItem.GetItem(GameController.Instance.shieldSelect);
			// Coins come back only if no shield was used. For example, an item with life 2 refunds
			// when Life is still 2, but not after one hit leaves Life at 1.
			if (Life == a.life)
			{
				SaveManager.Instance.AddCoinsOutsideOfStage(a.coinNumber);
			}
		}
	}
	public void ButtonMusicSelectPressed() {
		Debug.Log("=============ButtonMusicSelectPressed");
		// When music selection cannot begin, the closed event is raised one frame later by the
		// coroutine. The analytics event is logged in both cases.
		if (!GameController.Instance.BeginMusicSelect()) {
			StartCoroutine(OnClosedEventForSoundCoroutine()); // to not overlap with click sound
		}
		AnalyticsManager.LogEvent("MusicChangedButtonPressed", null);
	}

	public void ButtonShieldSelectPressed() {
		// Opens the pre-game store, dims the background at 0.3, and then tells GameController to
		// enter shield selection.
		GameGuiController.Instance.startPreGameStoreGui();
		GameGuiController.Instance.SetBackground(true,0.3f);
        GameController.Instance.BeginShieldSelect();
	}


	IEnumerator OnClosedEventForSoundCoroutine() {
		yield return null;
		MenuPanel.OnClosedEvent(); // to not overlap with click sound
	}

	/// <summary>
	/// Called through onPlayStatsChanged. It moves the bar to the collected points and refreshes
	/// coins, percentage and colour together.
	/// </summary>
	void Refresh() {
		int currentPoints = GameController.Instance.PlayStats.NumberOfPointsCollected;
		int totalPoints = ConfigDatabase.Instance.pointsConfig.TotalPoints;
		progressBar.SetTotalPointsProgress(currentPoints, totalPoints, true);
		RefreshCoins();
		RefreshPercentageProgress();
		RefreshPercentageColor();
	}

	void RefreshCoins() {
		coinsText.text = SaveManager.Instance.GetTotalCollectedCoins().ToString();
	}

	void RefreshPercentageColor() {
		// Normal stages colour by ball height, daily challenges by their difficulty, and tutorials
		// leave the colour as it was.
		if (GameController.Instance.IsNormalStage) {
			int height = GameController.Instance.ballController.ball.GetPosition().height;
			dailyProgress.SetColor(Database.Instance.GetColor(LaneCalculator.GetColorForHeight(height, ConfigDatabase.Instance.levelConfig)));
		} else if (GameController.Instance.IsDailyChallenge) {
			ColorType colorType = ColorType.TileEasy;
			switch (GameController.Instance.dailyChallengeData.difficulty) {
				case DailyChallengeDifficulty.Easy:
					colorType = ColorType.TileEasy;
					break;
				case DailyChallengeDifficulty.Medium:
					colorType = ColorType.TileMedium;
					break;
				case DailyChallengeDifficulty.Hard:
					colorType = ColorType.TileHard;
					break;
				default:
					colorType = ColorType.TileHard;
					break;
			}

			dailyProgress.SetColor(Database.Instance.GetColor(colorType));
		}
	}

	void RefreshPercentageProgress() {
		dailyProgress.SetProgress(GameController.Instance.PlayStats.progress);
	}

	void ShowStageInfo() {
		// A pending checkpoint shows empty stage info instead of numbers.
		if (GameController.Instance.playStatsController.IsCheckpointAvailable()) {
			stageInfo.ShowEmpty();
		} else if (GameController.Instance.IsNormalStage) {
			int packNumber = GameController.Instance.stageData.levelPackNumber;
			// Converts pack and level to a 1-based stage number. For example, pack 2 with 10
			// stages per pack and level 4 gives 2*10+4+1 = 25.
			int stageNumber = packNumber * ConfigDatabase.Instance.stagesInPack
				+ GameController.Instance.stageData.levelNumber + 1;
			// Attempt number is past tries plus one, so 3 recorded tries show attempt 4.
			int index = SaveManager.Instance.GetLevelProgress(packNumber, GameController.Instance.stageData.levelNumber).tries + 1;
			stageInfo.ShowForStage(packNumber, stageNumber, index);
		} else if (GameController.Instance.IsDailyChallenge) {
			int dailyIndex = SaveManager.Instance.GetDailyChallengeProgress().tries + 1;
			stageInfo.ShowForDaily(dailyIndex);
		} else if (GameController.Instance.IsTutorial) {
			ShowTutorialStageInfo(LanguageManager.Instance.GetTextValue("Tutorial.Title." + GameController.Instance.tutorialData.sectionNumber));
		}
	}

	public void ShowTutorialStageInfo(string message){
		stageInfo.ShowForTutorial (message);
	}

	public void SetTutorialMessage(string message){
		tutorialMessage.message.text = message;
	}

	public void InputOccurred(InputEventType inputType) {
		// Feedback is given only while playing and when the tap indicator setting was on at
		// initialization.
		if (GameController.Instance.state != GameState.Playing || !needTapIndicator) {
			return;
		}

		if (inputType == InputEventType.Jump) {

			float beatTime = GameController.Instance.ballController.BeatTime;
			float jumpTime = GameController.Instance.ballController.JumpTime;
			float epsilon = GameController.Instance.ballController.Epsilon;

			// For example, beat 1.00, jump 1.04 and epsilon 0.05 give 0.04 < 0.05, a green tap; a
			// gap of 0.05 or more gives red.
			bool correct = Mathf.Abs(beatTime - jumpTime) < epsilon;

			Color tapColor = Color.red;
			if (correct) {
				tapColor = Color.green;
			}

			tapCircle.gameObject.SetActive(true);
			Vector3 screenPoint = Input.mousePosition;
			Vector2 point;
			// Converts the pointer's screen position into the canvas's local space using the
			// canvas camera, so the circle lands under the tap.
			RectTransformUtility.ScreenPointToLocalPointInRectangle(canvas.transform as RectTransform, screenPoint, canvas.worldCamera, out point);

			tapCircle.transform.localPosition = point;
			// The second argument is true only for a mistimed jump.
			tapCircle.Play(tapColor, !correct);
		}
	}
}
