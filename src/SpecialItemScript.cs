using UnityEngine;

/// <summary>
/// One special purchase whose behaviour is chosen by the Description key matching a
/// SpecialRootScript constant.
/// </summary>
public class SpecialItemScript : BaseItemScriptV2<SpecialRootScript, ProductSpriteName, SpecialShopInfo, BaseItemSavedDataV2<ProductSpriteName, SpecialShopInfo>>
{
	public UIImageButton BtnBuy;
	public UISprite mProductImage;
	public UILabel mDescription;

	protected override void OnMoreInitItem(ProductSpriteName sprName)
	{
		mProductImage.spriteName = sprName.SpriteName;

		// Change price value as string
		mBuyMoneyNumber.text = mSavedData.ItemInfo.priceUnlock;

		// Change Text of description label 
		ChangeLocalizedText(mDescription, mSavedData.ItemInfo.Description);

		// Add update ui action
		if (mSavedData.ItemInfo.Description == SpecialRootScript.UNLIMITED_KEY)
		{
			PlayerInfo.INSTANCE.SetUIAction(PlayerInfo.InfoType.UNLIMITED_HEART, delegate () {
				BtnBuy.isEnabled = !PlayerInfo.INSTANCE.IsUnlimitedHeartMode();
			});
		}
		else if (mSavedData.ItemInfo.Description == SpecialRootScript.NO_ADS_KEY)
		{
			PlayerInfo.INSTANCE.SetUIAction(PlayerInfo.InfoType.NO_ADS, delegate () {
				BtnBuy.isEnabled = !PlayerInfo.INSTANCE.IsNoAdsMode();
			});
		}

		// Update Buy State
		UpdateBtnBuyState();
	}

	private void UpdateBtnBuyState()
	{
		Debug.Log("On SpecialItemScript and IsUnlimitedHeartMode = " + PlayerInfo.INSTANCE.IsUnlimitedHeartMode());
		Debug.Log("On SpecialItemScript and IsNoAdsMode = " + PlayerInfo.INSTANCE.IsNoAdsMode());
		if (mSavedData.ItemInfo.Description == SpecialRootScript.UNLIMITED_KEY)
		{
			BtnBuy.isEnabled = !PlayerInfo.INSTANCE.IsUnlimitedHeartMode();
		} 
		else if (mSavedData.ItemInfo.Description == SpecialRootScript.NO_ADS_KEY)
		{
			BtnBuy.isEnabled = !PlayerInfo.INSTANCE.IsNoAdsMode();
		}
	}

	protected override void InitMoreUnlockState(ItemActions unlockState)
	{
		// Nothing to do for this special item
	}

	/// <summary>
	/// Buying starts an in-app purchase identified by the item's Description key.
	/// </summary>
	protected override void InitMoreBuyState(ItemActions buyState)
	{
		// In fact the BuyState is called and ultilised to do Unlock job
		buyState.OnBtnBuyClicked += delegate()
		{
			// Perform IAB
			GetRootScript().GetSpecialTabScript().PerformIAPTransaction(mSavedData.ItemInfo.Description);
		};
	}
	protected override void InitMoreSelectState(ItemActions selectState)
	{
		// Nothing to do for this special item
	}
	protected override void InitMoreSelectedState(ItemActions selectedState)
	{
		// Nothing to do for this special item
	}

	/// <summary>
	/// Removes the UI action that OnMoreInitItem registered for the same key.
	/// </summary>
	protected override void OnDestroy()
	{
		if (mSavedData.ItemInfo.Description == SpecialRootScript.UNLIMITED_KEY)
		{
			PlayerInfo.INSTANCE.RemoveUIAction(PlayerInfo.InfoType.UNLIMITED_HEART);
		}
		else if (mSavedData.ItemInfo.Description == SpecialRootScript.NO_ADS_KEY)
		{
			PlayerInfo.INSTANCE.RemoveUIAction(PlayerInfo.InfoType.NO_ADS);
		}
		base.OnDestroy();
	}
}
