using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// The three active missions, kept in PlayerPrefs. A mission is known by its count type's name,
/// so no two active missions share a count type.
/// </summary>
public class MissionModelCal
{
	private const int ACTIVE_MISSION_COUNT = 3;

	private const string ACTIVE_MISSIONS_KEY = "ActiveMissions";

	// Only these counters advance during a round (Candy and EatCandy add them).
	private static readonly STCountType[] MISSION_COUNT_TYPES = new STCountType[]
	{
		STCountType.COUNT_CANDIES,
		STCountType.COUNT_POWER_CANDIES,
		STCountType.COUNT_CANDY_MISSES
	};

	private List<MissionInfo> mActiveMissions = null;

	private List<MissionInfo> mMissionNamesAndStatus = null;

	private MissionConfig mMissionConfig = null;

	private static MissionModelCal mInstance = null;

	public static MissionModelCal INSTANCE
	{
		get
		{
			if (mInstance == null)
			{
				mInstance = new MissionModelCal();
			}
			return mInstance;
		}
	}

	private MissionConfig GetMissionConfig()
	{
		if (this.mMissionConfig == null)
		{
			this.mMissionConfig = Resources.Load<MissionConfig>("MissionConfig");
		}
		return this.mMissionConfig;
	}

	/// <summary>
	/// Loads the saved missions, or starts three new ones the first time.
	/// </summary>
	public List<MissionInfo> ActiveMissions()
	{
		if (this.mActiveMissions == null)
		{
			string saved = PlayerPrefs.GetString(ACTIVE_MISSIONS_KEY);
			if (!string.IsNullOrEmpty(saved))
			{
				this.mActiveMissions = JsonConvert.DeserializeObject<List<MissionInfo>>(saved);
			}
			else
			{
				this.mActiveMissions = new List<MissionInfo>();
				while (this.mActiveMissions.Count < ACTIVE_MISSION_COUNT)
				{
					this.AddNewMissionAtIndex(this.CreateNewMissionInfo(), this.mActiveMissions.Count);
				}
			}
		}
		return this.mActiveMissions;
	}

	/// <summary>
	/// The missions as last updated: a mission replaced since then stays here, so the results
	/// screen can still show a completed mission's rewards after it was replaced.
	/// </summary>
	public List<MissionInfo> ActiveMissionNamesAndStatus()
	{
		if (this.mMissionNamesAndStatus == null)
		{
			this.mMissionNamesAndStatus = new List<MissionInfo>(this.ActiveMissions());
		}
		return this.mMissionNamesAndStatus;
	}

	public void FindOrUpdateActiveMissionNamesAndStatus()
	{
		this.UpdateMissionNamesAndStatus();
	}

	/// <summary>
	/// Refreshes lines and status in place; StatisticModel enumerates the list while calling this.
	/// </summary>
	public void UpdateMissionNamesAndStatus()
	{
		foreach (MissionInfo missionInfo in this.ActiveMissions())
		{
			// A mission stays complete once reached, until it is replaced.
			if (StatisticModel.INSTANCE.GetAmountFromCountType(missionInfo.countType, missionInfo.rangeType) >= missionInfo.amount)
			{
				missionInfo.status = true;
			}
			this.SetMissionLines(missionInfo);
		}
		this.mMissionNamesAndStatus = new List<MissionInfo>(this.mActiveMissions);
		this.SaveActiveMissions();
	}

	/// <summary>
	/// Marks the mission complete without removing it; StatisticModel enumerates the list while
	/// calling this.
	/// </summary>
	public void CompleteActiveMissionName(string missionName)
	{
		int index = this.IndexOfActiveMission(missionName);
		if (index >= 0)
		{
			this.mActiveMissions[index].status = true;
			this.SaveActiveMissions();
		}
	}

	public void IncreaseAmountCompletedForMissionName(string missionName)
	{
		PlayerPrefs.SetInt(this.CompletedKey(missionName), this.AmountCompletedForMissionName(missionName) + 1);
	}

	/// <summary>
	/// Returns the index the mission had, or -1 when no active mission has that name.
	/// </summary>
	public int RemoveActiveMissionName(string missionName)
	{
		int index = this.IndexOfActiveMission(missionName);
		if (index >= 0)
		{
			this.mActiveMissions.RemoveAt(index);
			this.SaveActiveMissions();
		}
		return index;
	}

	/// <summary>
	/// A mission for a count type no active mission has. Its points are 1 plus the times that
	/// count type was completed, up to the number of reward rows; the target is the points times
	/// the config's amount for one point of its range, and the rewards are the row for its points.
	/// </summary>
	public MissionInfo CreateNewMissionInfo()
	{
		List<STCountType> freeCountTypes = new List<STCountType>();
		foreach (STCountType countType in MISSION_COUNT_TYPES)
		{
			if (this.IndexOfActiveMission(MissionDataV2.INSTANCE.CountTypeStringFromCountType(countType)) < 0)
			{
				freeCountTypes.Add(countType);
			}
		}
		int typeIndex = Mathf.FloorToInt(UnityEngine.Random.value * freeCountTypes.Count);
		if (typeIndex >= freeCountTypes.Count)
		{
			typeIndex = freeCountTypes.Count - 1;
		}
		MissionInfo missionInfo = new MissionInfo();
		missionInfo.countType = freeCountTypes[typeIndex];
		missionInfo.rangeType = UnityEngine.Random.value < 0.5f ? STRangeType.RANGE_GAME_START : STRangeType.RANGE_MISSION_START;

		MissionConfig config = this.GetMissionConfig();
		int level = this.AmountCompletedForMissionName(MissionDataV2.INSTANCE.CountTypeStringFromCountType(missionInfo.countType));
		if (level > config.RewardInfos.Count - 1)
		{
			level = config.RewardInfos.Count - 1;
		}
		MissionAmountForOnePoint amountForOnePoint = missionInfo.rangeType == STRangeType.RANGE_GAME_START ? config.GameStartMissionAmount : config.MissionStartMissionAmount;
		missionInfo.amount = this.AmountForOnePoint(amountForOnePoint, missionInfo.countType) * (level + 1);

		RewardsInfo rewards = config.RewardInfos[level];
		missionInfo.coins = rewards.coins + Mathf.RoundToInt(UnityEngine.Random.Range(0f, (float)rewards.coinsRandom));
		missionInfo.xp = rewards.xp + Mathf.RoundToInt(UnityEngine.Random.Range(0f, (float)rewards.xpRandom));
		// Fractional diamonds give a chance of one more.
		missionInfo.diamonds = Mathf.FloorToInt(rewards.diamonds + UnityEngine.Random.Range(0f, rewards.diamondsRandom));

		this.SetMissionLines(missionInfo);
		return missionInfo;
	}

	/// <summary>
	/// Starts the mission's counters from zero and puts it at the index (at the end when the
	/// index is outside the list).
	/// </summary>
	public void AddNewMissionAtIndex(MissionInfo missionInfo, int index)
	{
		List<MissionInfo> list = this.ActiveMissions();
		if (index < 0 || index > list.Count)
		{
			index = list.Count;
		}
		StatisticModel.INSTANCE.SetAmount(0f, missionInfo.countType, STRangeType.RANGE_MISSION_START);
		StatisticModel.INSTANCE.SetAmount(0f, missionInfo.countType, STRangeType.RANGE_GAME_START);
		StatisticModel.INSTANCE.SaveMissionToSDCard();
		list.Insert(index, missionInfo);
		this.SaveActiveMissions();
	}

	private int IndexOfActiveMission(string missionName)
	{
		List<MissionInfo> list = this.ActiveMissions();
		for (int i = 0; i < list.Count; i++)
		{
			if (MissionDataV2.INSTANCE.CountTypeStringFromCountType(list[i].countType) == missionName)
			{
				return i;
			}
		}
		return -1;
	}

	private string CompletedKey(string missionName)
	{
		return "MissionCompleted-" + missionName;
	}

	private int AmountCompletedForMissionName(string missionName)
	{
		return PlayerPrefs.GetInt(this.CompletedKey(missionName), 0);
	}

	private float AmountForOnePoint(MissionAmountForOnePoint amountForOnePoint, STCountType countType)
	{
		if (countType == STCountType.COUNT_POWER_CANDIES)
		{
			return amountForOnePoint.powerCandies;
		}
		if (countType == STCountType.COUNT_CANDY_MISSES)
		{
			return amountForOnePoint.candyMisses;
		}
		return amountForOnePoint.candies;
	}

	private void SetMissionLines(MissionInfo missionInfo)
	{
		string name = string.Format(MissionDataV2.INSTANCE.MissionNameFormatWithCountType(missionInfo.countType, missionInfo.rangeType), missionInfo.amount);
		string[] lines = name.Split(new string[] { "/n" }, StringSplitOptions.None);
		missionInfo.firstLine = lines[0];
		missionInfo.secondLine = lines.Length > 1 ? lines[1] : string.Empty;
	}

	private void SaveActiveMissions()
	{
		PlayerPrefs.SetString(ACTIVE_MISSIONS_KEY, JsonConvert.SerializeObject(this.mActiveMissions));
	}
}
