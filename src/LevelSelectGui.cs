/*
 * Runs the level selection screen, showing one level pack at a time through LevelGrid with buttons
 * to step to the previous or next pack. OnOpened picks the pack from optional StageData, then
 * refreshes the grid, the star and coin totals and the character button. Stepping past the last
 * pack opens a coming-soon popup instead, and showing a locked pack opens a locked popup over its
 * grid. Clicking a level or the tutorial covers the screen with a transition, waits its duration,
 * then loads the level scene with a data payload.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using SmartLocalization;


public class LevelSelectGui : MenuPanel
{
    /// <summary>
    /// Key in the OnOpened hashtable whose StageData picks the pack to show; a missing key or a
    /// value of another type falls back to pack 0.
    /// </summary>
    public const string LevelToSelectData = "levelToSelect";
    public LevelGrid levelGrid;

    public GameObject previousButton;
    public GameObject nextButton;

    public Text starsText;
    public Text coinsText;
    public Text levelPackNameText;

    public MenuPanel levelpackLockedPopup;
    public MenuPanel comingSoonPopup;

    public BallSpriteAnimation characterSelectionButtonBallSpriteAnimator;
    public Text characterSelectionButtonText;

    /// <summary>
    /// Index into Database.Instance.levelPacks of the pack on screen, set only by RefreshWithIndex.
    /// </summary>
    private int currentLevelPack;
    private bool insertShow = false;
    /// <summary>
    /// Seconds left before ShowInsert sets insertShow; OnOpened resets both each time the screen
    /// opens.
    /// </summary>
    private float insertLastTime = 15f;

    public override void OnOpened(Hashtable data)
    {
        base.OnOpened(data);

        int packToSelect = 0;
        if (data != null && data.ContainsKey(LevelToSelectData))
        {
            // The as-cast yields null for a value of another type, which leaves packToSelect at 0.
            StageData stageData = data[LevelToSelectData] as StageData;
            if (stageData != null)
            {
                packToSelect = stageData.levelPackNumber;
            }
        }

        RefreshWithIndex(packToSelect);
        RefreshStars();
        RefreshCoins();
        RefreshCharacterSelectionButton();

        insertLastTime = 15f;
        insertShow = false;
    }

    void Update()
    {
    }

    void ShowInsert()
    {
        insertLastTime -= Time.deltaTime;

        // insertShow latches true once the countdown drops below zero, so it flips at most once
        // per opening.
        if(!insertShow && insertLastTime < 0)
        {
            insertShow = true;
        }
    }

    public override void OnWillClose()
    {
        base.OnWillClose();

        // Closing the screen also dismisses the current popup, such as a locked-pack popup opened
        // by RefreshWithIndex.
        menuSystem.popupLayer.CloseCurrent();
    }

    public void ButtonPreviousLevelPack()
    {
        ChangeLevelPack(-1);
    }

    public void ButtonNextLevelPack()
    {
        ChangeLevelPack(1);
    }
    private void RefreshCharacterSelectionButton()
    {
        CharacterId lastUsedCharacter = SaveManager.Instance.GetUsedCharacter();
        // The label's localization key is "Character.Name." followed by the enum name of the last
        // used character.
        characterSelectionButtonText.text = LanguageManager.Instance.GetTextValue("Character.Name." + lastUsedCharacter.ToString());
        
        // Linear search for the matching entry; if none matches, the ball animator is not
        // initialized and no blink coroutine starts.
        foreach (Database.CharacterEntry characterEntry in Database.Instance.GetAllCharacters())
        {
            if (characterEntry.id == lastUsedCharacter)
            {
                characterSelectionButtonBallSpriteAnimator.Initialize(characterEntry.character.spriteResourceName);
                StartCoroutine(BlinkSelectionButtonBallCoroutine());
                break;
            }
        }
    }

    private IEnumerator BlinkSelectionButtonBallCoroutine()
    {
        // Waits one frame before the first blink, then blinks after random pauses of one to three
        // seconds until the coroutine stops or the object is disabled.
        yield return null;
        while (true)
        {
            characterSelectionButtonBallSpriteAnimator.Blink();

            yield return new WaitForSeconds(Random.Range(1f, 3f));
        }
    }

    private void ChangeLevelPack(int offset)
    {
        // Example: on pack 2, offset -1 shows pack 1; on pack 0, offset -1 returns with no change,
        // which matches the previous button being hidden there.
        int newIndex = currentLevelPack + offset;
        if (newIndex < 0)
        {
            return;
        }

        // Going past the last pack opens the coming-soon popup using the star requirement at
        // newIndex, so levelpackRequirements needs an entry one index beyond the last pack.
        if (newIndex >= Database.Instance.levelPacks.Length)
        {
            Hashtable data = new Hashtable();
            data.Add("stars", ConfigDatabase.Instance.progressConfig.levelpackRequirements[newIndex]);
            data.Add("collectedStars", SaveManager.Instance.GetTotalCollectedStars());
            menuSystem.popupLayer.OpenPanel(comingSoonPopup, data);
            return;
        }

        newIndex = Mathf.Clamp(newIndex, 0, Database.Instance.levelPacks.Length - 1);

        RefreshWithIndex(newIndex);
    }

    public void RefreshSelf()
    {
        RefreshWithIndex(currentLevelPack);
    }

    void RefreshWithIndex(int levelPackIndex)
    {
        Debug.Log(this.GetType() + "RefreshWithIndex   :     " + levelPackIndex);
        currentLevelPack = levelPackIndex;

        // The grid's first button, or null for an empty pack, becomes both the focused object and
        // initiallySelected, so MenuPanel.InitiallySelected can focus it again later.
        GameObject firstSelected = levelGrid.ShowLevelPack(this, levelPackIndex, Database.Instance.levelPacks[levelPackIndex]);

        EventSystem.current.SetSelectedGameObject(firstSelected);
        this.initiallySelected = new GameObject[] { firstSelected };

        // Only the previous button is hidden at the edge; moving past the last pack is handled by
        // the coming-soon popup instead.
        previousButton.SetActive(levelPackIndex != 0);

        // Pack names use 1-based keys: index 0 reads "Stagepack.1".
        levelPackNameText.text = LanguageManager.Instance.GetTextValue("Stagepack." + (levelPackIndex + 1));

        // A locked pack still has its grid drawn underneath; the popup receives the required
        // stars, the player's total and the pack index, and focus moves to the previous button.
        if (!SaveManager.Instance.IsLevelPackUnlocked(levelPackIndex))
        {
            Hashtable data = new Hashtable();
            data.Add("stars", ConfigDatabase.Instance.progressConfig.levelpackRequirements[levelPackIndex]);
            data.Add("collectedStars", SaveManager.Instance.GetTotalCollectedStars());
            data.Add("levelPackNumber", levelPackIndex);
            menuSystem.popupLayer.OpenPanel(levelpackLockedPopup, data);
            EventSystem.current.SetSelectedGameObject(previousButton);
        }
        else
        {
            // Closes whatever popup is current, which removes a locked-pack popup left over from
            // the pack shown before.
            menuSystem.popupLayer.CloseCurrent();
        }
    }

    private void RefreshStars()
    {
        starsText.text = SaveManager.Instance.GetTotalCollectedStars().ToString();
    }

    private void RefreshCoins() {
        coinsText.text = SaveManager.Instance.GetTotalCollectedCoins().ToString();
    }

    public void OnLevelButtonClicked(string levelResource, int levelPackNumber, int levelNumber)
    {
        GameController.isShieldShow = true;
        // The level loads only after transitionTime seconds, so the scene switch happens behind
        // the covered screen.
        ScreenTransition.Instance.Cover(0);
        StartCoroutine(LoadLevelAfter(levelResource, levelPackNumber, levelNumber, ScreenTransition.Instance.transitionTime));
    }

    private IEnumerator LoadLevelAfter(string levelResource, int levelPackNumber, int levelNumber, float seconds)
    {
        yield return new WaitForSeconds(seconds);
        StageData data = new StageData();
        data.levelResource = levelResource;
        data.levelPackNumber = levelPackNumber;
        data.levelNumber = levelNumber;

        Hashtable levelData = new Hashtable();
        levelData.Add("stageData", data);

        SceneLoader.LoadLevel(SceneLoader.FirstLevelScene, levelData);
    }

    public void ButtonTutorialClicked()
    {
        ScreenTransition.Instance.Cover(0);
        StartCoroutine(LoadTutorialAfter(ScreenTransition.Instance.transitionTime));
        AnalyticsManager.LogEvent("TutorialPressed");
    }

    private IEnumerator LoadTutorialAfter(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        TutorialData tutorialData = new TutorialData();
        // Always starts from the configured first tutorial section with the resource "tutorial1",
        // whatever the saved tutorial progress, unlike MainMenuGui's play button, which resumes
        // the saved section.
        tutorialData.levelResource = "tutorial1";
        tutorialData.sectionNumber = ConfigDatabase.Instance.tutorialConfig.firstTutorial;

        AnalyticsManager.LogEvent("TutorialStarted_" + tutorialData.sectionNumber);

        Hashtable levelData = new Hashtable();
        levelData.Add("tutorialData", tutorialData);

        SceneLoader.LoadLevel(SceneLoader.FirstLevelScene, levelData);
    }
}
