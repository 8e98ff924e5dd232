using System;
using UnityEngine;

/// <summary>
/// A candy is upgraded from level 1 to MAX_UPGRADED_LEVEL; entry i of the upgrade arrays is the
/// step from level i + 1 to level i + 2.
/// </summary>
[Serializable]
public class CandyShopInfo : BaseShopInfo
{
	public const int MAX_UPGRADED_LEVEL = 6;
	
	public int[] upgradePrices;
	public string[] upgradeCurrencies;
	public string[] upgradeDescriptions;
	
	// Set by CandyItemSavedData, which keeps it.
	public int CurrUpgradedLevel { get; set; }
	
	private int GetNextIndex()
	{
		return Mathf.Clamp(CurrUpgradedLevel - 1, 0, upgradePrices.Length - 1);
	}
	
	public string GetDescription()
	{
		return Description;
	}
	
	public string GetNextDescription()
	{
		return upgradeDescriptions[GetNextIndex()];
	}
	
	public int GetNextPrice()
	{
		return upgradePrices[GetNextIndex()];
	}
	
	public string GetNextCurrency()
	{
		return upgradeCurrencies[GetNextIndex()];
	}
	
	/// <summary>
	/// True when the next upgrade reaches the last level.
	/// </summary>
	public bool IsPreMaxUpgradedLevel()
	{
		return CurrUpgradedLevel == MAX_UPGRADED_LEVEL - 1;
	}
}
