using System;

/// <summary>
/// What every shop row reads from the level config: the level that unlocks it and its price.
/// </summary>
[Serializable]
public class BaseShopInfo
{
	public int characterLevel;
	// "coin", anything else is paid in cash.
	public string currency;
	public int price;
	public string Description;
	
	public void SetCurrency(string currencyName)
	{
		currency = currencyName;
	}
	
	public void SetPrice(int priceValue)
	{
		price = priceValue;
	}
}
