using UnityEngine;

/// <summary>
/// A shop root whose rows are made from the prefab Resources/ShopPrefab/&lt;GetItemPrefabName()&gt;,
/// named by the prefab name and row index.
/// </summary>
public abstract class BaseNormalRootV2<T_SPR_NAME, T_INFO> : BaseRootScriptV2<T_SPR_NAME, T_INFO> where T_INFO : BaseShopInfo
{
	private const string PREFAB_BASE_PATH = "ShopPrefab";
	
	private PrefabLoader mPrefabLoader;
	
	protected abstract string GetItemPrefabName();
	
	protected override GameObject OnCreateItem(int itemIndex)
	{
		if(mPrefabLoader == null) {
			mPrefabLoader = new PrefabLoader(PREFAB_BASE_PATH, GetItemPrefabName());
		}
		
		return mPrefabLoader.InstantiateNewItemObject(GetItemPrefabName() + itemIndex, gameObject);
	}
}
