/*
 * Drives the MainMenu scene with simulated pointer clicks and checks which GUI or popup is
 * current, scene changes, texts and saved settings. Menu starts the scene and can mark the
 * tutorial done before its first frame. Click fails first on any engine exception raised so far,
 * then presses and releases on the named object and runs half a second so the transition it starts
 * can finish. Most tests go on through the GameController or SaveManager singletons once the click
 * has loaded a scene.
 */
using System;
using System.Collections;
using System.Threading;
using SmartLocalization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MainMenuTests
{
    // The MainMenu scene from the host's builder, its opener started; optionally past the tutorial.
    static MenuSystem Menu(bool tutorialDone = false)
    {
        World.Start("MainMenu");
        // Set before the first frame, so the menu opens already past the tutorial.
        if (tutorialDone) SaveManager.Instance.RegisterTutorialCompleted();
        Engine.Frame();
        return World.Find<MenuSystem>();
    }

    static void Click(string name)
    {
        // Checked before the click, so an exception from an earlier step fails at the next click.
        Assert.Empty(Engine.Exceptions);
        GameObject target = GameObject.Find(name);
        Assert.NotNull(target);
        EventSystem.PointerDown(target);
        Engine.Frame();
        EventSystem.PointerUp(target);
        // Half a second lets the menu animation or scene load that the click starts finish.
        Engine.Run(0.5f);
    }

    static string Text(string name) => GameObject.Find(name).GetComponent<Text>().text;

    [Fact]
    public void MainMenuShowsTheDailyCountdownTickingAndTheLogo()
    {
        Menu();
        Engine.Run(0.2f);
        Assert.NotNull(GameObject.Find("Logo"));
        Assert.Equal("0%", Text("DailyPercent"));
        CanvasGroup daily = World.Find<MainMenuGui>().dailyChallangeButton;
        // Before the tutorial is done, the daily challenge button is disabled and at half alpha.
        Assert.False(daily.interactable);
        Assert.Equal(0.5f, daily.alpha);
        string countdown = Text("DailyCountdown");
        // Thread.Sleep advances only real time, and one frame later the countdown has changed, so
        // it follows the wall clock, not engine time.
        Thread.Sleep(1000);
        Engine.Frame();
        Assert.NotEqual(countdown, Text("DailyCountdown"));

        SaveManager.Instance.RegisterTutorialCompleted();
        Click("Play");
        Click("Back");
        // Once the tutorial is done, a trip to Play and back makes the button interactable again.
        Assert.True(daily.interactable);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void PlayLoadsTheTutorialUntilItIsCompletedThenOpensLevelSelect()
    {
        Menu();
        Click("Play");
        Assert.Equal("Game", SceneManager.GetActiveScene().name);
        // Without a completed tutorial, Play loads the Game scene on tutorial section 1.
        Assert.Equal(1, GameController.Instance.tutorialData.sectionNumber);

        // Starting the scene again with the tutorial done makes Play open level select instead.
        MenuSystem menu = Menu(true);
        Click("Play");
        Assert.IsType<LevelSelectGui>(menu.guiLayer.Current);
    }

    [Fact]
    public void TheTutorialSectionShowsItsTitleAndInstruction()
    {
        Menu();
        Click("Play");
        Assert.Equal(LanguageManager.Instance.GetTextValue("Tutorial.Title.1"), Text("Stage"));
        Assert.Equal(LanguageManager.Instance.GetTextValue("Tutorial.Message.1"), Text("TutorialText"));
        Assert.NotEqual("", Text("TutorialText"));
    }

    [Fact]
    public void LevelSelectShowsThePackAndLoadsAnUnlockedStage()
    {
        Menu(true);
        Click("Play");
        // A stage entry shows its number, points and stars; stage 2 is locked at first.
        Assert.Equal("1  0/10 ☆☆☆", Text("Level1"));
        Assert.Equal("2 locked", Text("Level2"));
        Assert.Equal("Green Hills", Text("PackName"));
        Assert.Equal("0", Text("Stars"));
        Assert.Equal("0", Text("Coins"));
        Assert.Equal("Blob", Text("CharacterName"));
        Click("Level2");
        // Clicking a locked stage stays in the menu; stage 1 loads level_1_1.
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        Click("Level1");
        Assert.Equal("Game", SceneManager.GetActiveScene().name);
        StageData stage = GameController.Instance.stageData;
        Assert.Equal(("level_1_1", 0, 0), (stage.levelResource, stage.levelPackNumber, stage.levelNumber));
    }

    [Fact]
    public void TheTutorialButtonLoadsTheFirstSection()
    {
        Menu(true);
        Click("Play");
        Click("Tutorial");
        Assert.Equal("tutorial1", GameController.Instance.tutorialData.levelResource);
    }

    [Fact]
    public void ALockedPackShowsItsStarsAnUnlockedOneNothingAndPastTheLastComesSoon()
    {
        MenuSystem menu = Menu(true);
        Click("Play");
        Click("NextPack");
        Assert.IsType<PackLockedPopup>(menu.popupLayer.Current);
        // Neon City needs 12 stars, and none have been collected.
        Assert.Equal("Neon City is locked. Collect 12 stars to open it.", ((PackLockedPopup)menu.popupLayer.Current).messageText.text);
        Assert.Equal("0/12", ((PackLockedPopup)menu.popupLayer.Current).starsText.text);

        SaveManager.Instance.SetLeveAllOpen(true);
        // With all levels open, stepping back and forward again shows Neon City without the locked
        // popup.
        Click("PreviousPack");
        Click("NextPack");
        Assert.Null(menu.popupLayer.Current);
        Click("NextPack");
        Click("NextPack");
        Assert.Equal("Star Road", Text("PackName"));
        // Two more packs reach Star Road, which shows coming soon with its 60-star total.
        Assert.IsType<ComingSoonPopup>(menu.popupLayer.Current);
        Assert.Equal("0/60", ((ComingSoonPopup)menu.popupLayer.Current).starsText.text);
    }

    [Fact]
    public void TheDailyChallengeAsksForADifficultyOnceADay()
    {
        MenuSystem menu = Menu(true);
        Click("DailyChallenge");
        Assert.IsType<DifficutlySelectGui>(menu.guiLayer.Current);
        Click("Medium");
        Assert.Equal("Game", SceneManager.GetActiveScene().name);
        DailyChallengeData daily = GameController.Instance.dailyChallengeData;
        Assert.Equal(DailyChallengeDifficulty.Medium, daily.difficulty);
        // The day is the count of whole days from a fixed epoch to today's local date.
        Assert.Equal((int)(DateTime.Now.Date - new DateTime(2000, 1, 1)).TotalDays, daily.day);

        SceneLoader.LoadLevel(SceneLoader.MainMenuScene);
        Engine.Run(0.1f);
        // A second daily challenge the same day skips the difficulty screen and keeps Medium.
        Click("DailyChallenge");
        Assert.Equal("Game", SceneManager.GetActiveScene().name);
        Assert.Equal(DailyChallengeDifficulty.Medium, GameController.Instance.dailyChallengeData.difficulty);
    }

    [Fact]
    public void ExitAsksAndroidToExitBackGoesBackAndEditorLoadsTheEditor()
    {
        MenuSystem menu = Menu(true);
        // The flag is static, so it is cleared before the click that sets it.
        com.dalbetra.game.MainActivity.exitRequested = false;
        Click("Exit");
        Assert.True(com.dalbetra.game.MainActivity.exitRequested);
        Click("Play");
        // A press of the back button for one frame goes back from level select.
        Input.SetButton("back", true);
        Engine.Frame();
        Input.SetButton("back", false);
        Assert.IsType<MainMenuGui>(menu.guiLayer.Current);
        Click("Editor");
        Assert.Equal("Editor", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void ReturningFromAStageOpensLevelSelectOnItsPack()
    {
        Menu(true);
        // Arguments naming a pack 1 stage make the menu open level select on Neon City.
        SceneLoader.LoadLevel(SceneLoader.MainMenuScene, false, new Hashtable { { "levelToSelect", new StageData("level_2_3", 1, 2) } });
        Engine.Run(0.1f);
        MenuSystem menu = World.Find<MenuSystem>();
        Assert.IsType<LevelSelectGui>(menu.guiLayer.Current);
        Assert.Equal("Neon City", Text("PackName"));
        Click("Back");
        Assert.IsType<MainMenuGui>(menu.guiLayer.Current);
    }

    [Fact]
    public void TheWaitingBlockerCoversAndGivesBackTheSelection()
    {
        Menu();
        GameObject play = GameObject.Find("Play");
        EventSystem.current.SetSelectedGameObject(play);
        WaitingBlocker.Instance.ShowWaitingBlocker();
        Assert.True(WaitingBlocker.Instance.IsWaiting);
        // The blocker takes the selection while it shows and hands back the same object when
        // hidden.
        Assert.Null(EventSystem.current.currentSelectedGameObject);
        WaitingBlocker.Instance.HideWaitingBlocker();
        Assert.Same(play, EventSystem.current.currentSelectedGameObject);
    }

    [Fact]
    public void TheDialogsCloseAndRateItRemembersTheAnswer()
    {
        MenuSystem menu = Menu();
        menu.ShowNoConnectionDialog();
        Assert.Equal("No internet connection. Please try again later.", ((MessagePopup)menu.popupLayer.Current).messageText.text);
        Click("MessageButton0");
        Assert.Null(menu.popupLayer.Current);

        menu.ShowRateItDialog();
        // On the rate-it dialog, button 0 suppresses future prompts and button 1 clears that
        // again; both close it.
        Click("MessageButton0");
        Assert.True(SaveManager.Instance.IsRateItSuppressed());
        menu.ShowRateItDialog();
        Click("MessageButton1");
        Assert.False(SaveManager.Instance.IsRateItSuppressed());
        Assert.Null(menu.popupLayer.Current);
    }

    [Fact]
    public void SubbuttonsOpenCloseAndToggle()
    {
        // The Loader scene gives a running world; the Subbuttons component is built by hand with
        // an Animator and one Button.
        World.Start("Loader");
        Subbuttons group = new GameObject("Subbuttons").AddComponent<Subbuttons>();
        group.animator = group.gameObject.AddComponent<Animator>();
        group.objectsToHide = new[] { new GameObject("Sub").AddComponent<Button>() };
        group.Open();
        // Open sets all three: the opened flag, the button's enabled state and the animator's Open
        // bool; Toggle clears all three.
        Assert.True(group.IsOpened && group.objectsToHide[0].enabled && group.animator.GetBool("Open"));
        group.Toggle();
        Assert.False(group.IsOpened || group.objectsToHide[0].enabled || group.animator.GetBool("Open"));
        group.Toggle();
        Assert.True(group.IsOpened);
        group.Close();
        Assert.False(group.IsOpened);
    }
}
