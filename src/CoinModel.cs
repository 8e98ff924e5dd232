using UnityEngine;

public class CoinModel
{
	private static CoinModel mInstance = null;

	public static CoinModel INSTANCE
	{
		get
		{
			if (mInstance == null)
			{
				mInstance = new CoinModel();
			}
			return mInstance;
		}
	}

	public float GetSkinCoinBonusPercent()
	{
		if (GameManager.modeGame == 1 && LevelExpCalculator.INSTANCE.SelectedSkin().Equals("gold"))
		{
			// Same range as the "level" skin's XP bonus: 0.4 to 1.2, only in modeGame 1.
			return 0.4f + UnityEngine.Random.Range(0f, 1f) * 0.8f;
		}
		return 0f;
	}

	public int GetCoinsInLevel()
	{
		return EatCandy.mCoin;
	}
}
