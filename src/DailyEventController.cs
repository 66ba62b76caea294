using System;
using UnityEngine;

/// <summary>
/// The daily challenge's day: the time left until the next local midnight, and the difficulty
/// picked for today (kept in PlayerPrefs with the day it was picked on).
/// </summary>
public class DailyEventController : MonoBehaviour {

	private const string DayKey = "DailyChallengeDay";
	private const string DifficultyKey = "DailyChallengeDifficulty";
	private static readonly DateTime FirstDay = new DateTime(2000, 1, 1);

	public static DailyEventController Instance { get; private set; }

	void Awake() {
		Instance = this;
	}

	public static int Today {
		get {
			return (int)(DateTime.Now.Date - FirstDay).TotalDays;
		}
	}

	public string GetNextDayFormattedCountdown() {
		TimeSpan left = DateTime.Now.Date.AddDays(1) - DateTime.Now;
		return string.Format("{0:00}:{1:00}:{2:00}", (int)left.TotalHours, left.Minutes, left.Seconds);
	}

	public DailyChallengeData GetDailyChallengeDataForToday() {
		DailyChallengeData data = new DailyChallengeData();
		data.day = Today;
		data.difficulty = DailyChallengeDifficulty.Unknown;
		if (PlayerPrefs.GetInt(DayKey, -1) == data.day) {
			data.difficulty = (DailyChallengeDifficulty)PlayerPrefs.GetInt(DifficultyKey, 0);
		}
		return data;
	}

	public void SetDifficultyForToday(DailyChallengeDifficulty difficulty) {
		PlayerPrefs.SetInt(DayKey, Today);
		PlayerPrefs.SetInt(DifficultyKey, (int)difficulty);
		PlayerPrefs.Save();
	}
}
