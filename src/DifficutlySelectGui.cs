/*
 * Each difficulty button records its choice for today's daily challenge and starts covering the
 * screen. After the cover's transition time it loads the first level scene, passing today's
 * challenge data under the key "dailyChallenge".
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Picks today's daily challenge difficulty, then begins the challenge in the Game scene.
/// </summary>
public class DifficutlySelectGui : MenuPanel {

	public void ButtonEasy() {
		Select(DailyChallengeDifficulty.Easy);
	}

	public void ButtonMedium() {
		Select(DailyChallengeDifficulty.Medium);
	}

	public void ButtonHard() {
		Select(DailyChallengeDifficulty.Hard);
	}

	private void Select(DailyChallengeDifficulty difficulty) {
		DailyEventController.Instance.SetDifficultyForToday(difficulty);
		ScreenTransition.Instance.Cover(0);
		StartCoroutine(LoadLevelAfter(DailyEventController.Instance.GetDailyChallengeDataForToday(), ScreenTransition.Instance.transitionTime));
	}

	private IEnumerator LoadLevelAfter(DailyChallengeData dailyChallengeData, float seconds) {
		// Waits as long as the cover transition lasts, so the scene switches once the screen is
		// covered.
		yield return new WaitForSeconds(seconds);
		Hashtable data = new Hashtable();
		data["dailyChallenge"] = dailyChallengeData;
		SceneLoader.LoadLevel(SceneLoader.FirstLevelScene, true, data);
	}
}
