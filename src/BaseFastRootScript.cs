using UnityEngine;

/// <summary>
/// A shop root whose rows are copies of a prefab the scene assigns, so nothing is looked up in
/// Resources.
/// </summary>
public abstract class BaseFastRootScript<T_SPR_NAME, T_INFO> : BaseRootScriptV2<T_SPR_NAME, T_INFO> where T_INFO : BaseShopInfo
{
	public GameObject ItemPrefab;
	
	private PrefabLoader mPrefabLoader;
	
	protected override GameObject OnCreateItem(int itemIndex)
	{
		if(mPrefabLoader == null) {
			mPrefabLoader = new PrefabLoader(string.Empty, ItemPrefab.name);
		}
		
		return mPrefabLoader.InstantiateGameObject(ItemPrefab, ItemPrefab.name + itemIndex, gameObject);
	}
}
