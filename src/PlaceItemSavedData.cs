/// <summary>
/// A place row's saved data, kept in GamePlayConfigs.PlaceItemSavedDatas with PlaceShopInfo.
/// </summary>
public class PlaceItemSavedData : BaseItemSavedDataV2<ItemSpriteNames, PlaceShopInfo>
{
}
