using System;

/// <summary>
/// An in-app product; priceUnlock is the store's price text shown on the row.
/// </summary>
[Serializable]
public class SpecialShopInfo : BaseShopInfo
{
	public string type;
	public string currencyUnlock;
	public string priceUnlock;
}
