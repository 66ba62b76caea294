using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One level of the level select grid: its number, points, stars or lock. A click on an unlocked
/// one starts the level.
/// </summary>
public class LevelButton : MonoBehaviour {

	public Text label;
	public Image lockImage;

	private LevelSelectGui levelSelectGui;
	private string levelResource;
	private int pack;
	private int level;
	private bool locked;

	void Awake() {
		// Bound here rather than in the prefab, so each instance calls itself.
		GetComponent<Button>().onClick.AddListener(ButtonClicked);
	}

	public void Setup(LevelSelectGui levelSelectGui, string levelResource, int pack, int level, int points, int pointsTotal, int stars, bool locked) {
		this.levelSelectGui = levelSelectGui;
		this.levelResource = levelResource;
		this.pack = pack;
		this.level = level;
		this.locked = locked;

		name = "Level" + (level + 1);
		lockImage.gameObject.SetActive(locked);
		if (locked) {
			label.text = (level + 1) + " locked";
		} else {
			label.text = (level + 1) + "  " + points + "/" + pointsTotal + " " + new string('★', stars) + new string('☆', 3 - stars);
		}
	}

	public void ButtonClicked() {
		if (!locked) {
			levelSelectGui.OnLevelButtonClicked(levelResource, pack, level);
		}
	}
}
