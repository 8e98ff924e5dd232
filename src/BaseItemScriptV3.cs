/// <summary>
/// A shop row that is upgraded level by level once bought (candies); the row prices its next
/// upgrade from its CandyShopInfo.
/// </summary>
public abstract class BaseItemScriptV3<T_ROOT, T_SPR_NAME, T_INFO, T_SAVED_DATA> : BaseItemScriptV2<T_ROOT, T_SPR_NAME, T_INFO, T_SAVED_DATA>
	where T_ROOT : BaseRootScriptV1<T_INFO>
	where T_INFO : CandyShopInfo
	where T_SAVED_DATA : BaseItemSavedDataV2<T_SPR_NAME, T_INFO>, new()
{
}
