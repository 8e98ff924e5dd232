/// <summary>
/// A shop row that is upgraded level by level once bought (candies): what it costs is the next
/// upgrade.
/// </summary>
public abstract class BaseItemScriptV3<T_ROOT, T_SPR_NAME, T_INFO, T_SAVED_DATA> : BaseItemScriptV2<T_ROOT, T_SPR_NAME, T_INFO, T_SAVED_DATA>
	where T_ROOT : BaseRootScriptV1<T_INFO>
	where T_INFO : CandyShopInfo
	where T_SAVED_DATA : BaseItemSavedDataV2<T_SPR_NAME, T_INFO>, new()
{
	protected override PlayerInfo.InfoType GetCurrencyType()
	{
		return mSavedData.ItemInfo.GetNextCurrency() == "coin" ? PlayerInfo.InfoType.COIN : PlayerInfo.InfoType.CASH;
	}
	
	protected override int GetPrice()
	{
		return mSavedData.ItemInfo.GetNextPrice();
	}
}
