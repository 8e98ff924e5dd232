using UnityEngine;

/// <summary>
/// A coin that pops out above the hero: each one is a coin earned this round (EatCandy.mCoin) and
/// goes to the player's coins; the results screen adds only the skin bonus on top.
/// Mode 108 comes from a single treat, 109 from a meal. It removes itself after a short time.
/// </summary>
public class Coin : MonoBehaviour
{
	private const float kShowTime = 0.5f;

	public void loadMode(int mode)
	{
		EatCandy.mCoin++;
		PlayerInfo.INSTANCE.IncInfo(PlayerInfo.InfoType.COIN, 1, true);
		Destroy(this.gameObject, kShowTime);
	}
}
