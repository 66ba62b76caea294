/*
 * Drives game stages frame by frame through the test engine and checks the game state, the HUD
 * texts and the ball's position. Stage wraps a StageData as the scene argument; an empty table
 * loads the level the comments call testtube. Begin must run before TapAt, TapOn and After,
 * because it sets the shared static start time and beat length they measure from. TapOn turns a
 * beat index into a tap time, and After waits until that beat's move has been judged.
 */
using System.Collections;
using System.Linq;
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameTests
{
    /// <summary>
    /// Time.time on the frame of the starting press, set by Begin; static, so it carries over
    /// between tests until the next Begin.
    /// </summary>
    static float start;
    /// <summary>
    /// Seconds per beat, read from the stage's timeline once play has started.
    /// </summary>
    static float beatLength;

    static Hashtable Stage(string resource, int pack, int level)
    {
        // The scene arguments hold the stage under the GameController.StageData key, the same form
        // ResultsTests builds.
        return new Hashtable { { GameController.StageData, new StageData(resource, pack, level) } };
    }

    /// <summary>
    /// GameObject.Find returns null for a missing object, so a wrong name fails the test with a
    /// NullReferenceException, not an assertion.
    /// </summary>
    static string Text(string name) => GameObject.Find(name).GetComponent<Text>().text;

    // The jump button for a frame, as the host's `tap`.
    static void Tap()
    {
        Input.SetButton("jump", true);
        Engine.Frame();
        // Release on a frame of its own, so the next Tap is seen as a new press.
        Input.SetButton("jump", false);
        Engine.Frame();
    }

    // A tap skips the drop, the next starts the game: beat i falls (i + 1) beats after it.
    static void Begin(GameController game)
    {
        Tap();
        // Gives the ball time after appearing before the starting tap, the same wait the first
        // test uses between its two taps.
        Engine.Run(0.2f);
        Input.SetButton("jump", true);
        Engine.Frame();
        // Recorded on the press frame, before the release, so beat times count from the press.
        start = Time.time;
        Input.SetButton("jump", false);
        Engine.Frame();
        beatLength = game.beatController.Timeline.GetBeatLength();
    }

    // A tap whose press falls within half a frame of the given time after the start.
    static void TapAt(float beats)
    {
        // Frames run until one more frame would bring the time within 1.5 frames of the target;
        // the press then lands in the frame after that. If each Frame adds FrameTime to Time.time
        // (about 0.0167 s at 60 fps), start 1.0, beatLength 0.5 and beats 3 give a target of 2.5,
        // and the press lands between about 2.492 and 2.508 s.
        while (Time.time + Engine.FrameTime * 1.5f < start + beats * beatLength)
        {
            Engine.Frame();
        }
        Tap();
    }

    static void TapOn(params int[] beatIndices)
    {
        foreach (int i in beatIndices)
        {
            // Beat i is hit i + 1 beats after the start, so TapOn(2) presses at 3 beats.
            TapAt(i + 1);
        }
    }

    // Past the beat's Epsilon, when its move has been made.
    static void After(int beatIndex)
    {
        // Example: beat 2 with a 0.5 s beat waits until start + 1.5 + 0.15 seconds.
        while (Time.time < start + (beatIndex + 1) * beatLength + 0.15f)
        {
            Engine.Frame();
        }
    }

    [Fact]
    public void StageLoadsWithItsHudAndATapSkipsTheDrop()
    {
        GameController game = World.Game(Stage("level_1_1", 0, 0));

        Assert.Equal(GameState.Initialized, game.state);
        // A tile at (27, 7) shows the level_1_1 layout loaded before any input.
        Assert.NotNull(game.levelController.level.GetTile(new Position(27, 7)));
        Assert.False(game.ballController.ball.gameObject.activeSelf);
        Assert.Equal("Green Hills - Stage 1", Text("Stage"));
        Assert.Equal("Try 1", Text("Try"));
        Assert.Equal("0/10", Text("Points"));
        Assert.Equal("☆☆☆", Text("Stars"));
        Assert.Equal("0", Text("CoinsText"));

        // The first tap shows the ball on the start machine; the second starts play.
        Tap();
        Assert.Equal(GameState.BallAppeared, game.state);
        Assert.True(game.ballController.ball.gameObject.activeSelf);
        Assert.Equal(game.ballController.ball.transform.position, game.startMachine.transform.position);

        Engine.Run(0.2f);
        Tap();
        Assert.Equal(GameState.Playing, game.state);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void PlayingClimbsCollectsSavesACheckpointShowsTheLaneAndTheTapCircle()
    {
        GameController game = World.Game(Stage("level_1_1", 0, 0));
        Begin(game);

        TapOn(2);
        // A tap on beat 2 marks a hit; the off-beat tap at 4.5 beats marks a miss.
        Assert.Equal("O", Text("TapMark"));
        After(2);
        // After beat 2 the ball is on column 3, one column per beat, raised to height 2 by the
        // jump.
        Assert.Equal(new Position(3, 2), game.ballController.ball.GetPosition());
        TapAt(4.5f);
        Assert.Equal("X", Text("TapMark"));

        TapOn(5, 8);
        After(8);
        Assert.Equal("Medium", Text("Lane"));
        TapOn(11);
        After(12);
        Assert.Equal("1", Text("CoinsText"));
        Assert.True(game.playStatsController.IsCheckpointAvailable());
        // The checkpoint reached by beat 12 is stored as value 1.
        Assert.Equal(1, game.playStatsController.lastCheckpoint.lastCheckpointValue);

        // Beat 14 needs a climb to height 6: without a tap the ball steps into nothing.
        After(14);
        Assert.Equal(GameState.FinishedFailed, game.state);
        // Six of the ten points were collected before the fall.
        Assert.Equal("6/10", Text("Points"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void FinishOpensTheResultsWithPointsRollingUpStarsATipAndNext()
    {
        GameController game = World.Game(Stage("level_1_1", 0, 0));
        Begin(game);
        // The eight taps clear every climb in level_1_1, so by beat 26 the stage is finished.
        TapOn(2, 5, 8, 11, 14, 16, 18, 22);
        After(26);
        Assert.Equal(GameState.FinishedSuccess, game.state);

        // Points count up on the results: still short of 10/10 after 1.1 s, complete by 1.6 s.
        Engine.Run(1.1f);
        Assert.NotEqual("10/10", Text("Points"));
        Engine.Run(0.5f);
        Assert.Equal("10/10", Text("Points"));
        Assert.Equal("★★★", Text("Stars"));
        // The tip is any one of three localized finish tips.
        Assert.Contains(Text("Tip"), Enumerable.Range(1, 3).Select(i => LanguageManager.Instance.GetTextValue("Tip.StageFinished." + i)));
        Assert.NotNull(GameObject.Find("Next"));
        Assert.NotNull(GameObject.Find("Restart"));
        Assert.Null(GameObject.Find("CheckpointPanel"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void DeathAfterACheckpointOffersItAtItsCostOrFree()
    {
        GameController game = World.Game(Stage("level_1_2", 0, 1));
        Begin(game);
        // These taps reach the checkpoint, and the run then fails by beat 17.
        TapOn(2, 5, 9, 11, 13);
        After(17);
        Assert.Equal(GameState.FinishedFailed, game.state);

        Engine.Run(1.5f);
        Assert.NotNull(GameObject.Find("Restart"));
        Assert.Null(GameObject.Find("Next"));
        Assert.Contains(Text("Tip"), Enumerable.Range(1, 3).Select(i => LanguageManager.Instance.GetTextValue("Tip.DiedElsewhere." + i)));
        // level_1_2's checkpoint costs 5 coins.
        Assert.Equal("5", Text("CheckpointCost"));
        Assert.Null(GameObject.Find("CheckpointFree"));

        SaveManager.Instance.SetFreeCheckpoints(true);
        // Turning on free checkpoints changes nothing shown until the button is set up again.
        World.Find<ResultsGui>().SetupCheckpointButton();
        Assert.NotNull(GameObject.Find("CheckpointFree"));
        Assert.Null(GameObject.Find("CheckpointCost"));
    }

    // testtube: heights 1 1 2 2 - 2 2 3 3 3 3 from column 0, the ball on column 0.
    [Theory]
    [InlineData(new int[0], 0, 1, 1, GameState.Playing)]                   // a step
    [InlineData(new[] { 1 }, 1, 2, 2, GameState.Playing)]                  // a climb
    [InlineData(new int[0], 1, 2, 1, GameState.FinishedFailed)]            // no climb: no tile
    [InlineData(new[] { 1, 3 }, 3, 4, 2, GameState.Playing)]               // over the gap
    [InlineData(new[] { 1, 3 }, 4, 5, 2, GameState.Playing)]               // landed
    [InlineData(new[] { 1 }, 3, 4, 2, GameState.FinishedFailed)]           // no jump: into the gap
    [InlineData(new[] { 1, 3, 6 }, 9, 10, 3, GameState.FinishedSuccess)]   // the last column
    public void BallMovesOneColumnABeat(int[] jumps, int beats, int index, int height, GameState state)
    {
        // Each row's final column is beats + 1. For jumps { 1, 3 } and beats 3, the ball is over
        // the gap on column 4 at height 2.
        GameController game = World.Game(new Hashtable());
        Begin(game);
        TapOn(jumps);
        After(beats);
        Assert.Equal(new Position(index, height), game.ballController.ball.GetPosition());
        Assert.Equal(state, game.state);
    }

    [Fact]
    public void AHigherTileInTheWayKillsTheBall()
    {
        GameController game = World.Game(new Hashtable());
        // The new tile at height 2 on column 1 stands above the ball's next tile, so the very
        // first move, checked with After(0), runs into it.
        game.levelController.level.CreateTile(new TileData { position = new Position(1, 2) });
        Begin(game);
        After(0);
        Assert.Equal(GameState.FinishedFailed, game.state);
    }

    // testtube's beat 1 steps into nothing: the shield puts the ball back on (1, 1), beat 2 does it again.
    [Fact]
    public void AShieldSavesTheBallOnceOntoItsLastTile()
    {
        GameController game = World.Game(new Hashtable());
        // Life is static, so it is set directly before the run; the event counter shows the shield
        // was used exactly once.
        IngameGui.Life = 1;
        int used = 0;
        game.onShieldUsed += () => used++;
        Begin(game);
        After(1);
        Assert.Equal(GameState.Playing, game.state);
        Assert.Equal(0, IngameGui.Life);
        Assert.Equal(1, used);
        Assert.Equal(new Position(1, 1), game.ballController.ball.GetPosition());
        After(2);
        Assert.Equal(GameState.FinishedFailed, game.state);
    }

    [Fact]
    public void ACoinCollectedInAnEarlierRunCountsNoMore()
    {
        GameController game = World.Game(Stage("level_1_1", 0, 0));
        // The coin tile at (12, 5) in level_1_1.
        TileData coin = game.levelController.level.GetTile(new Position(12, 5)).data;
        game.PickUp(coin);
        Assert.Equal(1, SaveManager.Instance.GetTotalCollectedCoins());

        // Clearing the tile's flag lets the same coin be picked up again; neither the saved total
        // nor the run's count goes above 1.
        coin.pickupData.isPickedUp = false;
        game.PickUp(coin);
        Assert.Equal(1, SaveManager.Instance.GetTotalCollectedCoins());
        Assert.Equal(1, game.PlayStats.NumberOfCoinsCollected);
    }

    [Fact]
    public void ACheckpointCopyKeepsItsValuesWhenTheSourceChanges()
    {
        PlayStats source = new PlayStats();
        source.pointsCollected.AddLast(new Position(2, 1));
        source.lastCheckpointPosition = new Position(3, 2);
        // The copy is taken before the source changes; the asserts show its point list, coin list
        // and checkpoint position stay as they were.
        PlayStats copy = new PlayStats(source);

        source.pointsCollected.AddLast(new Position(4, 2));
        source.coinsCollected.AddLast(new Position(5, 2));
        source.lastCheckpointPosition = new Position(6, 2);

        Assert.Equal(1, copy.NumberOfPointsCollected);
        Assert.Equal(0, copy.NumberOfCoinsCollected);
        Assert.Equal(new Position(3, 2), copy.lastCheckpointPosition);
    }
}
