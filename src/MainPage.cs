using UnityEngine;

/// <summary>
/// The main menu page: its left menu holds one child per page (Menu, Options, Profile, Help,
/// Credit) that MainMenu's buttons fill and switch.
/// </summary>
public class MainPage : MonoBehaviour
{
	public GameObject menuLeftView;

	public UILabel soundLabel;
	public UILabel musicLabel;
	public UILabel controlLabel;
	public UILabel languageLabel;
	public UILabel facebookLabel;

	public UILabel levelLabel;
	public UILabel experienceLabel;
	public UILabel candiesLabel;
	public UILabel candyMissesLabel;
	public UILabel powerCandiesLabel;
	public UILabel secondsPlayedLabel;
	public UILabel runDistanceLabel;

	/// <summary>
	/// Shows the left menu's child of that name ("Menu", "Options", "Profile", ...) and hides the
	/// others.
	/// </summary>
	public void ShowLeftMenuWithName(string menuName)
	{
		foreach (Transform child in menuLeftView.transform)
		{
			child.gameObject.SetActive(child.name == menuName);
		}
	}

	private static void SetOnOff(UILabel label, PlayerInfo.InfoType infoType)
	{
		// Any nonzero state counts as on.
		Utility.Localize(label, PlayerInfo.INSTANCE.GetInfo(infoType) != 0 ? "On" : "Off");
	}

	public void SetSound()
	{
		SetOnOff(soundLabel, PlayerInfo.InfoType.SOUND_STATE);
	}

	public void SetMusic()
	{
		SetOnOff(musicLabel, PlayerInfo.InfoType.MUSIC_STATE);
	}

	public void SetControl()
	{
		Utility.Localize(controlLabel, PlayerInfo.INSTANCE.GetInfo(PlayerInfo.InfoType.SENSOR_CONTROL_MODE) != 0 ? "Sensor" : "Touch");
	}

	public void SetLanguage()
	{
		languageLabel.text = Localization.language;
	}

	/// <summary>
	/// MainMenu's FacebookBtn compares this label with the localized "Login" and "Logout".
	/// </summary>
	public void SetFaceBookLoginOrLogout()
	{
		Utility.Localize(facebookLabel, GameFacebook.instance.loggedIn ? "Logout" : "Login");
	}

	public void FillProfileData()
	{
		levelLabel.text = PlayerInfo.INSTANCE.GetInfo(PlayerInfo.InfoType.LEVEL).ToString();
		experienceLabel.text = LevelExpCalculator.INSTANCE.CurrentExperiencePercentageInteger() + "%";
		SetStatistic(candiesLabel, STCountType.COUNT_CANDIES);
		SetStatistic(candyMissesLabel, STCountType.COUNT_CANDY_MISSES);
		SetStatistic(powerCandiesLabel, STCountType.COUNT_POWER_CANDIES);
		SetStatistic(secondsPlayedLabel, STCountType.COUNT_SECONDS_PLAYED);
		SetStatistic(runDistanceLabel, STCountType.COUNT_RUN_DISTANCE);
	}

	private static void SetStatistic(UILabel label, STCountType countType)
	{
		label.text = Mathf.FloorToInt(StatisticModel.INSTANCE.GetAmountFromCountType(countType, STRangeType.RANGE_TOTAL)).ToString();
	}
}
