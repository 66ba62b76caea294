/*
 * Ends runs through direct GameController calls, then drives the results screen, the pre-game
 * shield store, the daily music picker and the tutorial's flow by clicks. Stage and Tutorial build
 * scene arguments from 0-based pack and level numbers; PastCheckpoint saves stage 2's checkpoint
 * without playing; End finishes or kills the ball and waits 1.2 s for the results. Click holds the
 * pointer for a given time and checks for engine exceptions after the release. Online marks the
 * network reachable and loads a reward video, which the video and purchase tests need.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class ResultsTests
{
    static Hashtable Stage(int pack, int level)
    {
        // Resource names count from 1: Stage(1, 2) gives "level_2_3" with pack 1 and level 2.
        return new Hashtable { { GameController.StageData, new StageData("level_" + (pack + 1) + "_" + (level + 1), pack, level) } };
    }

    static Hashtable Tutorial(int section)
    {
        return new Hashtable { { GameController.TutorialData, new TutorialData { levelResource = "tutorial" + section, sectionNumber = section } } };
    }

    // Stage 2 (its checkpoint costs 5) with its checkpoint at (15, 4) reached.
    static GameController PastCheckpoint()
    {
        GameController game = World.Game(Stage(0, 1));
        // The checkpoint is saved straight from the tile's data, with no beats played.
        game.SaveCheckpoint(game.levelController.level.GetTile(new Position(15, 4)).data);
        return game;
    }

    // The run ends as the ball ends it, and the results open.
    static void End(GameController game, bool success)
    {
        if (success)
        {
            game.FinishGame();
        }
        else
        {
            game.KillBall();
        }
        // 1.2 s lets the results screen open after the run ends.
        Engine.Run(1.2f);
    }

    // As the host's `click NAME [HOLD]`.
    static void Click(string name, float hold = 0f)
    {
        GameObject target = GameObject.Find(name);
        Assert.NotNull(target);
        EventSystem.PointerDown(target);
        // With no hold the press lasts one frame; the secret-corner test holds 0.5 s for a long
        // tap.
        Engine.Run(hold > 0f ? hold : Engine.FrameTime);
        EventSystem.PointerUp(target);
        Engine.Frame();
        // Checked after the release, so an exception the click raised fails here.
        Assert.Empty(Engine.Exceptions);
    }

    static string Text(string name) => GameObject.Find(name).GetComponent<Text>().text;
    static int Coins => SaveManager.Instance.GetTotalCollectedCoins();
    static string Scene => SceneManager.GetActiveScene().name;

    static void Online()
    {
        // Network reachability is set before the video load, and the reward video features work
        // only after both.
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        AdvertManager.Instance.LoadRewardVideo(null);
    }

    [Fact]
    public void RestartPlaysTheStageAgainCountingATryAndKeepingTheLevel()
    {
        GameController game = World.Game(Stage(0, 0));
        Level level = game.levelController.level;
        End(game, false);
        Click("Restart");
        Engine.Run(0.5f);

        Assert.NotSame(game, GameController.Instance);
        // Restart makes a new GameController but keeps the same Level object, and the try count
        // goes up to 2.
        Assert.Same(level, GameController.Instance.levelController.level);
        Assert.Equal("Try 2", Text("Try"));
    }

    [Fact]
    public void CheckpointRestartsThereForTheStagesCostCarryingTheStats()
    {
        GameController game = World.Game(Stage(1, 2));
        TileData checkpoint = game.levelController.level.GetTile(new Position(9, 5)).data;
        // Picking up the tile as well as saving it gives the one point the restarted run carries
        // over.
        game.PickUp(checkpoint);
        game.SaveCheckpoint(checkpoint);
        SaveManager.Instance.AddCoinsOutsideOfStage(50);
        End(game, false);
        // Stage 12: pack 1 of 9 stages, level 2.
        int cost = World.Find<ResultsGui>().costofcheckpoint[11];
        Assert.Equal(cost.ToString(), Text("CheckpointCost"));
        Click("Checkpoint");
        Engine.Run(0.5f);

        game = GameController.Instance;
        // The cost comes out of the 50 coins added, and the ball restarts on the checkpoint tile
        // (9, 5).
        Assert.Equal(50 - cost, Coins);
        Assert.Equal(new Position(9, 5), game.ballController.ball.GetPosition());
        Assert.Equal(1, game.PlayStats.NumberOfPointsCollected);
        Assert.True(game.playStatsController.IsCheckpointAvailable());
    }

    [Fact]
    public void TooFewCoinsForTheCheckpointShowTheDifference()
    {
        GameController game = PastCheckpoint();
        // Two coins against stage 2's cost of 5 leave 3 short; the game stays and the coins are
        // not spent.
        SaveManager.Instance.AddCoinsOutsideOfStage(2);
        End(game, false);
        Click("Checkpoint");
        Engine.Run(0.5f);

        Assert.StartsWith("You need 3 more coins", Text("Message"));
        Assert.Same(game, GameController.Instance);
        Assert.Equal(2, Coins);
    }

    [Fact]
    public void GrantedFreeCheckpointsCostNothing()
    {
        GameController game = PastCheckpoint();
        SaveManager.Instance.SetFreeCheckpoints(true);
        End(game, false);
        Click("Checkpoint");
        Engine.Run(0.5f);

        // With free checkpoints granted, the restart carries the saved checkpoint and no coins are
        // spent.
        Assert.NotNull(GameController.Instance.SavedCheckpointAfterRestart);
        Assert.Equal(0, Coins);
    }

    // Within a pack, the next stage; at its end the next pack or its locked popup; past the last pack, coming soon.
    [Theory]
    [InlineData(0, 0, false, "level_1_2")]
    [InlineData(0, 8, true, "level_2_1")]
    [InlineData(0, 8, false, "Neon City is locked. Collect 12 stars to open it.")]
    [InlineData(2, 8, true, "More stages are coming soon!")]
    public void NextGoesOnOrSaysWhyNot(int pack, int level, bool allOpen, string shown)
    {
        GameController game = World.Game(Stage(pack, level));
        SaveManager.Instance.SetLeveAllOpen(allOpen);
        End(game, true);
        Click("Next");
        Engine.Run(0.5f);

        // The result is the message if one opened, otherwise the new stage's resource. Row (0, 8,
        // false) is the last stage of pack 0 with pack 1 still locked, so the locked message
        // shows.
        Assert.Equal(shown, GameObject.Find("Message") != null ? Text("Message") : GameController.Instance.stageData.levelResource);
    }

    [Fact]
    public void MenuGoesBackToLevelSelectOnThisPack()
    {
        // Stage(1, 0) is in Neon City, so Menu returns to level select on that pack.
        End(World.Game(Stage(1, 0)), false);
        Click("Menu");
        Engine.Run(0.5f);

        Assert.Equal("MainMenu", Scene);
        Assert.Equal("Neon City", Text("PackName"));
    }

    [Fact]
    public void TheLoaderLoadsTheFirstRewardVideo()
    {
        AdvertManager.Instance.ShowRewardVideo(result => { });
        World.Start("Loader");
        // Within 1.5 s the Loader scene has loaded a reward video.
        Engine.Run(1.5f);
        Assert.True(AdvertManager.Instance.IsRewardVideoLoaded());
    }

    [Fact]
    public void WithNoConnectionDoubleCoinsShowsTheNoConnectionDialog()
    {
        GameController game = World.Game(Stage(0, 0));
        game.PickUp(game.levelController.level.GetTile(new Position(12, 5)).data);
        // The video load is asked for without going online, so Double Coins shows the
        // no-connection dialog, no waiting blocker, and the single picked-up coin stays 1.
        AdvertManager.Instance.LoadRewardVideo(null);
        End(game, false);
        Click("DoubleCoins");

        Assert.Equal("No internet connection. Please try again later.", Text("Message"));
        Assert.Null(GameObject.Find("Waiting"));
        Assert.Equal(1, Coins);
    }

    [Fact]
    public void ACompletedVideoDoublesTheRunsCoinsOnce()
    {
        GameController game = World.Game(Stage(0, 0));
        game.PickUp(game.levelController.level.GetTile(new Position(12, 5)).data);
        Online();
        End(game, false);
        Click("DoubleCoins");
        Engine.Run(1.5f);
        // The second click finds the button disabled: the one coin doubles to 2, not 4.
        Click("DoubleCoins");
        Engine.Run(1.5f);

        Assert.Equal(2, Coins);
        Assert.Equal("2", Text("CoinsText"));
        Assert.False(World.Find<ResultsGui>().doubleCoinButton.interactable);
    }

    [Fact]
    public void ACompletedCheckpointVideoRestartsThereForFree()
    {
        GameController game = PastCheckpoint();
        Online();
        End(game, false);
        Click("CheckpointVideo");
        Engine.Run(0.5f);

        // After the video the checkpoint restart is free, with the ball on (15, 4) and coins still
        // 0.
        Assert.Equal(new Position(15, 4), GameController.Instance.ballController.ball.GetPosition());
        Assert.Equal(0, Coins);
    }

    [Fact]
    public void UnpaidFreeCheckpointPurchasesGrantNothing()
    {
        GameController game = PastCheckpoint();
        Online();
        End(game, false);
        // The purchase fails without payment; after closing the message, Free Checkpoints grants
        // nothing and the cost stays 5.
        Click("BuyCheckpoints");
        Assert.Equal("The purchase failed.", Text("Message"));
        Click("MessageButton0");
        Click("FreeCheckpoints");

        Assert.False(SaveManager.Instance.IsFreeCheckpointsGranted());
        Assert.Equal("5", Text("CheckpointCost"));
        Assert.NotNull(GameObject.Find("FreeCheckpoints"));
    }

    [Fact]
    public void SlotMachineOpensItsScreenAndGoesBack()
    {
        End(World.Game(Stage(0, 0)), false);
        Click("SlotMachine");
        // The slot machine screen replaces the results buttons, and Back brings them back.
        Assert.Equal("Slot machine", Text("SlotmachineTitle"));
        Assert.Null(GameObject.Find("Restart"));
        Click("Back");
        Assert.NotNull(GameObject.Find("Restart"));
    }

    [Fact]
    public void TheEighthStageAsksForARatingUntilSuppressed()
    {
        // Stage(0, 7) is level_1_8, which asks for a rating on finishing; button 2 suppresses it,
        // so the replay finished after Restart shows no message.
        End(World.Game(Stage(0, 7)), true);
        Assert.Equal("Enjoying the game? Please rate it!", Text("Message"));
        Click("MessageButton2");
        Click("Restart");
        Engine.Run(0.5f);
        End(GameController.Instance, true);

        Assert.Null(GameObject.Find("Message"));
    }

    // An unused shield is paid back; one used (a life spent) is not.
    [Theory]
    [InlineData(2, 100)]
    [InlineData(1, 65)]
    public void TheMenuButtonReturnsToTheMenuPayingBackAnUnusedShield(int lives, int coins)
    {
        World.Game(Stage(0, 0));
        SaveManager.Instance.AddCoinsOutsideOfStage(100);
        // The 2-shield choice costs 35, taking 100 coins to 65. With 2 lives left the shield is
        // unused and Menu pays the 35 back; with 1 life it is not.
        Click("Shield");
        Click("Shield2");
        IngameGui.Life = lives;
        Click("Menu");
        Engine.Run(0.5f);

        Assert.Equal("MainMenu", Scene);
        Assert.Equal(coins, Coins);
    }

    [Fact]
    public void AShieldPickedCostsItsCoinsAndShowsItsLives()
    {
        GameController game = World.Game(Stage(0, 0));
        SaveManager.Instance.AddCoinsOutsideOfStage(60);
        Click("Shield");
        // Three shields cost 50 of the 60 coins, leaving 10, and the store closes.
        Assert.Equal("3 shield: 50 coins", Text("Shield3"));
        Click("Shield3");

        Assert.Equal(10, Coins);
        Assert.Equal(preGameStore.shield3, game.shieldSelect);
        Assert.Equal("3", Text("ShieldsText"));
        Assert.Null(GameObject.Find("PreGameStoreGui"));
    }

    [Fact]
    public void AForeverShieldGivesThreeLives()
    {
        World.Start(SceneLoader.FirstLevelScene, Stage(0, 0));
        // Set before any frame runs, so the stage starts showing three shields.
        SaveManager.Instance.SetShieldForever(true);
        Engine.Run(0.2f);
        Assert.Equal("3", Text("ShieldsText"));
    }

    [Fact]
    public void TheDailyMusicChoiceIsSavedShownAndTheGameStartsAfter()
    {
        GameController game = World.Game(new Hashtable { { GameController.DailyChallengeData, new DailyChallengeData { difficulty = DailyChallengeDifficulty.Easy } } });
        // A daily challenge run opens the music picker, with Groove shown first; picking Rock
        // saves it and updates the deck.
        Click("Music");
        Assert.Equal("Groove", Text("MusicName"));
        Click("Rock");
        Assert.Equal(MusicType.Rock, SaveManager.Instance.GetSelectedMusic());
        Assert.Equal("Rock", GameGuiController.Instance.musicSelectGui.djDeck.musicNameText.text);

        // After 0.9 s a single jump press starts play.
        Engine.Run(0.9f);
        Input.SetButton("jump", true);
        Engine.Frame();
        Input.SetButton("jump", false);
        Assert.Equal(GameState.Playing, game.state);
    }

    [Theory]
    [InlineData(1, 100f)]
    [InlineData(2, 140f)]
    [InlineData(3, 177f)]
    public void TutorialSectionsPlayAtTheirTempo(int section, float bpm)
    {
        // Beat length is 60 / bpm seconds, compared to 4 decimal places: 140 bpm gives about
        // 0.4286 s.
        Assert.Equal(60f / bpm, World.Game(Tutorial(section)).beatController.Timeline.GetBeatLength(), 4);
    }

    [Theory]
    [InlineData(2, "tutorial3")]
    [InlineData(3, "Green Hills")]
    public void AFinishedSectionGoesOnToTheNextTheLastToLevelSelect(int section, string shown)
    {
        End(World.Game(Tutorial(section)), true);
        Click("Next");
        Engine.Run(0.5f);
        // Section 2 goes on to tutorial3; section 3 is the last and leads to level select on Green
        // Hills.
        Assert.Equal(shown, Scene == "Game" ? GameController.Instance.tutorialData.levelResource : Text("PackName"));
    }

    [Fact]
    public void TheSuperSecretTapsSkipTheTutorialToTheMainMenu()
    {
        World.Game(Tutorial(1));
        // Twelve taps on the secret corner, where true is a 0.5 s hold; the full pattern skips the
        // tutorial, marks it completed and opens the main menu.
        foreach (bool longTap in new[] { false, false, false, true, false, true, false, false, false, true, true, false })
        {
            Click("SecretCorner", longTap ? 0.5f : 0f);
        }
        Engine.Run(0.2f);

        Assert.Equal("MainMenu", Scene);
        Assert.True(SaveManager.Instance.IsTutorialCompleted());
        Assert.NotNull(GameObject.Find("MainMenuGui"));
    }
}
