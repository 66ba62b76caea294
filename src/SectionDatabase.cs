using UnityEngine;

/// <summary>
/// Prefab of the level sections the daily challenge is put together from, per difficulty.
/// </summary>
public class SectionDatabase : MonoBehaviour {
    public static SectionDatabase Instance;

    public string[] easySections = { "section_easy_1", "section_easy_2", "section_easy_3" };
    public string[] mediumSections = { "section_medium_1", "section_medium_2", "section_medium_3" };
    public string[] hardSections = { "section_hard_1", "section_hard_2", "section_hard_3" };

    void Awake() {
        Instance = this;
    }
}
