/*
 * Watches presses on its UI element for a hidden sequence of short and long presses. Each release
 * records whether the press was long, and the newest presses are compared with a stored pattern.
 * On a match it marks the tutorial completed and loads the main menu scene with initialStart set
 * to true.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.EventSystems;

public class SuperSecret : MonoBehaviour , IPointerDownHandler, IPointerUpHandler{

    private const float longThreshold = 0.4f;
    private float downStartedTime;
    private List<bool> list;
    private List<bool> skip;

    /// <summary>
    /// The pattern is built here, where true stands for a long press; its twelve entries are
    /// compared against the newest twelve recorded presses.
    /// </summary>
    public SuperSecret()
    {
        list = new List<bool>();
        skip = new List<bool>();
        skip.Add(false);
        skip.Add(false);
        skip.Add(false);
        skip.Add(true);
        skip.Add(false);
        skip.Add(true);
        skip.Add(false);
        skip.Add(false);
        skip.Add(false);
        skip.Add(true);
        skip.Add(true);
        skip.Add(false);
    }


    public void OnPointerDown(PointerEventData eventData)
    {
        Debug.Log("Down");
        downStartedTime = Time.time;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        Debug.Log("Up " + (Time.time - downStartedTime));   
        // A press held longer than longThreshold counts as true.
        list.Add((Time.time - downStartedTime) > longThreshold);
        Check();
    }

    private void Check()
    {
        if(IsTailing(list, skip))
        {
            SaveManager.Instance.RegisterTutorialCompleted();
            Hashtable data = new Hashtable();
            data["initialStart"] = true;
            SceneLoader.LoadLevel(SceneLoader.MainMenuScene, false, data);
        }
    }

    /// <summary>
    /// Compares from the end backwards: i = 1 pairs the last press with the last pattern entry.
    /// Presses are never removed, so a match can follow any number of earlier presses, and fewer
    /// presses than pattern entries returns false.
    /// </summary>
    private bool IsTailing(List<bool> list, List<bool> skip)
    {
        int listSize = list.Count;
        int skipSize = skip.Count;

        if(listSize < skipSize)
        {
            return false;
        }

        for(int i = 1; i <= skip.Count; i++)
        {
            if(skip[skipSize-i] != list[listSize-i])
            {
                return false;
            }
        }
        return true;
    }
}
