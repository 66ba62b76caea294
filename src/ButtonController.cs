using System;
using UnityEngine;

/// <summary>
/// onClickEvent is raised with false when a screen that took over the buttons (a reward video,
/// more games) is done; nothing listens to it.
/// </summary>
public class ButtonController : MonoBehaviour {
    public static Action<bool> onClickEvent = (clicked) => { };
}
