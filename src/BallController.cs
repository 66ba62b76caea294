using System;
using UnityEngine;

/// <summary>
/// Moves the ball one column a beat over the level's tiles. A jump in time climbs onto a tile one
/// higher, or flies over a one-column gap and lands on the next beat; without one the ball steps on
/// at its height. No tile to land on, or a higher one in its way, kills it, unless a shield
/// (IngameGui.Life) is spent to put it back on the last tile it stood on; the last column
/// finishes the stage.
/// </summary>
public class BallController : MonoBehaviour, IBeatListener, IInputListener {

    [HideInInspector]
    public Ball ball;
    public Action<LaneType> onLaneChange = (a) => { };
    public Action<BallAction> onBallAction = (a) => { };

    /// <summary>
    /// How far from a beat a jump press still counts for it, in seconds.
    /// </summary>
    public float Epsilon = 0.1f;
    /// <summary>
    /// The time of the nearest beat, set when the beat is entered (half a beat before it).
    /// </summary>
    public float BeatTime { get; private set; }
    public float JumpTime { get; private set; }

    Level level;
    int lastColumn;
    Position lastTile;
    int pendingBeat = -1;
    bool airborne;
    LaneType lane;

    public void Initialize(Position position) {
        level = GameController.Instance.levelController.level;
        lastColumn = level.LastColumn;
        GameObject ballObject = new GameObject("Ball");
        ballObject.SetActive(false);
        ballObject.transform.SetParent(transform);
        ball = ballObject.AddComponent<Ball>();
        Place(position);
        lastTile = position;
        JumpTime = -1f;
        GameController.Instance.beatController.AddBeatListener(this);
        GameController.Instance.inputController.AddInputListener(this);
    }

    public void Play(float beatLength) {
        lane = Lane();
    }

    public void Stop() {
        pendingBeat = -1;
    }

    public void EnteringBeat(int beatIndex, float beatTime) {
        BeatTime = beatTime;
    }

    public void Beat(int beatIndex, float beatTime) {
        BeatTime = beatTime;
        pendingBeat = beatIndex;
        TryMove();
    }

    public void LeavingBeat(int beatIndex, float beatTime) { }

    public void InputOccurred(InputEventType inputType) {
        if (inputType != InputEventType.Jump || GameController.Instance.state != GameState.Playing) {
            return;
        }
        JumpTime = Time.time;
        TryMove();
    }

    void Update() {
        TryMove();
    }

    /// <summary>
    /// Timing rule: a press counts for a beat when |press - beat| &lt; Epsilon, as IngameGui's tap
    /// circle judges it. The beat's move is made on the beat when the press came before it, at the
    /// press when it comes after it, and as a plain step once Epsilon has passed without one.
    /// </summary>
    void TryMove() {
        if (pendingBeat < 0) {
            return;
        }
        bool jump = Mathf.Abs(JumpTime - BeatTime) < Epsilon;
        if (!jump && Time.time < BeatTime + Epsilon) {
            return;
        }
        int beatIndex = pendingBeat;
        pendingBeat = -1;
        Move(beatIndex, jump);
    }

    void Move(int beatIndex, bool jump) {
        Position position = ball.GetPosition();
        position.index++;
        BallActionType action = BallActionType.Step;
        if (airborne) {
            airborne = false;
        } else if (jump && HasTile(position.index, position.height + 1)) {
            position.height++;
            action = BallActionType.JumpUp;
        } else if (jump) {
            action = BallActionType.JumpForward;
            airborne = !HasTile(position.index, position.height);
        }
        Place(position);
        onBallAction(new BallAction(action, beatIndex));
        GameController.Instance.playStatsController.SetProgress(Mathf.Clamp01((float)position.index / lastColumn));
        if (airborne) {
            return;
        }
        if (!HasTile(position.index, position.height) || HasTile(position.index, position.height + 1)) {
            if (IngameGui.Life > 0) {
                IngameGui.Life--;
                GameController.Instance.onShieldUsed();
                Place(lastTile);
                return;
            }
            GameController.Instance.KillBall();
            return;
        }
        lastTile = position;
        Tile tile = level.GetTile(position);
        GameController.Instance.PickUp(tile.data);
        if (level.data.checkpoints.ContainsKey(position)) {
            GameController.Instance.SaveCheckpoint(tile.data);
        }
        if (Lane() != lane) {
            lane = Lane();
            onLaneChange(lane);
        }
        if (position.index >= lastColumn) {
            GameController.Instance.FinishGame();
        }
    }

    bool HasTile(int index, int height) {
        return level.GetTile(new Position(index, height)) != null;
    }

    LaneType Lane() {
        return LaneCalculator.GetDifficultyForHeight(ball.GetPosition().height, ConfigDatabase.Instance.levelConfig);
    }

    /// <summary>
    /// The ball sits on its tile: one tile above the tile's centre.
    /// </summary>
    void Place(Position position) {
        ConfigDatabase.LevelConfig config = ConfigDatabase.Instance.levelConfig;
        ball.position = position;
        ball.transform.position = level.transform.position + new Vector3(position.index * config.tileWidth + config.tileWidth / 2,
            position.height * config.tileHeight + config.tileHeight / 2, 0);
    }
}
