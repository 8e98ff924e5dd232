/*
 * Builds the special shop with two fixed entries whose Description text doubles as the key that
 * item scripts compare against NO_ADS_KEY and UNLIMITED_KEY. Display prices come from the billing
 * manager's price lookup for each entry's product id. Sprite names are paired by position, so
 * entry 0 is the no-ads item and entry 1 is the unlimited-hearts item.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpecialRootScript : BaseNormalRootV2<ProductSpriteName, SpecialShopInfo>
{
	public const string NO_ADS_KEY = "No Ads";
	public const string UNLIMITED_KEY = "Unlimited";
	
	public GameObject mSpecialTabObj;
	private SpecialTabScript mSpecialTabScript;

	/// <summary>
	/// Nothing to reset; unlike the place shop, this root adds no saved data to GamePlayConfigs.
	/// </summary>
	protected override void OnBeforeCreatingRoot()
	{
	}
	
	protected override string GetItemPrefabName()
	{
		return "SpecialItem";
	}

	protected override List<SpecialShopInfo> InitItemInfos()
	{
		List<SpecialShopInfo> listInfos = new List<SpecialShopInfo>();

		SpecialShopInfo shopInfo1 = new SpecialShopInfo(){ characterLevel = 1, type = "coin", currencyUnlock = "coin", priceUnlock = GoogleIABManager.GetSkusPrice("com.melvifen.candymeleon.iap.202"), Description = NO_ADS_KEY };
		shopInfo1.SetCurrency(shopInfo1.type);
		shopInfo1.SetPrice(10);
		listInfos.Add(shopInfo1);

		SpecialShopInfo shopInfo2 = new SpecialShopInfo(){ characterLevel = 1, type = "coin", currencyUnlock = "coin", priceUnlock = GoogleIABManager.GetSkusPrice("com.melvifen.candymeleon.iap.203"), Description = UNLIMITED_KEY  };
		shopInfo2.SetCurrency(shopInfo2.type);
		shopInfo2.SetPrice(10);
		listInfos.Add(shopInfo2);

		return listInfos;
	}

	/// <summary>
	/// Order must match InitItemInfos: no-ads first, unlimited hearts second.
	/// </summary>
	protected override List<ProductSpriteName> InitSprNames()
	{
		List<ProductSpriteName> sprNames = new List<ProductSpriteName>();
		sprNames.Add(new ProductSpriteName("prima-shop-item-special-noads"));
		sprNames.Add(new ProductSpriteName("prima-shop-item-special-unlimitedhearts"));
		return sprNames;
	}

	protected override void OnInitItem(GameObject itemObject, int index, ProductSpriteName sprName, SpecialShopInfo itemInfo)
	{
		SpecialItemScript specialItemScript = itemObject.GetComponent<SpecialItemScript>();
		specialItemScript.OnCreate(index, sprName, itemInfo);
	}

	#region OtherCallingAPI
	/// <summary>
	/// Looks the component up on the first call and caches it; special items call it to start a
	/// purchase.
	/// </summary>
	public SpecialTabScript GetSpecialTabScript()
	{
		if (mSpecialTabScript == null)
		{
			mSpecialTabScript = mSpecialTabObj.GetComponent<SpecialTabScript>();
		}
		return mSpecialTabScript;
	}
	#endregion OtherCallingAPI
}
