using UnityEngine;

/// <summary>
/// Also keeps the candy's upgrade level, shared with its CandyShopInfo.
/// </summary>
public class CandyItemSavedData : BaseItemSavedDataV2<ItemSpriteNames, CandyShopInfo>
{
	public int CurrUpgradedLevel {
		get {
			return ItemInfo.CurrUpgradedLevel;
		}
		set {
			ItemInfo.CurrUpgradedLevel = value;
			PlayerPrefs.SetInt(mKey + "_Level", value);
		}
	}
	
	public override void Load(string key, string defaultState)
	{
		base.Load(key, defaultState);
		ItemInfo.CurrUpgradedLevel = PlayerPrefs.GetInt(mKey + "_Level", 1);
	}
}
