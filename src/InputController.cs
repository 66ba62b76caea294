/*
 * Turns Unity button and mouse input into jump, hold and back events and passes each one to every
 * registered listener in the order they were added. It also counts which half of the screen each
 * jump tap lands on. Awake sets the shared instance and loads the saved counts, Start subscribes
 * to the game-end event, and Update polls input once per frame.
 */
using System.Collections.Generic;
using UnityEngine;

public class InputController : MonoBehaviour
{
    public const string JumpButton = "jump";
    public const string BackButton = "back";
    private static InputController instance;
    private bool previouslyHeldDown;
    private const string LeftTapsKey = "LeftTaps";
    private const string RightTapsKey = "RightTaps";
    private int leftTaps;
    private int rightTaps;
    public bool inputEnaled = true;
    private LinkedList<IInputListener> inputListeners = new LinkedList<IInputListener>();

    public static InputController Instance { get { return instance; } }

    public void AddInputListener(IInputListener listener)
    {
        inputListeners.AddLast(listener);
    }

    public void RemoveInputListener(IInputListener listener)
    {
        inputListeners.Remove(listener);
    }

    void Awake()
    {
        instance = this;
        leftTaps = PlayerPrefs.GetInt(LeftTapsKey, 0);
        rightTaps = PlayerPrefs.GetInt(RightTapsKey, 0);
    }

    void Start()
    {
        // If GameController.Instance is null here, OnGameEnded is never subscribed, so the tap
        // counts are never reported or saved.
        if (GameController.Instance != null)
        {
            GameController.Instance.onGameEnded += OnGameEnded;
        }
    }

    void Update()
    {
        if (Input.GetButtonDown(BackButton))
        {
            InputOccurred(InputEventType.Back);
        }
        // Back is checked before this line, so it still reaches listeners while inputEnaled is
        // false; jump and hold handling stop here.
        if (!inputEnaled) return;
        if (PlatformChecker.PlatformType == PlatformTypes.WebGL && GameController.Instance != null)
        {
            if (GameController.Instance.state == GameState.Initialized || GameController.Instance.state == GameState.BallAppeared)
            {
                //判断 虚拟按键区域
                var p = Input.mousePosition;
                // On WebGL during Initialized or BallAppeared, clicks in a bottom-left rectangle
                // are dropped. With a 1000-pixel-high screen that rectangle covers y below 424 and
                // x below about 215. Returning early also skips hold tracking, so
                // previouslyHeldDown keeps its old value.
                var vkH = 0.424f;//虚拟按键区域 占 总高度比
                var verticalMinN = Screen.height * vkH;

                var vkW = 0.507f;//点击区域 占 虚拟按键区域比
                var horizontalMinN = verticalMinN * vkW;

                if (p.x < horizontalMinN && p.y < verticalMinN)
                {
                    return;
                }
            }
        }
        if (Input.GetButtonDown(JumpButton))
        {
            TapSideStatistics(Input.mousePosition);
            InputOccurred(InputEventType.Jump);
        }
        bool currentlyHeldDown = Input.GetButton(JumpButton);
        // Hold events fire only on the frame where the button state differs from the previous
        // frame's state.
        if (!previouslyHeldDown && currentlyHeldDown)
        {
            InputOccurred(InputEventType.HoldDown);
        }
        if (previouslyHeldDown && !currentlyHeldDown)
        {
            InputOccurred(InputEventType.HoldUp);
        }
        previouslyHeldDown = currentlyHeldDown;
    }

    private void InputOccurred(InputEventType type)
    {
        // Listeners should not add or remove themselves inside this loop, because changing a
        // LinkedList while enumerating it throws.
        foreach (var listener in inputListeners)
        {
            listener.InputOccurred(type);
        }
    }

    private void OnGameEnded(bool success)
    {
        // For example, 120 left and 80 right taps reach 200, so TapSide_Left is logged and both
        // counts reset to zero; a tie logs right. Below 200 the counts are only saved, and they
        // keep growing across games.
        if (leftTaps + rightTaps >= 200)
        {
            if (leftTaps > rightTaps)
            {
                AnalyticsManager.CheckedLogEvent("TapSide_Left", null);
            }
            else
            {
                AnalyticsManager.CheckedLogEvent("TapSide_Right", null);
            }
            leftTaps = 0;
            rightTaps = 0;
        }
        PlayerPrefs.SetInt(LeftTapsKey, leftTaps);
        PlayerPrefs.SetInt(RightTapsKey, rightTaps);
        PlayerPrefs.Save();
    }

    private void TapSideStatistics(Vector2 tapPoint)
    {
        // Screen.width / 2 is integer division, so on a 1081-pixel-wide screen a tap at x = 540.5
        // counts as a right tap.
        bool leftTap = tapPoint.x < Screen.width / 2;
        if (leftTap)
        {
            leftTaps++;
        }
        else
        {
            rightTaps++;
        }
    }
}
