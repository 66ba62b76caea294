using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Small builders for what a scene file holds: objects under a parent, texts, buttons bound to
/// the method the scene binds, and prefabs kept outside the scene.
/// </summary>
public static class Ui
{
    public static GameObject Node(string name, Transform parent, bool active = true)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            go.transform.SetParent(parent, false);
        }
        go.SetActive(active);
        return go;
    }

    public static T Add<T>(string name, Transform parent, bool active = true) where T : Component
    {
        return Node(name, parent, active).AddComponent<T>();
    }

    public static Text Label(string name, Transform parent, string text = "")
    {
        Text label = Add<Text>(name, parent);
        label.text = text;
        return label;
    }

    /// <summary>
    /// A button showing its label on itself, so the screen lists it under the name a click takes.
    /// </summary>
    public static Button Button(string name, Transform parent, string label, UnityAction onClick = null)
    {
        Button button = Add<Button>(name, parent);
        button.gameObject.AddComponent<Text>().text = label;
        if (onClick != null)
        {
            button.onClick.AddListener(onClick);
        }
        return button;
    }

    /// <summary>
    /// A prefab: a component on an object that never wakes; Instantiate copies it.
    /// </summary>
    public static T Prefab<T>(string name) where T : Component
    {
        return Engine.Prefab(name).AddComponent<T>();
    }
}
