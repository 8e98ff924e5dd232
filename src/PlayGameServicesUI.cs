using UnityEngine;

public class PlayGameServicesUI
{
	private static PlayGameServicesUI mInstance;

	public static PlayGameServicesUI instance
	{
		get
		{
			if (mInstance == null)
			{
				mInstance = new PlayGameServicesUI();
			}
			return mInstance;
		}
	}

	public void SubmitByKey(string achievementId)
	{
		PlayGameServices.unlockAchievement(achievementId, true);
	}

	/// <summary>
	/// Only the Android id is submitted. The steps already sent are kept in PlayerPrefs, so the
	/// achievement is taken up to value and a value is never counted twice.
	/// </summary>
	public void SubmitAchievementWithValue(string iosId, string androidId, string kindleId, int value)
	{
		string key = "AchievementSteps_" + androidId;
		int submittedSteps = PlayerPrefs.GetInt(key);
		if (value > submittedSteps)
		{
			PlayGameServices.incrementAchievement(androidId, value - submittedSteps);
			PlayerPrefs.SetInt(key, value);
		}
	}

	public void SubmitAchievementWithValue(string iosId, string androidId)
	{
		PlayGameServices.incrementAchievement(androidId, 1);
	}
}
