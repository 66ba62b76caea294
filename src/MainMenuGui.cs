/*
 * Drives the main menu: spawns a logo shortly after start and refreshes the daily-challenge
 * percentage and countdown labels every frame. The daily-challenge and play paths fully open only
 * once the tutorial is completed or on Windows; otherwise play covers the screen and loads the
 * current tutorial section. The daily challenge opens difficulty selection while today's
 * difficulty is unknown, and otherwise loads the level scene with today's data. Showing the
 * more-games view removes the back button from input and blocks exit until half a second after the
 * view hides.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class MainMenuGui : MenuPanel
{
    //private
    private GameObject mainMenuLogo;
    /// <summary>
    /// Set while the more-games view is shown; ButtonExitPressed ignores presses while it is true.
    /// </summary>
    private bool moreGamesActive;
    private bool applicationQuit;

    public static bool isshowad = false;
    public static bool isdaily = false;
	private bool insertShow = false;
	/// <summary>
	/// Countdown in seconds for ShowInsert, reset to 15 together with insertShow on every OnOpened.
	/// </summary>
	private float insertLastTime = 15f;

    //reference
    public DifficutlySelectGui difficultySelectGui;
    public GameObject mainMenuLogoPrefab;
    public Transform logoSpawner;
    public Text dailyPercentText;
    public Text dailyCountdownText;
    public CanvasGroup dailyChallangeButton;
    public Image dailyChallangeColor;
    public MenuPanel levelSelectPanel;
    public BackButtonController backButton;
    public GameObject particleSystem;

	[Tooltip("AlexAdd")]
	public GameObject oppoMoreGameButton;

	void Awake()
	{
	}


    // Use this for initialization
    void Start()
    {
        // The logo is created inactive under logoSpawner with unit scale and zero local position,
        // and SpawnLogoAfter reveals it 0.1 seconds later.
        mainMenuLogo = Instantiate(mainMenuLogoPrefab);
        mainMenuLogo.transform.SetParent(logoSpawner);
        mainMenuLogo.transform.localScale = Vector3.one;
        mainMenuLogo.transform.localPosition = Vector3.zero;
        mainMenuLogo.SetActive(false);

        StartCoroutine(SpawnLogoAfter(0.1f));

		StartCoroutine(delayBudan());
    }

    void OnDestroy()
    {
    }

	void OnGUI() {

	}

    void OnApplicationQuit()
    {
        applicationQuit = true;
    }

    public override void OnOpened(Hashtable data)
    {
        base.OnOpened(data);

        StartCoroutine(CountDownCoroutine());
        SetupDailyChallengeButton();

        insertLastTime = 15f;
        insertShow = false;

        Debug.Log("TTTTTTTTTTTT");
        // The more-games button is switched on only for one specific channel ID and is not
        // switched off anywhere in this class.
        if (!string.IsNullOrEmpty(InteractiveManager.Instance.GetChannelID()) && InteractiveManager.Instance.GetChannelID() == "oppo")
        {
            oppoMoreGameButton.SetActive(true);
        }
    }

	IEnumerator delayBudan(){
		// Yielding a plain integer to a Unity coroutine resumes on the next frame.
		yield return 30;
		Debug.Log("##################################################################################");
		Debug.Log ("ifLogin : " + InteractiveManager.isLogin);
		// Calls BuDan_1 only when logged in with a non-empty buDanId, then clears buDanId so a
		// later run skips the call unless it is set again.
		if (InteractiveManager.isLogin == true&&InteractiveManager.buDanId!=string.Empty) {
			Debug.Log ("############################# 执行补单");
			InteractiveManager.Instance.BuDan_1 ();
			InteractiveManager.buDanId = string.Empty;
		}
	}
 

	// Update is called once per frame
	void Update ()
	{
	}



	void ShowInsert(){
		insertLastTime -= Time.deltaTime;
		if(!insertShow && insertLastTime < 0)
		{
			insertShow = true;
		}
	}

    private void SetupDailyChallengeButton()
    {
        // Same condition as ButtonPlayPressed; when it fails the button is dimmed to half alpha,
        // made non-interactable, turned grey and its particle effect is turned off.
        if (SaveManager.Instance.IsTutorialCompleted() || PlatformChecker.PlatformType == PlatformTypes.Windows)
        {
            dailyChallangeButton.interactable = true;
            dailyChallangeButton.alpha = 1;
            dailyChallangeColor.color = Database.Instance.GetColor(ColorType.ButtonYellow);
            particleSystem.SetActive(true);
        }
        else
        {
            dailyChallangeButton.interactable = false;
            dailyChallangeButton.alpha = 0.5f;
            dailyChallangeColor.color = Database.Instance.GetColor(ColorType.ButtonGray);
            particleSystem.SetActive(false);
        }
    }

    /// <summary>
    /// Refreshes both daily labels once per frame with no exit condition, ending only when the
    /// coroutine is stopped or the object is disabled or destroyed.
    /// </summary>
    private IEnumerator CountDownCoroutine()
    {
        while (true)
        {
            int percentage = SaveManager.Instance.GetDailyChallengePercentage();
            dailyPercentText.text = percentage + "%";

            dailyCountdownText.text = DailyEventController.Instance.GetNextDayFormattedCountdown();
            yield return null;
        }
    }

    private IEnumerator SpawnLogoAfter(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        mainMenuLogo.SetActive(true);
    }

    public void ButtonEditorPressed()
    {
        SceneLoader.LoadLevel(SceneLoader.EditorScene);
    }

    public void ButtonExitPressed()
    {
        // Exit is ignored while the more-games view is shown, including the half second
        // HideMoreGames waits after it hides.
        if (moreGamesActive)
        {
            return;
        }

        InteractiveManager.Instance.Exit();
    }

    public void ButtonDailyChallengePressed()
    {
        AnalyticsManager.LogEvent("DailyChallengePressed");
        DailyChallengeData dData = DailyEventController.Instance.GetDailyChallengeDataForToday();
        // An Unknown difficulty for today leads to the difficulty selection panel; any other value
        // starts the challenge directly.
        if (dData.difficulty == DailyChallengeDifficulty.Unknown)
        {
            SelectDailyChallengeDifficulty();
        }
        else
        {
            BeginDailyChallenge(dData);
        }
    }

    private void SelectDailyChallengeDifficulty()
    {
        MenuSystem.guiLayer.OpenPanel(difficultySelectGui);
    }

    private void BeginDailyChallenge(DailyChallengeData dailyChallengeData)
    {
        ScreenTransition.Instance.Cover(0);
        StartCoroutine(LoadLevelAfter(dailyChallengeData, ScreenTransition.Instance.transitionTime));
    }

    private IEnumerator LoadLevelAfter(DailyChallengeData dailyChallengeData, float seconds)
    {

        yield return new WaitForSeconds(seconds);
        Hashtable data = new Hashtable();
        data["dailyChallenge"] = dailyChallengeData;

        // Uses the LoadLevel overload with an extra true argument, and passes the challenge data
        // under the "dailyChallenge" key.
        SceneLoader.LoadLevel(SceneLoader.FirstLevelScene, true, data);
    }

    private void OnHideMoreGames()
    {
        // Fires MenuPanel's static closed event and notifies ButtonController with false before
        // restoring input after a delay.
        OnClosedEvent();
        StartCoroutine(HideMoreGames());
        ButtonController.onClickEvent(false);
    }

    private IEnumerator HideMoreGames()
    {
        // Until the half second passes, moreGamesActive stays set and the back button stays
        // unregistered, so exit presses in that window are still ignored.
        yield return new WaitForSeconds(0.5f);
        moreGamesActive = false;
        InputController.Instance.AddInputListener(backButton);
    }

    private void OnShowMoreGames()
    {
        // The back button is removed as an input listener while the view is shown; HideMoreGames
        // adds it back.
        InputController.Instance.RemoveInputListener(backButton);
        WaitingBlocker.Instance.HideWaitingBlocker();
        ButtonController.onClickEvent(false);
        moreGamesActive = true;
    }

    public void ButtonPlayPressed()
    {
        if (SaveManager.Instance.IsTutorialCompleted() || PlatformChecker.PlatformType == PlatformTypes.Windows)
        {
            ButtonOpenScreen(this.levelSelectPanel);
        }
        else
        {
            ScreenTransition.Instance.Cover(0);
            StartCoroutine(LoadTutorialAfter(ScreenTransition.Instance.transitionTime));
        }
        AnalyticsManager.LogEvent("PlayPressed");
    }

    public void MoreGamesButton()
    {
    }
    public void ButtonGooglePlayPressed()
    {
    }
    public void AnimationOfferWallOpen()
    {
    }
    public void AnimationOfferWallHide()
    {
    }

    private IEnumerator LoadTutorialAfter(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        // The section comes from SaveManager, given the configured first and last section numbers,
        // and the resource name is "tutorial" plus that number, so section 3 loads "tutorial3".
        int sectionNumber = SaveManager.Instance.GetCurrentTutorialSection(ConfigDatabase.Instance.tutorialConfig.firstTutorial, ConfigDatabase.Instance.tutorialConfig.lastTutorial);
        TutorialData tutorialData = new TutorialData();
        tutorialData.levelResource = "tutorial" + sectionNumber;
        tutorialData.sectionNumber = sectionNumber;

        Hashtable levelData = new Hashtable();
        levelData.Add("tutorialData", tutorialData);
        SceneLoader.LoadLevel(SceneLoader.FirstLevelScene, levelData);
    }


	/// <summary>
	/// ClickOppoMoreButton 
	/// </summary>
	public void GoOppoMoreButton(){
		InteractiveManager.Instance.GoOppoMoreGame ();
	}

}
