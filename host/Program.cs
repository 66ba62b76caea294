/*
 * Runs the game with no window. Setup sets the data path, the four-scene build list and the scene
 * builder. Main then sets network reachability, logs each scene load and loads Loader. It then
 * treats each standard input line as a command until input ends or "quit" arrives. Each command
 * moves time forward through Engine: wait runs frames, click presses and releases a named active
 * object, tap and back pulse input buttons, touch sends a touch and a mouse press at a point, and
 * screen prints the visible texts. All feedback goes to standard output.
 */
using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Does Unity's part: the build list, the scenes' objects, the frames, and the player's input read
/// from standard input, one command a line.
/// </summary>
public static class Program
{
    public static void Main()
    {
        // GAME_DATA overrides the data folder; without it the folder is "save" under the
        // application's base directory.
        Setup(Environment.GetEnvironmentVariable("GAME_DATA") ?? Path.Combine(AppContext.BaseDirectory, "save"));
        // Online as a phone usually is; GAME_OFFLINE (any value) starts it with no connection.
        Application.internetReachability = Environment.GetEnvironmentVariable("GAME_OFFLINE") == null
            ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
        // The handler is attached before LoadScene, so the Loader scene's own load is printed as
        // well.
        SceneManager.sceneLoaded += (scene, mode) => Console.WriteLine("scene " + scene.name + " loaded");
        SceneManager.LoadScene("Loader");

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Runs of spaces are collapsed and blank lines are skipped. A missing or non-numeric
            // argument to wait or touch throws, and nothing here catches it.
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                continue;
            }
            switch (words[0])
            {
                case "wait":
                    Wait(Number(words[1]));
                    break;
                case "click":
                    float hold;
                    // A final number counts as the hold time only when at least two words follow
                    // "click". For example, "click Play 0.5" clicks "Play" and holds for 0.5
                    // seconds, and "click Level 3" looks for "Level" and holds for 3 seconds.
                    // "click 2" looks for an object named "2".
                    if (words.Length > 2 && float.TryParse(words[words.Length - 1], NumberStyles.Float, CultureInfo.InvariantCulture, out hold))
                    {
                        Click(string.Join(" ", words, 1, words.Length - 2), hold);
                    }
                    else
                    {
                        Click(string.Join(" ", words, 1, words.Length - 1), 0f);
                    }
                    break;
                case "tap":
                    Press("jump");
                    break;
                case "back":
                    Press("back");
                    break;
                case "touch":
                    TouchAt(Number(words[1]), Number(words[2]));
                    break;
                case "screen":
                    PrintScreen();
                    break;
                case "quit":
                    return;
                default:
                    Console.WriteLine("unknown command: " + line);
                    break;
            }
        }
    }

    /// <summary>
    /// What the host sets before the first scene loads; the tests start the same way.
    /// </summary>
    public static void Setup(string dataPath)
    {
        // CreateDirectory does nothing if the folder already exists, so repeated starts reuse
        // saved data.
        Directory.CreateDirectory(dataPath);
        Application.persistentDataPath = dataPath;
        // Engine.Reset runs before the build list and the scene builder are set.
        Engine.Reset();
        SceneManager.SetBuildList("Loader", "MainMenu", "Game", "Editor");
        Engine.SceneBuilder = Scenes.Build;
    }

    static float Number(string word)
    {
        return float.Parse(word, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Runs the frames as Engine.Run does; in the Loader scene each turn of the loading circle is printed.
    /// </summary>
    static void Wait(float seconds)
    {
        // The 1e-3 subtracted before rounding up absorbs float error. For example, if FrameTime
        // were 1/60, "wait 1" would give 60 frames rather than 61. Zero or negative seconds run no
        // frames.
        int frames = (int)Math.Ceiling(seconds / Engine.FrameTime - 1e-3);
        float? angle = CircleAngle();
        for (int i = 0; i < frames; i++)
        {
            Engine.Frame();
            float? turned = CircleAngle();
            // A line is printed only while the circle exists in Loader and only when the rounded
            // angle has changed since the previous frame.
            if (turned != null && turned != angle)
            {
                Console.WriteLine("LoadingCircle z " + turned);
            }
            angle = turned;
        }
    }

    static float? CircleAngle()
    {
        LoadingCircle circle = UnityEngine.Object.FindObjectOfType<LoadingCircle>();
        // Returns null in any scene other than Loader, even if a LoadingCircle is found.
        if (circle == null || SceneManager.GetActiveScene().name != "Loader")
        {
            return null;
        }
        return Mathf.Round(circle.transform.eulerAngles.z);
    }

    static void Click(string name, float hold)
    {
        GameObject target = GameObject.Find(name);
        if (target == null)
        {
            Console.WriteLine("no active object " + name);
            return;
        }
        // The press and the release are separated by the hold time, or by one frame when there is
        // no hold. A final frame then lets the release be processed.
        EventSystem.PointerDown(target);
        if (hold > 0f)
        {
            Engine.Run(hold);
        }
        else
        {
            Engine.Frame();
        }
        EventSystem.PointerUp(target);
        Engine.Frame();
    }

    static void Press(string button)
    {
        // The button is held for exactly one frame and released for one frame.
        Input.SetButton(button, true);
        Engine.Frame();
        Input.SetButton(button, false);
        Engine.Frame();
    }

    static void TouchAt(float x, float y)
    {
        Vector2 point = new Vector2(x, y);
        // The touch and the mouse are driven together, so code that reads either input sees the
        // same press.
        Input.SetTouches(new Touch { position = point, phase = TouchPhase.Began });
        Input.SetMouse(true, point);
        Engine.Frame();
        Input.SetTouches(new Touch { position = point, phase = TouchPhase.Ended });
        Input.SetMouse(false, point);
        Engine.Frame();
        // The touches are cleared at the end so later frames see none.
        Input.SetTouches();
    }

    /// <summary>
    /// The scene's name, then each active object showing a Text, buttons marked.
    /// </summary>
    static void PrintScreen()
    {
        Scene scene = SceneManager.GetActiveScene();
        Console.WriteLine("scene " + scene.name);
        foreach (GameObject root in scene.GetRootGameObjects())
        {
            foreach (Text text in root.GetComponentsInChildren<Text>())
            {
                // Disabled Text components and Texts on inactive objects are skipped.
                if (!text.enabled || !text.gameObject.activeInHierarchy)
                {
                    continue;
                }
                Transform parent = text.transform.parent;
                // A Text is marked as a button when a Button sits on its own object or on its
                // direct parent; grandparents are not checked.
                bool button = text.GetComponent<Button>() != null || (parent != null && parent.GetComponent<Button>() != null);
                // Newlines in the text are printed as " / ", so each Text stays on one output
                // line.
                Console.WriteLine("  " + text.gameObject.name + (button ? " [button]" : "") + ": " + text.text.Replace("\n", " / "));
            }
        }
        float? angle = CircleAngle();
        if (angle != null)
        {
            Console.WriteLine("  LoadingCircle z " + angle);
        }
    }
}
