using UnityEngine;

/// <summary>
/// A list row: its index, its saved data and the root it was created under.
/// </summary>
public class BaseItemScriptV1<T_ROOT, T_INFO, T_SAVED_DATA> : MonoBehaviour
	where T_ROOT : BaseRootScriptV1<T_INFO>
	where T_SAVED_DATA : BaseItemSavedDataV1<T_INFO>, new()
{
	protected int mItemIndex;
	protected T_SAVED_DATA mSavedData;
	protected T_ROOT mRootScript;
	
	public void OnCreate(int itemIndex, T_INFO itemInfo)
	{
		mItemIndex = itemIndex;
		mSavedData = new T_SAVED_DATA();
		mSavedData.ItemInfo = itemInfo;
	}
	
	/// <summary>
	/// Rows are created as children of their root.
	/// </summary>
	public T_ROOT GetRootScript()
	{
		if(mRootScript == null) {
			mRootScript = transform.parent.GetComponent<T_ROOT>();
		}
		
		return mRootScript;
	}
	
	public T_SAVED_DATA GetSavedDataOfItem()
	{
		return mSavedData;
	}
}
