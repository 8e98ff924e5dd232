/*
 * Tracks the player's character experience and the rewards tied to character levels, using the
 * shared PlayerInfo store for both the experience total and the level. Experience is cumulative: a
 * level's threshold is the sum of the per-level costs of every level up to it, and the progress
 * percentage is measured against that running total. FinishGameWithEndlessLevel is the public
 * entry that turns a finished run into experience, which may raise the level by one. The selected
 * skin is kept in PlayerPrefs and affects the experience bonus.
 */
using System;
using UnityEngine;

public class LevelExpCalculator
{
	/// <summary>
	/// Holds the level read just before the most recent experience gain, so it stays at the old
	/// level even when that gain causes a level-up.
	/// </summary>
	private float mPreviousLevelExp;

	private static LevelExpCalculator mInstance = null;

    /// <summary>
    /// Created on first access and shared by every caller afterwards.
    /// </summary>
    public static LevelExpCalculator INSTANCE
    {
		get {
            if (mInstance == null)
            {
                mInstance = new LevelExpCalculator();
            }
            return mInstance;
		}
    }

	public float PreviousLevelExp
	{
		get
		{
			return this.mPreviousLevelExp;
		}
	}

	/// <summary>
	/// Adds 100 for each five stages of GameManager.currenLevel, rounded to the nearest step: stage
	/// 12 gives 12/5 = 2.4, which rounds to 2, so 200 + 200 = 400.
	/// </summary>
	public int GetExpForEndlessLevelAchieved(int endlessLevel)
	{
		int num = Mathf.RoundToInt((float)GameManager.currenLevel / 5f) * 100;
		return 200 + num;
	}

	/// <summary>
	/// The level rises by at most one per call, however far the new total passes the threshold.
	/// </summary>
	private void AddCharacterExperience(int moreExp)
	{
		int num = this.CharacterExperience() + moreExp;
		PlayerInfo.INSTANCE.LevelExp = num;
		bool flag = false;
		if (num >= this.TotalExpToLevelUpForLevel(PlayerInfo.INSTANCE.GetInfo(PlayerInfo.InfoType.LEVEL)))
		{
			flag = true;
		}
		this.mPreviousLevelExp = PlayerInfo.INSTANCE.GetInfo(PlayerInfo.InfoType.LEVEL);
		if (flag)
		{
			PlayerInfo.INSTANCE.IncInfo(PlayerInfo.InfoType.LEVEL, 1, true);
		}
	}

	public int CharacterExperience()
	{
		return PlayerInfo.INSTANCE.LevelExp;
	}

	/// <summary>
	/// Progress within the current level: with level 2 and 700 experience, the cost is 600 and the
	/// cumulative threshold is 1000, so 600 - 300 = 300 and the result is 50. A total above the
	/// threshold gives more than 100.
	/// </summary>
	public int CurrentExperiencePercentageInteger()
	{
		int info = PlayerInfo.INSTANCE.GetInfo(PlayerInfo.InfoType.LEVEL);
		int num = this.CharacterExperience();
		int num2 = this.ExpNeededToLevelUpForLevel(info);
		int num3 = num2 - (this.TotalExpToLevelUpForLevel(info) - num);
		return (int)((float)num3 / (float)num2 * 100f);
	}

	/// <summary>
	/// Cost of one level, in steps of 200. Level 1 gives 3 * 1.04 + 0.5 = 3.62, truncated to 3,
	/// minus one, giving 400. Level 10 gives about 9.44, then 9 and 8, giving 1600.
	/// </summary>
	private int ExpNeededToLevelUpForLevel(int level)
	{
		int num = level;
		int num2 = (int)(3f * Mathf.Pow(1.04f, (float)num) + (float)num * 0.5f);
		num2--;
		int num3 = num2;
		int num4 = num3 * 200;
		return num4;
	}

	/// <summary>
	/// Sums the cost of levels 1 through level, so level 2 needs 400 + 600 = 1000. A level of zero
	/// or less gives 0.
	/// </summary>
	private int TotalExpToLevelUpForLevel(int level)
	{
		int num = 0;
		for (int i = 1; i <= level; i++)
		{
			int num2 = this.ExpNeededToLevelUpForLevel(i);
			num += num2;
		}
		return num;
	}

    public float GetSkinXPBonusPercent()
    {
        // Applies only in game mode 1, which the tournament button sets, while the "level" skin is
        // selected. The result lies between 0.4 and 1.2.
        if (GameManager.modeGame == 1 && INSTANCE.SelectedSkin().Equals("level"))
        {
            return 0.4f + UnityEngine.Random.Range(0f, 1f) * 0.8f;
        }
        return 0f;
    }

	/// <summary>
	/// Inverse of SkinFromInt for codes 1 to 9. Any other name gives 0.
	/// </summary>
	private int IntFromSkin(string skin)
	{
		if (skin.Equals("green"))
		{
			return 1;
		}
		if (skin.Equals("tongue"))
		{
			return 2;
		}
		if (skin.Equals("gold"))
		{
			return 3;
		}
		if (skin.Equals("fast"))
		{
			return 4;
		}
		if (skin.Equals("level"))
		{
			return 5;
		}
		if (skin.Equals("piranha"))
		{
			return 6;
		}
		if (skin.Equals("spider"))
		{
			return 7;
		}
		if (skin.Equals("stone"))
		{
			return 8;
		}
		if (skin.Equals("obstacles"))
		{
			return 9;
		}
		return 0;
	}

	private string SkinFromInt(int skinInt)
	{
		if (skinInt == 1)
		{
			return "green";
		}
		if (skinInt == 2)
		{
			return "tongue";
		}
		if (skinInt == 3)
		{
			return "gold";
		}
		if (skinInt == 4)
		{
			return "fast";
		}
		if (skinInt == 5)
		{
			return "level";
		}
		if (skinInt == 6)
		{
			return "piranha";
		}
		if (skinInt == 7)
		{
			return "spider";
		}
		if (skinInt == 8)
		{
			return "stone";
		}
		if (skinInt == 9)
		{
			return "obstacles";
		}
		return null;
	}

	public string SelectedSkin()
	{
		return PlayerPrefs.GetString("kKeySkinSelected");
	}

	public void SetSelectedSkin(string skin)
	{
		PlayerPrefs.SetString("kKeySkinSelected", skin);
	}


    //======================================================================
    /// <summary>
    /// Gets the rewards for level up character level action.
    /// </summary>
    /// <returns>The rewards for level up character level.</returns>
    /// <param name="newCharacterLevel">New character level.</param>
    public RewardsInfo RewardsForLevelUpCharacterLevel(int newCharacterLevel)
    {
        int hearts = 0;
		int coins = 0;
		int diamonds = 1;
        if (newCharacterLevel == 2)
        {
			coins += 300;
        }
        // The checks add together: level 10 gives 100 + 900 coins and 1 + 4 diamonds, and level 6
        // gives 5 hearts and 100 coins. Level 2 also receives the even-level bonus, for 400 coins.
        if (newCharacterLevel % 3 == 0)
        {
            hearts += 5;
        }
        if (newCharacterLevel % 2 == 0)
        {
            coins += 100;
        }
        if (newCharacterLevel % 10 == 0)
        {
            coins += 900;
        }
        if (newCharacterLevel % 5 == 0)
        {
            diamonds += 4;
        }
        return new RewardsInfo
        {
            coins = coins,
            hearts = hearts,
            diamonds = diamonds
        };
    }

    //======================================================================
    /// <summary>
    /// Finishs the game with endless level.
    /// </summary>
    /// <param name="endlessLevel">Endless level.</param>
    /// <param name="bonusXp">Bonus xp.</param>
    public void FinishGameWithEndlessLevel(int endlessLevel, int bonusXp)
    {
        int exp = GetExpForEndlessLevelAchieved(endlessLevel) + bonusXp;
        AddCharacterExperience(exp);
    }
}
