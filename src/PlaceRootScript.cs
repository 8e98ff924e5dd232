/*
 * Builds the place items for the shop and mirrors each item's saved data, in index order, into
 * GamePlayConfigs.INSTANCE.PlaceItemSavedDatas. Sprite pairs and shop infos are matched by
 * position, so item i uses the i-th sprite pair. When no item holds CurrPlaceIndex, item 0 becomes
 * the selected one, both when the root is built and when the saved data is rebuilt without
 * objects.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlaceRootScript : BaseNormalRootV2<ItemSpriteNames, PlaceShopInfo>
{
	public LevelConfig GameLevelConfig;

	/// <summary>
	/// Empties the shared list and resets the index to -1, so a rebuild starts clean and item 0 is
	/// picked by default unless an item sets the index while being created.
	/// </summary>
	protected override void OnBeforeCreatingRoot()
	{
		GamePlayConfigs.INSTANCE.PlaceItemSavedDatas.Clear();
		GamePlayConfigs.INSTANCE.CurrPlaceIndex = -1;
	}
	protected override string GetItemPrefabName()
	{
		return "PlaceItem";
	}
	/// <summary>
	/// Seven pairs; the reload below indexes this list by item position, so the infos list must not
	/// hold more entries than this.
	/// </summary>
	protected override List<ItemSpriteNames> InitSprNames()
	{
		List<ItemSpriteNames> result = new List<ItemSpriteNames>();
		result.Add(new ItemSpriteNames("prima-shop-item-bg-day", "prima-shop-item-bg-day-disabled"));
		result.Add(new ItemSpriteNames("prima-shop-item-bg-night", "prima-shop-item-bg-night-disabled"));
		result.Add(new ItemSpriteNames("prima-shop-item-bg-beach", "prima-shop-item-bg-beach-disabled"));
		result.Add(new ItemSpriteNames("prima-shop-item-bg-desert", "prima-shop-item-bg-desert-disabled"));
		result.Add(new ItemSpriteNames("prima-shop-item-bg-countryside", "prima-shop-item-bg-countryside-disabled"));
		result.Add(new ItemSpriteNames("prima-shop-item-bg-city", "prima-shop-item-bg-city-disabled"));
		result.Add(new ItemSpriteNames("prima-shop-item-bg-space", "prima-shop-item-bg-space-disabled"));
		return result;
	}
	protected override List<PlaceShopInfo> InitItemInfos()
	{
		// Copies the level config list, so changes to the returned list leave the config
		// untouched.
		return new List<PlaceShopInfo>(GameLevelConfig.PlaceShopInfos);
	}
	protected override void OnInitItem(GameObject itemObject, int index, ItemSpriteNames sprName, PlaceShopInfo itemInfo)
	{
		PlaceItemScript placeItemScript = itemObject.GetComponent<PlaceItemScript>();
		placeItemScript.OnCreate(index, sprName, itemInfo);

		GamePlayConfigs.INSTANCE.PlaceItemSavedDatas.Add(placeItemScript.GetSavedDataOfItem());
	}

	protected override void OnAfterCreatingRoot()
	{
		// Mark the state of item to be picked in default.
		if(GamePlayConfigs.INSTANCE.CurrPlaceIndex == -1)
		{
			PlaceItemScript item = GetItemObject(0).GetComponent<PlaceItemScript>();
			item.MarkItemSelectedState();
		}
	}

	public void ReloadPlaceItemsSavedData()
	{
		GamePlayConfigs.INSTANCE.PlaceItemSavedDatas.Clear();
		List<ItemSpriteNames> sprNames = InitSprNames();
		List<PlaceShopInfo> itemInfos = InitItemInfos();
		// Rebuilds saved data from the stored item state without instantiating objects, in the
		// same index order that OnInitItem uses.
		for(int i = 0; i < itemInfos.Count; i ++)
		{
			PlaceItemSavedData savedData = BaseItemScriptV2<PlaceRootScript, ItemSpriteNames, PlaceShopInfo, PlaceItemSavedData>.ReLoadItemSavedData(typeof(PlaceItemScript), i, sprNames[i], itemInfos[i]);
			GamePlayConfigs.INSTANCE.PlaceItemSavedDatas.Add(savedData);
		}
		if(GamePlayConfigs.INSTANCE.CurrPlaceIndex == -1)
		{
			// Only the saved data is marked; CurrPlaceIndex stays at -1.
			GamePlayConfigs.INSTANCE.PlaceItemSavedDatas[0].State = "SELECTED";
		}
	}
}
