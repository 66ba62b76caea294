/*
 * Fills a grid layout with one level button per level in a pack. Each button gets its level's
 * saved points, stars and lock state from SaveManager, plus the configured points total. Buttons
 * from an earlier call are destroyed first, and the first new button is returned so the caller can
 * give it input focus.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelGrid : MonoBehaviour {

	public LevelButton levelButtonprefab;
	public GridLayoutGroup gridLayout;

	public GameObject ShowLevelPack(LevelSelectGui levelSelectGui, int packNumber, LevelPack levelPack) {
		Clear ();
		GameObject firstSelected = null;
		for (int i = 0; i < levelPack.levelResources.Length; i++) {
			int points = SaveManager.Instance.GetLevelProgress(packNumber, i).pointsCollected;
			int pointsTotal = ConfigDatabase.Instance.pointsConfig.TotalPoints;
            int stars = SaveManager.Instance.GetCollectedStarsForLevel (packNumber, i);
			bool locked = !SaveManager.Instance.IsLevelUnlcokked(packNumber, i);

			LevelButton button = Instantiate(levelButtonprefab);
			button.transform.SetParent (gridLayout.transform);
			// Scale is reset after reparenting so each button shows at its prefab's unit size
			// inside the grid.
			button.transform.localScale = Vector3.one;
			button.Setup(levelSelectGui, levelPack.levelResources[i], packNumber, i, points, pointsTotal, stars, locked);

			if (i == 0) {
				firstSelected = button.gameObject;
			}
		}
		// Stays null when the pack has no level resources.
		return firstSelected;
	}

	private void Clear() {
		foreach (LevelButton button in gameObject.GetComponentsInChildren<LevelButton>()) {
			Destroy(button.gameObject);
		}
	}
}
