/*
 * Base for a list root that lazily finds and caches its UITable and the global info holder's
 * script, and returns list items by their position among the table's children.
 */
using UnityEngine;

public class BaseRootScriptV1<T_INFO> : MonoBehaviour
{
	public GameObject GlobalInfoHolder;
			
	private GlobalInfoHolderScript mGlobalInfoHolderScript;
	private UITable mTable;
	
	public GlobalInfoHolderScript GetGlobalInfoHolderScript() {
		if(mGlobalInfoHolderScript == null) {
			if(GlobalInfoHolder != null) {
				mGlobalInfoHolderScript = GlobalInfoHolder.GetComponent<GlobalInfoHolderScript>();
			} else {
				return null;
			}
		}
		
		return mGlobalInfoHolderScript;
	}
	
	public UITable GetTable() {
		if(mTable == null) {
			mTable = GetComponent<UITable>();
		}
		
		return mTable;
	}
	
	/// <summary>
	/// The index is a position in GetTable().children, and an index outside that range throws.
	/// </summary>
	public GameObject GetItemObject(int itemIndex) {
		Transform transform = GetTable().children[itemIndex];
		return transform.gameObject;
	}
}
