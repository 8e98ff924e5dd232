/// <summary>
/// Mission names: a mission is named by its count type, and shown with a localized format.
/// </summary>
public class MissionDataV2
{
	private static MissionDataV2 mInstance = null;

	public static MissionDataV2 INSTANCE
	{
		get
		{
			if (mInstance == null)
			{
				mInstance = new MissionDataV2();
			}
			return mInstance;
		}
	}

	public string CountTypeStringFromCountType(STCountType countType)
	{
		return countType.ToString();
	}

	/// <summary>
	/// {0} is the target (minutes for seconds played); "/n" separates the two display lines.
	/// </summary>
	public string MissionNameFormatWithCountType(STCountType countType, STRangeType rangeType)
	{
		return Localization.Localize(this.CountFormat(countType)) + "/n" + Localization.Localize(this.RangeText(rangeType));
	}

	private string CountFormat(STCountType countType)
	{
		switch (countType)
		{
		case STCountType.COUNT_CANDIES:
			return "Eat {0} candies";
		case STCountType.COUNT_CANDY_MISSES:
			return "Miss {0} candies";
		case STCountType.COUNT_POWER_CANDIES:
			return "Eat {0} power candies";
		case STCountType.COUNT_POINT_CANDIES_NON_TRACKED:
			return "Eat {0} point candies";
		case STCountType.COUNT_SECONDS_PLAYED:
			return "Play {0} minutes";
		default:
			return "Run {0} meters";
		}
	}

	private string RangeText(STRangeType rangeType)
	{
		switch (rangeType)
		{
		case STRangeType.RANGE_GAME_START:
			return "in one game";
		case STRangeType.RANGE_MISSION_START:
			return "over several games";
		default:
			return "in total";
		}
	}
}
