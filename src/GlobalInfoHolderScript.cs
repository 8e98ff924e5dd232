using UnityEngine;

/// <summary>
/// Holds the shop scene's shared objects: the list view camera, the chameleon tab, the shop
/// pop-up and the inbox counter.
/// </summary>
public class GlobalInfoHolderScript : MonoBehaviour
{
	public GameObject ListViewCamera;
	public GameObject ChameleonTabContainer;
	public GameObject ShopPopupObj;
	public UILabel InboxNumberLabel;
	
	private UIDraggableCamera mDraggableCameraScript;
	private PopupShopScript mShopPopupScript;
	private Vector3 mListViewCameraOriginPos;
	
	void Start()
	{
		mListViewCameraOriginPos = ListViewCamera.transform.localPosition;
	}
	
	public UIDraggableCamera GetDraggableCameraScript()
	{
		if(mDraggableCameraScript == null) {
			mDraggableCameraScript = ListViewCamera.GetComponent<UIDraggableCamera>();
		}
		
		return mDraggableCameraScript;
	}
	
	public PopupShopScript GetShopPopupScript()
	{
		if(mShopPopupScript == null) {
			mShopPopupScript = ShopPopupObj.GetComponent<PopupShopScript>();
		}
		
		return mShopPopupScript;
	}
	
	/// <summary>
	/// Moves the list view camera back to where it was when the scene started.
	/// </summary>
	public void ResetListViewCameraPos()
	{
		ListViewCamera.transform.localPosition = mListViewCameraOriginPos;
	}
	
	/// <summary>
	/// The effect flies from the list row and adds the amount to the player's coins or diamonds.
	/// </summary>
	public void MakeFlyingEffectAndChangeInfoForItemOfListView(FlyingAnimationType animationType, FlyingDirection direction, int amount, GameObject itemObject)
	{
		UniversalBarManager.INSTANCE.MakeFlyingEffectAndChangeInfoForIAB(animationType, direction, amount, itemObject, null);
	}
	
	/// <summary>
	/// Shows the number of received gifts; the counter is hidden when there are none.
	/// </summary>
	public void RefreshInboxNumber(int count)
	{
		InboxNumberLabel.text = count.ToString();
		InboxNumberLabel.gameObject.SetActive(count > 0);
	}
}
