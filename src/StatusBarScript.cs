using UnityEngine;

/// <summary>
/// The top bar's coin and diamond totals; they follow every change to COIN or DIAMOND while the bar
/// is up.
/// </summary>
public class StatusBarScript : MonoBehaviour
{
	public UILabel StatusBarCoinLabel;
	public UILabel StatusBarDiamondLabel;

	void Start()
	{
		PlayerInfo.INSTANCE.SetUIAction(PlayerInfo.InfoType.COIN, PlayerInfo.INSTANCE.RefreshStatusBar);
		PlayerInfo.INSTANCE.SetUIAction(PlayerInfo.InfoType.DIAMOND, PlayerInfo.INSTANCE.RefreshStatusBar);
		PlayerInfo.INSTANCE.RefreshStatusBar();
	}

	void OnDestroy()
	{
		PlayerInfo.INSTANCE.RemoveUIAction(PlayerInfo.InfoType.COIN);
		PlayerInfo.INSTANCE.RemoveUIAction(PlayerInfo.InfoType.DIAMOND);
	}
}
