/*
 * Builds the chameleon tab from the level config's chameleon infos, paired by position with nine
 * animation-name suffixes. It collects each item's saved data into GamePlayConfigs and makes sure
 * an item starts selected. ReloadChameleonItemsSavedData rebuilds that saved list from the same
 * sources without creating item objects.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChameleonRootScript : BaseFastRootScript<HeroAnimationNames, ChameleonShopInfo>
{
	public LevelConfig GameLevelConfig;
	private ChameleonsTabScript mChameleonsTabScript;
						
	protected override void OnBeforeCreatingRoot ()
	{	
		GamePlayConfigs.INSTANCE.ChameleonSavedDatas.Clear();
		// Reset to -1, meaning no item is selected, so that OnAfterCreatingRoot can tell whether
		// any item became selected during creation.
		GamePlayConfigs.INSTANCE.CurrChameleonIndex = -1;
	}
	
	protected override List<HeroAnimationNames> InitSprNames ()
	{
		List<HeroAnimationNames> sprNames = new List<HeroAnimationNames>();
		
		sprNames.Add(new HeroAnimationNames("green"));
		sprNames.Add(new HeroAnimationNames("tongue"));
		sprNames.Add(new HeroAnimationNames("gold"));		
		sprNames.Add(new HeroAnimationNames("fast"));		
		sprNames.Add(new HeroAnimationNames("level"));				
		sprNames.Add(new HeroAnimationNames("piranha"));
		sprNames.Add(new HeroAnimationNames("spider"));
		sprNames.Add(new HeroAnimationNames("stone"));								
		sprNames.Add(new HeroAnimationNames("obstacles"));
		
		return sprNames;
	}

	protected override List<ChameleonShopInfo> InitItemInfos ()
	{		
		return new List<ChameleonShopInfo>(GameLevelConfig.ChameleonShopInfos);
	}

	protected override void OnInitItem (GameObject itemObject, int index, HeroAnimationNames sprName, ChameleonShopInfo itemInfo)
	{
		ChameleonItemScript chameleonItem = itemObject.GetComponent<ChameleonItemScript>();
		chameleonItem.OnCreate(index, sprName, itemInfo);		
			
		GamePlayConfigs.INSTANCE.ChameleonSavedDatas.Add(chameleonItem.GetSavedDataOfItem());
	}
	
	/// <summary>
	/// The result is cached after the first success. While the holder or its tab container is
	/// missing, it returns null and tries again on the next call.
	/// </summary>
	public ChameleonsTabScript GetChameleonsTabScript() {
		
		if(mChameleonsTabScript == null) {
			
			if(GetGlobalInfoHolderScript() != null && GetGlobalInfoHolderScript().ChameleonTabContainer != null) {
				mChameleonsTabScript = GetGlobalInfoHolderScript().ChameleonTabContainer.GetComponent<ChameleonsTabScript>();
			} else {
				return null;				
			}			
		}
		
		return mChameleonsTabScript;
	}					
	
	protected override void OnAfterCreatingRoot ()
	{
		// If no item is selected after creation, the first item in the table is marked selected.
		if(GamePlayConfigs.INSTANCE.CurrChameleonIndex == -1) {
			GameObject hardCodedItem = GetItemObject(0);
			ChameleonItemScript hardCodedItemScript = hardCodedItem.GetComponent<ChameleonItemScript>();						
			
			hardCodedItemScript.MarkItemSelectedState();
		}
	}
	
	public void ReloadChameleonItemsSavedData() {
		GamePlayConfigs.INSTANCE.ChameleonSavedDatas.Clear();
		
		List<HeroAnimationNames> sprNames = InitSprNames();
		List<ChameleonShopInfo> itemInfos = InitItemInfos();
		
		// sprNames is indexed directly, so the config must hold no more infos than the nine names
		// or this throws.
		for(int i=0; i < itemInfos.Count; i++)
		{			
			ChameleonSavedData chameleonItemSavedData = BaseItemScriptV2<ChameleonRootScript, HeroAnimationNames, ChameleonShopInfo, ChameleonSavedData>.ReLoadItemSavedData(typeof(ChameleonItemScript), i, sprNames[i], itemInfos[i]);
			GamePlayConfigs.INSTANCE.ChameleonSavedDatas.Add(chameleonItemSavedData);
		}
		
		// Without a selected index, the first saved entry is marked SELECTED, and the index itself
		// is left at -1.
		if(GamePlayConfigs.INSTANCE.CurrChameleonIndex == -1) {
			GamePlayConfigs.INSTANCE.ChameleonSavedDatas[0].State = "SELECTED";
		}		
	}
}
