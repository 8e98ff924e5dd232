/*
 * Builds the candy tab. Items come from a copy of the level config's candy infos, paired by
 * position with a fixed list of eight sprite names, and each item's saved data is collected into
 * GamePlayConfigs in item order.
 */
using UnityEngine;
using System.Collections.Generic;

public class CandyRootScript : BaseNormalRootV2<ItemSpriteNames, CandyShopInfo>
{
	public LevelConfig GameLevelConfig;

	protected override void OnBeforeCreatingRoot ()
	{	
		// Cleared first so that a rebuild does not append a second copy of every item's saved
		// data.
		GamePlayConfigs.INSTANCE.CandyItemSavedDatas.Clear();
	}		
	
	protected override string GetItemPrefabName ()
	{
		return "CandyItem";
	}

	protected override List<ItemSpriteNames> InitSprNames ()
	{
		// This order sets which sprite each config entry gets, and an entry past the eighth gets a
		// null sprite name.
		List<ItemSpriteNames> sprNames = new List<ItemSpriteNames>();
		//Sort by designer//
		sprNames.Add(new ItemSpriteNames("prima-shop-item-candy-1", "prima-shop-item-candy-1"));		
		sprNames.Add(new ItemSpriteNames("prima-shop-item-candy-6", "prima-shop-item-candy-6"));
		sprNames.Add(new ItemSpriteNames("prima-shop-item-candy-2", "prima-shop-item-candy-2"));				
		sprNames.Add(new ItemSpriteNames("prima-shop-item-candy-8", "prima-shop-item-candy-8"));		
		sprNames.Add(new ItemSpriteNames("prima-shop-item-candy-9", "prima-shop-item-candy-9"));		
		sprNames.Add(new ItemSpriteNames("prima-shop-item-candy-7", "prima-shop-item-candy-7"));		
		sprNames.Add(new ItemSpriteNames("prima-shop-item-candy-11", "prima-shop-item-candy-11"));		
		sprNames.Add(new ItemSpriteNames("prima-shop-item-candy-5", "prima-shop-item-candy-5"));	
		
		return sprNames;
	}

	protected override List<CandyShopInfo> InitItemInfos ()
	{	
		return new List<CandyShopInfo>(GameLevelConfig.CandyShopInfos);
	}

	protected override void OnInitItem (GameObject itemObject, int index, ItemSpriteNames sprName, CandyShopInfo itemInfo)
	{
		CandyItemScript candyItem = itemObject.GetComponent<CandyItemScript>();
		candyItem.OnCreate(index, sprName, itemInfo);

		GamePlayConfigs.INSTANCE.CandyItemSavedDatas.Add(candyItem.GetSavedDataOfItem());
	}
}
