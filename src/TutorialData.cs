using System;

/// <summary>
/// A tutorial section to play: its level resource ("tutorial" + sectionNumber) and its tempo.
/// </summary>
[Serializable]
public class TutorialData {
    public string levelResource;
    public int sectionNumber;
    public float bpm;
}
