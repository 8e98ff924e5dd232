/*
 * Keeps mission counters as floats keyed by count type and range, held in memory and loaded lazily
 * from PlayerPrefs. AddAmount buffers small time and distance increments, then adds the amount to
 * the total range. When GameManager.modeGame is 1, it also adds it to the mission-start and
 * game-start ranges. Each write goes through RecordAmount, which checks the active missions for a
 * target crossed by the new value, shows the completed-mission dialog and marks the mission
 * complete. Values reach PlayerPrefs only when SaveMissionToSDCard is called.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

public class StatisticModel
{
	private int currentPointCandies;

	private float runDistanceCache;

	private float secondsPlayedCache;

	private Dictionary<string, float> mMissionAmoumts = new Dictionary<string, float>();

	private static StatisticModel mInstance = null;

	private static object mLockObject = new object();

	/// <summary>
	/// Lazily created singleton; the second null check inside the lock stops two threads that both
	/// saw null from creating two instances.
	/// </summary>
	public static StatisticModel INSTANCE
	{
		get
		{
			if (StatisticModel.mInstance == null)
			{
				lock (StatisticModel.mLockObject)
				{
					if (StatisticModel.mInstance == null)
					{
						StatisticModel.mInstance = new StatisticModel();
					}
				}
			}
			return StatisticModel.mInstance;
		}
	}

	private StatisticModel()
	{
	}

	private string GetKeyName(STCountType countType, STRangeType rangeType)
	{
		// The key is the two enum names joined by a hyphen, for example
		// COUNT_RUN_DISTANCE-RANGE_TOTAL, and the same string is used as the PlayerPrefs key.
		return string.Concat(new object[]
		{
			countType,
			"-",
			rangeType
		});
	}

	public void ClearCountType(STCountType countType, STRangeType rangeType)
	{
		string keyName = this.GetKeyName(countType, rangeType);
		// A counter not loaded yet is cleared too, so its stored value is not read back on next
		// access.
		this.mMissionAmoumts[keyName] = 0f;
	}

	public float GetAmountFromCountType(STCountType countType, STRangeType rangeType)
	{
		string keyName = this.GetKeyName(countType, rangeType);
		if (this.mMissionAmoumts.ContainsKey(keyName))
		{
			return this.mMissionAmoumts[keyName];
		}
		// The first read of a key loads its stored value, defaulting to 0, and caches it so later
		// reads and writes touch memory only.
		float @float = PlayerPrefs.GetFloat(keyName, 0f);
		this.mMissionAmoumts.Add(keyName, @float);
		return @float;
	}

	public void SetAmount(float amount, STCountType countType, STRangeType rangeType)
	{
		string keyName = this.GetKeyName(countType, rangeType);
		this.mMissionAmoumts[keyName] = amount;
	}

	public void SaveMissionToSDCard()
	{
		foreach (string current in this.mMissionAmoumts.Keys)
		{
			PlayerPrefs.SetFloat(current, this.mMissionAmoumts[current]);
		}
	}

	private void AddPointCandies(int amount)
	{
		this.currentPointCandies += amount;
		// Wraps at 3 by subtracting 3 once: adding 2 to a count of 2 gives 4, which is stored as
		// 1.
		if (this.currentPointCandies >= 3)
		{
			this.currentPointCandies -= 3;
		}
	}

	private void ClearPointCandies()
	{
		this.currentPointCandies = 0;
	}

	public void AddAmount(float addAmount, STCountType countType)
	{
		if (countType == STCountType.COUNT_POINT_CANDIES_NON_TRACKED)
		{
			this.AddPointCandies((int)addAmount);
			return;
		}
		if (countType == STCountType.COUNT_SECONDS_PLAYED)
		{
			// Increments are buffered until the buffer reaches 1 second. With 0.4 per call, the
			// first three calls only fill it to 1.2, and the fourth records 0.4 + 1.2 = 1.6 and
			// empties it.
			if (this.secondsPlayedCache < 1f)
			{
				this.secondsPlayedCache += addAmount;
				return;
			}
			addAmount += this.secondsPlayedCache;
			this.secondsPlayedCache = 0f;
		}
		else if (countType == STCountType.COUNT_RUN_DISTANCE)
		{
			if (this.runDistanceCache < 0.1f)
			{
				this.runDistanceCache += addAmount;
				return;
			}
			addAmount += this.runDistanceCache;
			this.runDistanceCache = 0f;
		}
		this.RecordAmount(addAmount + this.GetAmountFromCountType(countType, STRangeType.RANGE_TOTAL), countType, STRangeType.RANGE_TOTAL);
		if (GameManager.modeGame == 1)
		{
			this.RecordAmount(addAmount + this.GetAmountFromCountType(countType, STRangeType.RANGE_MISSION_START), countType, STRangeType.RANGE_MISSION_START);
			this.RecordAmount(addAmount + this.GetAmountFromCountType(countType, STRangeType.RANGE_GAME_START), countType, STRangeType.RANGE_GAME_START);
		}
	}

	private void RecordAmount(float newAmount, STCountType countType, STRangeType rangeType)
	{
		float amountFromCountType = this.GetAmountFromCountType(countType, rangeType);
		List<MissionInfo> list = MissionModelCal.INSTANCE.ActiveMissions();
		using (List<MissionInfo>.Enumerator enumerator = list.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				MissionInfo current = enumerator.Current;
				STCountType sTCountType = current.countType;
				STRangeType sTRangeType = current.rangeType;
				if ((countType == sTCountType && rangeType == sTRangeType) && newAmount > amountFromCountType)
				{
					MissionModelCal.INSTANCE.UpdateMissionNamesAndStatus();
					float amount = current.amount;
					float num = amount;
					if (countType == STCountType.COUNT_SECONDS_PLAYED)
					{
						num /= 60f;
					}
					// Completion fires once, when this update crosses the target: the old value is
					// below it and the new one is at or above it. For seconds played, the target
					// shown in the name is converted to minutes, so 120 appears as 2.
					if (amountFromCountType < amount && newAmount >= amount)
					{
						string str = string.Format(MissionDataV2.INSTANCE.MissionNameFormatWithCountType(sTCountType, sTRangeType), num);
						MissionDialogAnimation component = GameObject.Find("GameManager").GetComponent<MissionDialogAnimation>();
						// Only the text before the first "/n" marker goes into the dialog.
						string[] array = Regex.Split(str, "/n");
						if (array != null && array.Length > 0)
						{
							string text = array[0];
							if (component != null)
							{
								component.ShowCompletedMissionDialog(text);
							}
						}
						MissionModelCal.INSTANCE.CompleteActiveMissionName(MissionDataV2.INSTANCE.CountTypeStringFromCountType(current.countType));
					}
				}
			}
		}
		// Smaller or equal values are dropped, so a counter never decreases through this path.
		if (newAmount > amountFromCountType)
		{
			this.SetAmount(newAmount, countType, rangeType);
		}
	}
}
