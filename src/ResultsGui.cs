/*
 * Drives the results screen shown after a normal stage, a daily challenge or a tutorial section
 * ends, reading the finished run from GameController and saved totals from SaveManager. OnOpened
 * resets the widgets, starts the price request and checkpoint button setup, then branches on the
 * stage kind to set up progress, tips, the next button and the double-coin offer. Button handlers
 * either cover the screen with ScreenTransition and act once the transition time has passed, or go
 * through an internet check, a reward video or a purchase. Callbacks come back into shared fields
 * such as videoRewardType, pendingPurchase and productPrice. Coroutines started here are stopped
 * in OnWillClose.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;

public class ResultsGui : MenuPanel
{
    //---------------------   低级感添加  ---------------//
    public static System.Action<int> onLightUpStarsEvent = (a) => {};
    /// <summary>
    /// Static hook called from AnimateCoins as soon as the coin count-up starts, not when it ends;
    /// it starts as an empty lambda for the same reason as the star hook.
    /// </summary>
    public static System.Action onCoinAnimationFinishedEvent = () => {};

    //-------------------------------------------------//

    public static ResultsGui _instance;

	public SlotmachineGui slotmachineGui;
	public Button restartButton;
	public Button nextButon;
	public Button moreGamesButton;
	public Button rateButton;
	public Button doubleCoinButton;
	public ProgressBar progressBar;
	public DailyProgressPercent dailyProgress;
	public GameObject coinProgress;
	public DailyProgressPercent percentProgress;
	public Text hintText;
	public Text coinsText;
	public Text dubleCoinButtonCoinsText;
	public Image warningToCoinsImage;
	public PackLockedPopup packLockedPopup;
	public ComingSoonPopup comingSoonPopup;
	public NotEnoughCoinsPopup coinPopup;
	
	public Button videoRewardButton;
	public Image videoRewardButtonIcon;
	public Image videoRewardGrayIcon;
	public Image videoRewardButtonBackground;
	public Text purchaseCost;
	
	public Image doubleCoinsButtonIcon;
	public Image doubleCoinsGrayIcon;
	public Image doubleCoinsButtonBackground;
	public Subbuttons doubleCoinSubbuttons;
	/// <summary>
	/// Candidate checkpoint buttons; SetupCheckpointButton uses only one of them, the one held in
	/// checkpointButtonReference.
	/// </summary>
	public CheckpointButtonReferences[] checkpointButtonReferences;
	/// <summary>
	/// Set by the loop in SetupCheckpointButton; it is the last element of
	/// checkpointButtonReferences, and it keeps its earlier value if that array is empty.
	/// </summary>
	private CheckpointButtonReferences checkpointButtonReference;
	public Button checkpointFreeButton;
	
	public CloudSaveIndicator cloudSaveIndicator;
	
	public Button leaderboardButton;

	private ButtonController videoRewardButtonController;
	/// <summary>
	/// Records which reward a pending video is for, so the shared video callback knows whether to
	/// restart from a checkpoint or double the coins.
	/// </summary>
	private VideoRewardType videoRewardType = VideoRewardType.None;

	/// <summary>
	/// Delegate handed to AdvertManager.ShowRewardVideo; OnOpened adds OnVideoFinishedResultEvent
	/// to it.
	/// </summary>
	System.Action<AdvertManager.VideoFinishedResult> onVideoFinishedResultEvent = (a) => {};

	/// <summary>
	/// Computed by SetupNextButton and only recomputed when the pack number is not negative; it is
	/// a field, so it lasts across openings of the panel.
	/// </summary>
	private bool isThisTheLastLevelOfThePack;
	/// <summary>
	/// Pack and level that the next button leads to; -1 until SetupNextButton runs for a normal
	/// stage.
	/// </summary>
	private int nextLevelPack = -1;
	private int nextLevelNumber = -1;
	/// <summary>
	/// Formatted store price of the free-checkpoints product; it stays null until a successful
	/// price reply and is then kept, so RequestItemPrices does not ask again.
	/// </summary>
	private string productPrice;
	/// <summary>
	/// True while a price request is in flight; ButtonPurchaseCheckpointPressed reads it to decide
	/// whether to buy now or queue the purchase.
	/// </summary>
	private bool isPricesDownloading;
	/// <summary>
	/// Purchase queued while prices were downloading; the price callback in RequestItemPrices
	/// starts it.
	/// </summary>
	private Products? pendingPurchase;
    public static string imagePath_s = string.Empty;
    public static bool isshareclose = false;
    private string freeCheckpointsString = string.Empty;
   /// <summary>
   /// Coin price of a checkpoint restart, indexed by stage number (pack * stagesInPack + level).
   /// For example, with 8 stages per pack, pack 1 level 2 gives index 10, a cost of 30. The array
   /// has 27 entries, indices 0 to 26.
   /// </summary>
   public int[] costofcheckpoint = new int[] { 0, 5, 10, 15, 20, 25, 30, 35, 50, 20 ,30 ,40 ,50 ,60 ,70 ,80 ,90 ,100 ,200,200,400,600,600,800,1000 ,1000,2000};
    private enum VideoRewardType { None, DoubleCoin,Checkpoint}
    private void Awake()
    {
        // Exposes the live panel through the static _instance field.
        _instance = this;
    }
    /// <summary>
    /// Runs each time the panel opens. Widgets that only some modes use are hidden first, and each
    /// mode branch then turns on the ones it needs.
    /// </summary>
    public override void OnOpened(Hashtable data) {
        Debug.Log("ResultsGui OnOpened step   fist======----");
        base.OnOpened(data);
        
        SaveManager.Instance.SetBonusRemoveAdsGiven(true);
        SaveManager.Instance.SetRemoveAdsPurchased(true);
        
        GameGuiController.Instance.SetBackground(false, 0);
            Debug.Log("ResultsGui OnOpened step-1");
        hintText.text = "";
        coinsText.text = "" + SaveManager.Instance.GetTotalCollectedCoins();
        Debug.Log("ResultsGui OnOpened step-2");
        doubleCoinButton.gameObject.SetActive(false);
        progressBar.gameObject.SetActive(false);
        dailyProgress.gameObject.SetActive(false);
        percentProgress.gameObject.SetActive(false);
        warningToCoinsImage.gameObject.SetActive(false);
            Debug.Log("ResultsGui OnOpened step-3");
        // The price request and checkpoint button setup run for every mode, before the
        // mode-specific setup.
        RequestItemPrices();
        SetupCheckpointButton();
            Debug.Log("ResultsGui OnOpened step-4");
        // Normal stage: next button, star progress bar, tip, percent progress and double-coin
        // offer.
        if (GameController.Instance.IsNormalStage) {
            SetupNextButton();
            int collectedPoints = GameController.Instance.PlayStats.NumberOfPointsCollected;
            progressBar.gameObject.SetActive(true);
            percentProgress.gameObject.SetActive(true);

            SetupProgressBar(collectedPoints);

            // The lane difficulty at the ball's current height chooses which failure tip ShowTip
            // uses.
            Position rightMostPlatformPos = GameController.Instance.ballController.ball.GetPosition();
            int maxHeight = rightMostPlatformPos.height;
            LaneType laneType = LaneCalculator.GetDifficultyForHeight(maxHeight, ConfigDatabase.Instance.levelConfig);
            ShowTip(GameController.Instance.state == GameState.FinishedSuccess, laneType, collectedPoints);
            SetupNormalProgress();
            SetupDoubleCoinsButton();

            // The rate dialog is offered only after a successful run of level number 7, unless it
            // has been suppressed in the save.
            if (GameController.Instance.state == GameState.FinishedSuccess
                && GameController.Instance.stageData.levelNumber == 7
                && !SaveManager.Instance.IsRateItSuppressed())
            {
                MenuSystem.ShowRateItDialog();
            }
        }
        else if (GameController.Instance.IsDailyChallenge)
        {
            // Daily challenges have no next level, so the next button is hidden and the daily
            // progress widget is shown.
            nextButon.gameObject.SetActive(false);
            dailyProgress.gameObject.SetActive(true);

            SetupDailyProgress();
            SetupDoubleCoinsButton();

            ShowDailyTip(GameController.Instance.state == GameState.FinishedSuccess);
        }
        else if (GameController.Instance.IsTutorial) {
            restartButton.gameObject.SetActive(GameController.Instance.state == GameState.FinishedFailed);
            nextButon.gameObject.SetActive(GameController.Instance.state == GameState.FinishedSuccess);
            ShowTutorialTip(GameController.Instance.state == GameState.FinishedSuccess, GameController.Instance.tutorialData.sectionNumber);

            moreGamesButton.gameObject.SetActive(false);
            coinProgress.SetActive(false);
        }
            Debug.Log("ResultsGui OnOpened step-5");
        
        // Connects the video callback before any reward video can be shown from this panel.
        onVideoFinishedResultEvent += OnVideoFinishedResultEvent;
        
        // Total coins go into a bucket through AnalyticsManager.RoundDown with 100. A bucket of 0
        // logs nothing, a bucket of 1000 or less logs "Get_<bucket>_Coins", and anything larger
        // logs the single "Get_1000plus_Coins" event.
        float totalCoins = AnalyticsManager.RoundDown(SaveManager.Instance.GetTotalCollectedCoins(), 100);
        if (totalCoins > 0)
        {
            if (totalCoins <= 1000)
            {
                AnalyticsManager.CheckedLogEvent("Get_" + totalCoins + "_Coins");
            }
            else
            {
                AnalyticsManager.CheckedLogEvent("Get_1000plus_Coins");
            }        
        }
        Debug.Log("ResultsGui OnOpened step-6");
    }

    void Update () {
    }
    /// <summary>
    /// Starts a cloud sync only when auto-sync is on and shows progress, then success or error, on
    /// the indicator; with auto-sync off the indicator shows error straight away.
    /// </summary>
    private void CloudSaveSynchronize()
    {
        if (SaveManager.Instance.AutoSync == CloudSaveAutoSync.On)
        {
            cloudSaveIndicator.IndicateProgress();
            SaveManager.Instance.Synchronize((success) => {
                // The sync reply can arrive after the panel is destroyed; Unity's overloaded
                // equality makes a destroyed indicator compare equal to null, so the callback
                // stops here.
                if (cloudSaveIndicator == null)
                {
                    return;
                }
                
                if (success)
                {
                    cloudSaveIndicator.IndicateSuccess();
                }
                else
                {
                    cloudSaveIndicator.IndicateError();
                }
            });
        }
        else
        {
            cloudSaveIndicator.IndicateError();
        }
    }

    /// <summary>
    /// Counts in PlayerPrefs how many times the paid checkpoint offer was shown while free
    /// checkpoints were not owned; InitiatePurchase later reports this count as "afterImpressions".
    /// </summary>
    private void IncrementAnalytics()
    {
        if (SaveManager.Instance.IsFreeCheckpointsGranted())
        {
            return;
        }
        // The count persists across sessions under the "Freecheckpoints_Number" key and starts at
        // 0 if absent.
        int appearance = PlayerPrefs.GetInt("Freecheckpoints_Number", 0);
        appearance++;
        PlayerPrefs.SetInt("Freecheckpoints_Number", appearance);
        AnalyticsManager.LogEvent("FreeCheckpointsButtonAppeared");
    }

    /// <summary>
    /// Stops the progress roll-up, coin animation and any delayed restart or navigation started
    /// from this panel.
    /// </summary>
    public override void OnWillClose()
    {
        base.OnWillClose();
        StopAllCoroutines();
    }

	/// <summary>
	/// Asks the store for the free-checkpoints price once; a cached price or the Tizen platform
	/// skips the request.
	/// </summary>
	private void RequestItemPrices()
	{
		if (productPrice != null)
		{
			return;
		}
    
        if (PlatformChecker.PlatformType == PlatformTypes.Tizen)
        {
            return;
        }

		string[] productIds = { Products.FreeCheckpoints.ToString() };

		isPricesDownloading = true;
		// The callback clears isPricesDownloading whether or not the request succeeded, and then
		// runs any purchase queued while waiting.
		PluginManager.Instance.Microtransactions.RequestProductData(productIds, (Microtransactions.ProductDataResult productResult) => {
			Logger.Log("StoreGUI: Prices arrived, success: " + productResult.success);
			isPricesDownloading = false;
			if (productResult.success)
			{
				// If several products come back, the last one's formatted price is the one kept.
				foreach (ProductData productData in productResult.result)
				{
					productPrice = productData.FormattedPrice;          
				}
			}

			if (pendingPurchase != null)
			{
				Logger.Log("StoreGUI: Pending purchase: " + pendingPurchase.ToString());
				InitiatePurchase((Products)pendingPurchase);
			}
		});
	}
	
	private IEnumerator UpdatePrices()
	{
	   while(true)
	   {
		  if (productPrice != null)
		  {
			   purchaseCost.text = freeCheckpointsString +" "+ productPrice;
		  }
		  yield return new WaitForSeconds(1.2f);
	   }
	}

	/// <summary>
	/// Shows the checkpoint button with its coin cost or a free marker when a checkpoint is
	/// available and the run did not succeed, and hides it otherwise. It runs again after each
	/// purchase so the display matches the new free state.
	/// </summary>
	public void SetupCheckpointButton () {
		foreach (CheckpointButtonReferences reference in checkpointButtonReferences) {
        	checkpointButtonReference = reference;
            Debug.Log("==============================    SetupCheckpointButton");
		} 
		
		
		if (checkpointButtonReference != null) {
			Debug.Log("checkpointButtonReference != null");
			checkpointButtonReference.gameObject.SetActive(true);
			// Checkpoint restarts are offered only for runs that did not finish successfully.
			if(GameController.Instance.playStatsController.IsCheckpointAvailable() && GameController.Instance.state != GameState.FinishedSuccess){	
				
				IncrementAnalytics();
			
				checkpointButtonReference.gameObject.SetActive(true);
				// The free-checkpoints purchase button is shown only until that purchase is
				// granted.
				checkpointFreeButton.gameObject.SetActive(!SaveManager.Instance.IsFreeCheckpointsGranted());	
				int levelPack = GameController.Instance.stageData.levelPackNumber;

				// Builds the stage index into costofcheckpoint from the pack and level;
				// ButtonCheckpointPressed uses the same formula, so the displayed cost and the
				// charged cost match.
				int stageNumber = levelPack * ConfigDatabase.Instance.stagesInPack + GameController.Instance.stageData.levelNumber;
				int cost = !SaveManager.Instance.IsFreeCheckpointsGranted() ? costofcheckpoint[stageNumber] : 0;
                Debug.Log("[cost]"+cost+ "SaveManager.Instance.IsFreeCheckpointsGranted() : " + SaveManager.Instance.IsFreeCheckpointsGranted() + "costofcheckpoint[stageNumber] : " + costofcheckpoint[stageNumber]);
                Debug.Log("[IsFreeCheckpointsGranted]" + SaveManager.Instance.IsFreeCheckpointsGranted());
				// A zero cost, from the free grant or the 0 entry at stage 0, shows the free
				// marker instead of a number.
				if(cost == 0)
				{
					checkpointButtonReference.costObject.SetActive(false);
					checkpointButtonReference.freeObject.SetActive(true);
				}
				else
				{
					checkpointButtonReference.costObject.SetActive(true);
					checkpointButtonReference.freeObject.SetActive(false);
					checkpointButtonReference.checkpointCostText.text = cost.ToString();
				}
			}
			else{
				checkpointButtonReference.gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Works out the level after the current one. For example, in a pack with 10 level resources,
	/// level 9 is the last, so the target becomes level 0 of the next pack; level 4 becomes level 5
	/// of the same pack.
	/// </summary>
	private void SetupNextButton(){
		nextLevelPack = GameController.Instance.stageData.levelPackNumber;
		nextLevelNumber = GameController.Instance.stageData.levelNumber;

		if (nextLevelPack >= 0)
		{
			isThisTheLastLevelOfThePack = nextLevelNumber >= Database.Instance.levelPacks[nextLevelPack].levelResources.Length - 1;		
		}

		if(isThisTheLastLevelOfThePack){
			nextLevelPack++;
			nextLevelNumber = 0;
		} else {
			nextLevelNumber++;
		}
		
		// Next is shown if the target level is already unlocked, or if this was the last level of
		// a pack and another pack exists. A locked pack is then handled by ButtonNextLevel with a
		// popup.
		if (SaveManager.Instance.IsLevelUnlcokked(nextLevelPack, nextLevelNumber)
			|| (isThisTheLastLevelOfThePack && nextLevelPack < Database.Instance.levelPacks.Length))
		{
			nextButon.gameObject.SetActive(true);
		}
		else
		{
			nextButon.gameObject.SetActive(false);
		}
	}
	
	private void SetupLeaderboardButton () {
	}
	
	/// <summary>
	/// Offers to double this run's coins through a reward video. The offer appears only if coins
	/// were not already doubled, at least one coin was collected and a video is loaded; otherwise
	/// the button stays hidden from OnOpened.
	/// </summary>
	private void SetupDoubleCoinsButton () {
		if (!GameController.Instance.PlayStats.dailyCoinsDoubled) {
			int dailyCoins = GameController.Instance.PlayStats.NumberOfCoinsCollected;
			
			if (dailyCoins > 0 && AdvertManager.Instance.IsRewardVideoLoaded()) {
				doubleCoinButton.interactable = true;
				doubleCoinButton.gameObject.SetActive(true);
				doubleCoinSubbuttons.Reset();
				doubleCoinSubbuttons.Open();
				
				dubleCoinButtonCoinsText.text = "+" + dailyCoins;
				doubleCoinsButtonIcon.enabled = true;
				doubleCoinsGrayIcon.enabled = false;
				doubleCoinsButtonBackground.color = Database.Instance.GetColor(ColorType.ButtonGreen);
			}
		}
	}
	
	/// <summary>
	/// A successful daily run always shows full progress (1); a failed one shows the run's progress
	/// fraction.
	/// </summary>
	private void SetupDailyProgress () {
        if (GameController.Instance.state == GameState.FinishedSuccess) {
            dailyProgress.SetProgress(1);
        } else {
            dailyProgress.SetProgress(GameController.Instance.PlayStats.progress);
        }
	}
	
	/// <summary>
	/// Percent progress is coloured by the lane colour at the ball's current height.
	/// </summary>
	private void SetupNormalProgress () {
		percentProgress.SetProgress(GameController.Instance.PlayStats.progress);
		
		Position rightMostPlatformPos = GameController.Instance.ballController.ball.GetPosition();
		int maxHeight = rightMostPlatformPos.height;
		percentProgress.SetColor(Database.Instance.GetColor(LaneCalculator.GetColorForHeight(maxHeight, ConfigDatabase.Instance.levelConfig)));
	}
	
	/// <summary>
	/// Puts the easy, medium and hard star marks on the bar as fractions of TotalPoints, then
	/// animates the fill up to the points collected.
	/// </summary>
	private void SetupProgressBar (int pointsCollected) {
		progressBar.SetStarValue(0, ConfigDatabase.Instance.pointsConfig.easyPoints, ConfigDatabase.Instance.pointsConfig.TotalPoints);
		progressBar.SetStarValue(1, ConfigDatabase.Instance.pointsConfig.mediumPoints, ConfigDatabase.Instance.pointsConfig.TotalPoints);
		progressBar.SetStarValue(2, ConfigDatabase.Instance.pointsConfig.hardPoints, ConfigDatabase.Instance.pointsConfig.TotalPoints);

        progressBar.onLightUpStarsEvent = onLightUpStarsEvent;

		// Started as a coroutine so the fill animates over frames; OnWillClose stops it.
		StartCoroutine(RollUpProgressBar(pointsCollected));
	}
	
	/// <summary>
	/// Steps the bar from 0 up to pointsCollected inclusive, one point every 0.04 s. For example,
	/// 50 points take 51 updates, about 2.04 s. The success flag is passed each step.
	/// </summary>
	private IEnumerator RollUpProgressBar (int pointsCollected) {
        int totalPoints = ConfigDatabase.Instance.pointsConfig.TotalPoints;

        int currentProgress = 0;

        while (currentProgress <= pointsCollected) {
            yield return new WaitForSeconds(0.04f);
            progressBar.SetTotalPointsProgress(currentProgress, totalPoints,
                GameController.Instance.state == GameState.FinishedSuccess);
            currentProgress++;
        }
	}
	
    /// <summary>
    /// Picks a random localized tip for a daily run. Unity's integer Random.Range excludes its
    /// upper bound, so a config number of 5 gives suffixes 1 to 5. On Tizen a ".TV" variant of the
    /// key is used when the language data has one.
    /// </summary>
    private void ShowDailyTip(bool success) {

        if (success) {
            String key = ConfigDatabase.Instance.tipsConfig.dailyFinished.key + "." + 
                UnityEngine.Random.Range(1, ConfigDatabase.Instance.tipsConfig.dailyFinished.number + 1);
            if (PlatformChecker.PlatformType == PlatformTypes.Tizen && LanguageManager.Instance.HasKey(key + ".TV")) {
                key += ".TV";
            }
            hintText.text = LanguageManager.Instance.GetTextValue(key);
        } else {
            String key = ConfigDatabase.Instance.tipsConfig.diedOnDaily.key + "." + 
                UnityEngine.Random.Range(1, ConfigDatabase.Instance.tipsConfig.diedOnDaily.number + 1);
            if (PlatformChecker.PlatformType == PlatformTypes.Tizen && LanguageManager.Instance.HasKey(key + ".TV")) {
                key += ".TV";
            }
            hintText.text = LanguageManager.Instance.GetTextValue(key);
        }
    }

    /// <summary>
    /// Tutorial tips are keyed by section number, with no random suffix; the same Tizen ".TV"
    /// substitution applies.
    /// </summary>
    private void ShowTutorialTip(bool success, int section) {
        if (success) {
            String key = "Tutorial.Tip.Finished." + section;
            if (PlatformChecker.PlatformType == PlatformTypes.Tizen && LanguageManager.Instance.HasKey(key + ".TV")) {
                key += ".TV";
            }
            hintText.text = LanguageManager.Instance.GetTextValue(key);
        } else {
            String key = "Tutorial.Tip.Died." + section;
            if (PlatformChecker.PlatformType == PlatformTypes.Tizen && LanguageManager.Instance.HasKey(key + ".TV")) {
                key += ".TV";
            }
            hintText.text = LanguageManager.Instance.GetTextValue(key);
        }
    }
    
    /// <summary>
    /// A successful run gives a random stage-finished tip if the points reach the easy star
    /// threshold, and a fixed no-star tip otherwise. A failure picks from the hard-lane pool when
    /// the ball died on a Hard lane, and from the general pool on any other lane.
    /// </summary>
    private void ShowTip (bool success, LaneType difficulty, int points) {
        if (success) {
			if (points >= ConfigDatabase.Instance.pointsConfig.easyPoints) {
	            String key = ConfigDatabase.Instance.tipsConfig.stageFinished.key + "." + 
	                UnityEngine.Random.Range(1, ConfigDatabase.Instance.tipsConfig.stageFinished.number + 1);
	            if (PlatformChecker.PlatformType == PlatformTypes.Tizen && LanguageManager.Instance.HasKey(key + ".TV")) {
	                key += ".TV";
	            }
	            hintText.text = LanguageManager.Instance.GetTextValue(key);
			} else {
				hintText.text = LanguageManager.Instance.GetTextValue("Tip.StageFinished.WithoutStar");
			}
        } else {
            if (difficulty == LaneType.Hard) {
                String key = ConfigDatabase.Instance.tipsConfig.diedOnHard.key + "." + 
                    UnityEngine.Random.Range(1, ConfigDatabase.Instance.tipsConfig.diedOnHard.number + 1);
                if (PlatformChecker.PlatformType == PlatformTypes.Tizen && LanguageManager.Instance.HasKey(key + ".TV")) {
                    key += ".TV";
                }
                hintText.text = LanguageManager.Instance.GetTextValue(key);
            } else {
                String key = ConfigDatabase.Instance.tipsConfig.diedElsewhere.key + "." + 
                    UnityEngine.Random.Range(1, ConfigDatabase.Instance.tipsConfig.diedElsewhere.number + 1);
                if (PlatformChecker.PlatformType == PlatformTypes.Tizen && LanguageManager.Instance.HasKey(key + ".TV")) {
                    key += ".TV";
                }
                hintText.text = LanguageManager.Instance.GetTextValue(key);
            }
        }
    }

    
    /// <summary>
    /// Covers the screen, then restarts from the beginning after the transition time so the restart
    /// happens behind the cover.
    /// </summary>
    public void ButtonRestartGame()
    {
        GameController.isShieldShow = true;
        ScreenTransition.Instance.Cover(0);
        StartCoroutine(RestartGameAfter(ScreenTransition.Instance.transitionTime, false));
    }

    /// <summary>
    /// Shared delayed restart; fromCheckpoint true resumes from the last checkpoint and is used by
    /// both the coin and the video checkpoint paths.
    /// </summary>
    private IEnumerator RestartGameAfter(float seconds, bool fromCheckpoint)
    {
        yield return new WaitForSeconds(seconds);
        GameController.Instance.RestartGame(fromCheckpoint);
    }

	/// <summary>
	/// For normal stages, a target pack past the last existing pack opens the coming-soon popup,
	/// and a locked pack opens the pack-locked popup with the star requirement and the player's
	/// stars. Otherwise it covers the screen and advances. Tutorial and daily runs always advance.
	/// </summary>
	public void ButtonNextLevel() {
		GameController.isShieldShow = true;
		if (GameController.Instance.IsNormalStage) {			
            if (nextLevelPack >= Database.Instance.levelPacks.Length) {
                Hashtable data = new Hashtable();
                data.Add("stars", ConfigDatabase.Instance.progressConfig.levelpackRequirements[nextLevelPack]);
                data.Add("collectedStars", SaveManager.Instance.GetTotalCollectedStars());

                menuSystem.popupLayer.OpenPanel(comingSoonPopup, data);
            } else {
                
                bool isLevelPackUnlocked = SaveManager.Instance.IsLevelPackUnlocked(nextLevelPack);
                if (isLevelPackUnlocked) {
                    ScreenTransition.Instance.Cover(0);
                    
                    StartCoroutine(NextLevelAfter(ScreenTransition.Instance.transitionTime));
                } else {
                    Hashtable data = new Hashtable();
                    data.Add("stars", ConfigDatabase.Instance.progressConfig.levelpackRequirements[nextLevelPack]);
                    data.Add("collectedStars", SaveManager.Instance.GetTotalCollectedStars());
                    data.Add("levelPackNumber", nextLevelPack);
                
                    menuSystem.popupLayer.OpenPanel(packLockedPopup, data);
                }
            }
		} else {
			ScreenTransition.Instance.Cover(0);
			StartCoroutine(NextLevelAfter(ScreenTransition.Instance.transitionTime));
		}
    }

    /// <summary>
    /// Waits out the cover transition before GameController moves to the next level.
    /// </summary>
    private IEnumerator NextLevelAfter(float seconds) {
        yield return new WaitForSeconds(seconds);
        GameController.Instance.NextLevel();
    }

	/// <summary>
	/// Covers the screen, then returns to the main menu after the transition time.
	/// </summary>
	public void ButtonReturnToMainMenu () {
		ScreenTransition.Instance.Cover(0);
		StartCoroutine(ButtonReturnToMainMenuAfter(ScreenTransition.Instance.transitionTime));
	}

    private IEnumerator ButtonReturnToMainMenuAfter(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        GameController.Instance.ReturnToMainMenu();
    }

	/// <summary>
	/// Opens the slot machine over this panel with a dimmed background, then logs the press with
	/// the stage, tries, progress percent and coin total, each bucketed through
	/// AnalyticsManager.RoundDown.
	/// </summary>
	public void ButtonSlotMachine () {

        Hashtable data = new Hashtable(1);

		MenuSystem.guiLayer.OpenPanel(slotmachineGui, data);
			
		GameGuiController.Instance.SetBackground(true, 0.3f);
		
		Dictionary<string, String> parameters = new Dictionary<string, String>();
		
		string stg = "";
		
		string tries = "";
		
		if (GameController.Instance.IsNormalStage) {
			int levelPack = GameController.Instance.stageData.levelPackNumber;
			// Unlike the checkpoint cost index, this stage number is 1-based. For example, with 8
			// stages per pack, pack 1 level 2 reports stage "11".
			int stage = levelPack * ConfigDatabase.Instance.stagesInPack + GameController.Instance.stageData.levelNumber + 1;
			stg = "" + stage;
			
			int totalTries = AnalyticsManager.RoundDown(SaveManager.Instance.GetLevelProgress(levelPack, GameController.Instance.stageData.levelNumber).tries, 10);
			
			tries = "" + totalTries;
		} else if (GameController.Instance.IsDailyChallenge) {
			stg = "dailyChallenge";
			
			int dailyTries = AnalyticsManager.RoundDown(SaveManager.Instance.GetDailyChallengeProgress().tries, 10);
			
			tries = "" + dailyTries;
		} else if (GameController.Instance.IsTutorial) {
			stg = "" + GameController.Instance.tutorialData.sectionNumber;
			tries = "tutorial";
		}
		
		parameters.Add("stage", stg);
		parameters.Add("tries", tries);
		
		// Progress is a fraction; ×100 and rounding gives a whole percent, such as 0.734 becoming
		// 73, before bucketing by 10.
		int levelProgress = Mathf.RoundToInt(GameController.Instance.PlayStats.progress * 100);
		
		parameters.Add("percent", AnalyticsManager.RoundDown(levelProgress, 10) + "");
		
		parameters.Add("totalCoins", AnalyticsManager.RoundDown(SaveManager.Instance.GetTotalCollectedCoins(), 10) + "");
		
		AnalyticsManager.LogEvent("SlotmachineResultsPressed", parameters);
	}
	
	/// <summary>
	/// Returns at once if coins were already doubled this run. Otherwise it checks connectivity
	/// under a waiting blocker, then shows the reward video or, if none is loaded, only requests a
	/// load, so the player has to press again.
	/// </summary>
	public void ButtonDoubleCoins () {
		if (GameController.Instance.PlayStats.dailyCoinsDoubled) {
			return;
		}
		
		WaitingBlocker.Instance.ShowWaitingBlocker();
		
		InternetChecker.Instance.IsConnected((bool connected) => {
			WaitingBlocker.Instance.HideWaitingBlocker();

			// videoRewardType is set before the video starts so the shared callback credits the
			// double-coin reward.
			if (connected) {
				if (AdvertManager.Instance.IsRewardVideoLoaded()) {
					videoRewardType = VideoRewardType.DoubleCoin;
					AdvertManager.Instance.ShowRewardVideo(onVideoFinishedResultEvent);
				} else {
					AdvertManager.Instance.LoadRewardVideo(null);
				}		
			} else {
				MenuSystem.ShowNoConnectionDialog();
				AnalyticsManager.LogEvent("NoInternetConnection");
			}
		});
		
		// This press event is logged after the connectivity check has been requested, whatever the
		// connection result turns out to be.
		Dictionary<string, String> parameters = new Dictionary<string, String>();
		
		parameters.Add("coins", GameController.Instance.PlayStats.NumberOfCoinsCollected + "");
		parameters.Add("totalCoins", AnalyticsManager.RoundDown(SaveManager.Instance.GetTotalCollectedCoins(), 10) + "");
		
		AnalyticsManager.LogEvent("DoubleCoinPressed", parameters);
	}

	/// <summary>
	/// Same connectivity and video flow as the double-coin button, but for a checkpoint restart.
	/// The video button is greyed and disabled while the video plays.
	/// </summary>
	public void ButtonCheckpointRewardVideo () {
		WaitingBlocker.Instance.ShowWaitingBlocker();
		
		InternetChecker.Instance.IsConnected((bool connected) => {
			WaitingBlocker.Instance.HideWaitingBlocker();

			if (connected) {
				if (AdvertManager.Instance.IsRewardVideoLoaded()) {
					videoRewardButtonIcon.gameObject.SetActive(false);
					videoRewardGrayIcon.gameObject.SetActive(true);
					videoRewardButton.interactable = false;
					
					videoRewardType = VideoRewardType.Checkpoint;
					AdvertManager.Instance.ShowRewardVideo(onVideoFinishedResultEvent);
				} else {
					AdvertManager.Instance.LoadRewardVideo(null);
				}		
			} else {
				MenuSystem.ShowNoConnectionDialog();
				AnalyticsManager.LogEvent("NoInternetConnection");
			}
		});
		
		AnalyticsManager.LogEvent("VideoCheckpointPressed");
	}
	
	/// <summary>
	/// Buys the "FreePoint" item through InteractiveManager. Failure only refreshes the checkpoint
	/// button; success stores a PlayerPrefs flag, applies the rewards and then refreshes the button
	/// so it shows the free marker.
	/// </summary>
	public void ButtonFreePoint () {
		InteractiveManager.Instance.purchase("FreePoint", delegate(bool _isSucess) {
			if (!_isSucess)
			{
				Debug.Log("Purchase-FreePoint-err!!");
				SetupCheckpointButton();
				return;
			}
			
			PlayerPrefs.SetInt(InteractiveManager.Instance.playerPrefsAdd("FreePoint"),1);
			checkpointFreeButton.gameObject.SetActive(false);
			BuyFreePointSuccess();
			SetupCheckpointButton();
		});
	}
	
	/// <summary>
	/// Applies the free-point purchase: it stores the shield and free-points flags in the save and
	/// shows a confirmation popup. The first purchase only also grants and selects a character,
	/// guarded by the "firstBuy" save key.
	/// </summary>
	private void BuyFreePointSuccess()
	{
		 SaveManager.Instance.SetValuesAndKey("shieldForever","purchased");
		SaveManager.Instance.SetFreePoints(true);
		if(!SaveManager.Instance.GetValueFromKey("firstBuy", "").Equals("geted"))
		{
			CharacterId characterId = CharacterId.Smurf;
			SaveManager.Instance.AddOwnedCharacter(characterId);
			SaveManager.Instance.SetUsedCharacter(characterId);
			Debug.Log("add player");
			SaveManager.Instance.SetValuesAndKey("firstBuy", "geted");
		}
		string title = "购买成功，可免费在检查点复活！";
		string buttonOkText = LanguageManager.Instance.GetTextValue("Popup.Generic.Ok");
		MenuSystem.ShowPopupMessage(MessagePopup.IconType.Info, title, 1, new Color[]{Database.Instance.GetColor(ColorType.ButtonGreen)}, new string[]{buttonOkText}, (int index) => {
			MenuSystem.popupLayer.CloseCurrent();
		});
		checkpointFreeButton.gameObject.SetActive(false);
		SetupCheckpointButton();
	}

	/// <summary>
	/// Shared result handler for every reward video shown from this panel. It always asks for the
	/// next video to load. It then acts on videoRewardType for completed videos and logs failure
	/// analytics for the others.
	/// </summary>
	private void OnVideoFinishedResultEvent(AdvertManager.VideoFinishedResult res) {
		AdvertManager.Instance.LoadRewardVideo(null);

		if (res == AdvertManager.VideoFinishedResult.Completed) {
			switch (videoRewardType) {
			// With no reward pending, it returns before the log and reset below.
			case VideoRewardType.None:
				return;	
			// Completed checkpoint video: covers the screen and restarts from the checkpoint with
			// no coin cost.
			case VideoRewardType.Checkpoint: {
				ScreenTransition.Instance.Cover(0);
				StartCoroutine(RestartGameAfter(ScreenTransition.Instance.transitionTime, true));
				AnalyticsManager.LogEvent("CheckpointVideoSuccess");
				break;
			}
			case VideoRewardType.DoubleCoin: {
					// get coins
					int dailyCoins = GameController.Instance.PlayStats.NumberOfCoinsCollected; 
					int beforeRewardVideoCoins = SaveManager.Instance.GetTotalCollectedCoins();
					
					// The count-up goes from the saved total to the total plus this run's coins
					// over 1 s, while the coins themselves are added to the save in the next step.
					StartCoroutine(AnimateCoins(1, beforeRewardVideoCoins, beforeRewardVideoCoins + dailyCoins));
					
					SaveManager.Instance.AddCoinsOutsideOfStage(dailyCoins);
					
					doubleCoinButton.interactable = false;
					
					doubleCoinsButtonIcon.enabled = false;
					doubleCoinsGrayIcon.enabled = true;
					doubleCoinsButtonBackground.color = Database.Instance.GetColor(ColorType.ButtonGray);
					
					// disable button
					GameController.Instance.PlayStats.dailyCoinsDoubled = true;
					doubleCoinButton.interactable = false;
					
					// analytics
					Dictionary<string, String> parameters = new Dictionary<string, String>();
					
					parameters.Add("coins", GameController.Instance.PlayStats.NumberOfCoinsCollected + "");
					parameters.Add("totalCoins", AnalyticsManager.RoundDown(SaveManager.Instance.GetTotalCollectedCoins(), 10) + "");
					
					AnalyticsManager.LogEvent("DoubleCoinSuccess", parameters);
					
					PluginManager.Instance.Analytics.IncrementEvent(GooglePlayEvents.DoubleCoinSucceeded.ToString(), dailyCoins);
					
					// Pushes the new coin total to cloud save when auto-sync is on.
					CloudSaveSynchronize();
			}
				break;
			}

			// Clearing the type afterwards means a later result cannot grant the same reward
			// twice.
			Logger.Log("FyberAdProvider OnVideoFinishedResultEvent: Completed, videoRewardType: " + videoRewardType.ToString());

			// reset type
			videoRewardType = VideoRewardType.None;
		} else {
			// Dismissed or failed video: ButtonController.onClickEvent is raised with false before
			// the failure is logged per reward type.
			ButtonController.onClickEvent(false);

			switch (videoRewardType) {
			case VideoRewardType.None:
				return;
			case VideoRewardType.Checkpoint:
				AnalyticsManager.LogEvent("CheckpointVideoFailed");
			break;	
			case VideoRewardType.DoubleCoin: {
					Dictionary<string, String> parameters = new Dictionary<string, String>();
				
					parameters.Add("coins", GameController.Instance.PlayStats.NumberOfCoinsCollected + "");
					parameters.Add("totalCoins", AnalyticsManager.RoundDown(SaveManager.Instance.GetTotalCollectedCoins(), 10) + "");
					
					AnalyticsManager.LogEvent("DoubleCoinFailed", parameters);
			}
				break;
			}

			Logger.Log("FyberAdProvider OnVideoFinishedResultEvent: Dismissed, videoRewardType: " + videoRewardType.ToString());
		}
	}
	
	/// <summary>
	/// Counts the coin label up from coin to maxCoin over animTime seconds while the double-coin
	/// button shows what remains. For example, 200 to 250 at the halfway point shows 225 and "+25".
	/// It then closes the sub-buttons.
	/// </summary>
	private IEnumerator AnimateCoins(float animTime, int coin, int maxCoin) {
        // The hook fires when the animation starts, before the first frame.
        onCoinAnimationFinishedEvent();

		warningToCoinsImage.gameObject.SetActive(true);
		
		// Skipping one frame before reading Time.time makes the animation start on the next frame.
		yield return null;
		
		float startTime = Time.time;
		float endTime = startTime + animTime;
		while (true) {
			yield return null;
			
			// InverseLerp clamps t to 0..1, so coins reaches maxCoin exactly once Time.time passes
			// endTime, and that ends the loop.
			float t = Mathf.InverseLerp(startTime, endTime, Time.time);
			float coins = Mathf.Lerp(coin, maxCoin, t);
			int currentCoins = Mathf.FloorToInt(coins);
			
			coinsText.text = currentCoins.ToString();
			dubleCoinButtonCoinsText.text = "+" + (maxCoin - currentCoins);
			
			if (coins >= maxCoin) {
				break;
			}
		}

		// Sets the exact final value, since the floor inside the loop could leave the label one
		// short.
		coinsText.text = maxCoin.ToString();

		doubleCoinSubbuttons.Close();
	}

	/// <summary>
	/// Charges the coin cost for the current stage, or 0 once free checkpoints are granted, and
	/// restarts from the checkpoint. If the player is short, it opens the not-enough-coins popup
	/// with the shortfall instead.
	/// </summary>
	public void ButtonCheckpointPressed () {
		
		int lastCheckpoint = GameController.Instance.playStatsController.lastCheckpoint.lastCheckpointValue;
		int coins = SaveManager.Instance.GetTotalCollectedCoins();
		int levelPack = GameController.Instance.stageData.levelPackNumber;
		int stageNumber = levelPack * ConfigDatabase.Instance.stagesInPack + GameController.Instance.stageData.levelNumber;
		int cost = !SaveManager.Instance.IsFreeCheckpointsGranted() ? costofcheckpoint[stageNumber] : 0;

		bool isCheckpointAvailable = GameController.Instance.playStatsController.IsCheckpointAvailable() && GameController.Instance.state != GameState.FinishedSuccess;
		// A cost of 0 always passes, so free checkpoints never open the popup.
		if (coins >= cost) {
			SaveManager.Instance.ReduceCoins(cost);

			ScreenTransition.Instance.Cover(0);
			StartCoroutine(RestartGameAfter(ScreenTransition.Instance.transitionTime, true));
			PluginManager.Instance.Analytics.IncrementEvent(GooglePlayEvents.CheckpointUsed.ToString(), cost);
		} else {
			// Here coins is below cost, so this is cost minus coins. For example, 12 coins against
			// a cost of 30 gives 18.
			int differenceNumber = Mathf.Abs(coins - cost);

			Hashtable data = new Hashtable();
			data.Add("difference", differenceNumber);
            data.Add("Something", "在该复活点复活");
			data.Add("EnableBackground", true);

			MenuSystem.popupLayer.OpenPanel(coinPopup, data);
		}
	}
	
	/// <summary>
	/// Checks connectivity, then buys free checkpoints. If prices are still downloading, the
	/// purchase is queued in pendingPurchase behind a waiting blocker, and RequestItemPrices's
	/// callback starts it.
	/// </summary>
	public void ButtonPurchaseCheckpointPressed () {
		WaitingBlocker.Instance.ShowWaitingBlocker();
		InternetChecker.Instance.IsConnected((bool connected) => {
			WaitingBlocker.Instance.HideWaitingBlocker();

			if (connected) {
				if (isPricesDownloading) {
					pendingPurchase = Products.FreeCheckpoints;
					WaitingBlocker.Instance.ShowWaitingBlocker();
				} else {
					InitiatePurchase(Products.FreeCheckpoints);
				}
			} else {
				MenuSystem.ShowNoConnectionDialog();
				AnalyticsManager.LogEvent("NoInternetConnection");
			}
		});
	}
	
	/// <summary>
	/// Runs a store purchase behind a waiting blocker. Success grants free checkpoints and the
	/// remove-ads bonus, refreshes the checkpoint button so its cost turns free, and logs the
	/// bucketed impression count. Failure shows a localized alert and logs the store error.
	/// </summary>
	private void InitiatePurchase (Products product) {
		WaitingBlocker.Instance.ShowWaitingBlocker();
		PluginManager.Instance.Microtransactions.BuyProduct(product.ToString(), false, (Microtransactions.BuyProductResult buyResult) => {
			WaitingBlocker.Instance.HideWaitingBlocker();
			if (buyResult.success) {			
				SaveManager.Instance.SetFreeCheckpoints(true);
				SaveManager.Instance.SetBonusRemoveAdsGiven(true);
				SetupCheckpointButton();
				
				int appearance = AnalyticsManager.RoundDown(PlayerPrefs.GetInt("Freecheckpoints_Number", 0), 10);
				AnalyticsManager.LogEvent("FreeCheckpointsBought", "afterImpressions", appearance + "");
				AnalyticsManager.LogEvent("InAppSucceeded_" + product);
			} else {
				String message = LanguageManager.Instance.GetTextValue("Popup.Purchase.Failed");
	            // On Tizen the raw store error is appended to the failure message.
	            if (PlatformChecker.PlatformType == PlatformTypes.Tizen)
	            {
	                message = message + "\n" + buyResult.error;
	            }
				MenuSystem.ShowPopupMessage(MessagePopup.IconType.Alert, message, 1, new Color[] { Color.green }, new String[] { LanguageManager.Instance.GetTextValue("Popup.Generic.Ok") }, (int button) => {
					MenuSystem.popupLayer.CloseCurrent();
				});
				
				AnalyticsManager.LogEvent("InAppFailed_" + product, "error", buyResult.error);
			}
		});		
	}
}
