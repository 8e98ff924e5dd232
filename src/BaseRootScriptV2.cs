/*
 * Builds a shop list on Start. Subclasses supply sprite names and item infos, create one object
 * per info and initialise it. This class wires drag scrolling for each item and then asks the
 * table to lay itself out again.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class BaseRootScriptV2<T_SPR_NAME, T_INFO> : BaseRootScriptV1<T_INFO> where T_INFO : BaseShopInfo
{	
	public GameObject SelectingItem;
	
	protected abstract List<T_SPR_NAME> InitSprNames();
	protected abstract List<T_INFO> InitItemInfos();
	protected abstract void OnBeforeCreatingRoot();
	
	//For Creating//
	protected abstract GameObject OnCreateItem(int itemIndex);
	protected abstract void OnInitItem(GameObject itemObject, int index, T_SPR_NAME sprName, T_INFO itemInfo);	
	
			
	private void Start()
	{
		OnBeforeCreatingRoot();

		List<T_SPR_NAME> sprNames = InitSprNames();
		List<T_INFO> itemInfos = InitItemInfos();
		
		// The item count follows the info list, so a shorter sprite list gives default sprite
		// names to the extra items.
		for(int i=0; i < itemInfos.Count; i++)
		{
			GameObject itemObject = OnCreateItem(i);
			
			//Register camera for drag//
			UIDragCamera itemdDragCameraController = itemObject.GetComponent<UIDragCamera>();
			// Every item prefab needs a UIDragCamera, so that dragging an item scrolls the list
			// camera.
			itemdDragCameraController.draggableCamera = GetGlobalInfoHolderScript().GetDraggableCameraScript();
									
			//Add drag button//
			Component[] list = itemObject.GetComponentsInChildren(typeof(UIImageButton), true);
			foreach(Component com in list) {
				UIDragCamera dragController = com.gameObject.AddComponent<UIDragCamera>();
				dragController.draggableCamera = GetGlobalInfoHolderScript().GetDraggableCameraScript();
			}
			
			T_SPR_NAME sprName = sprNames != null && i < sprNames.Count ? sprNames[i] : default(T_SPR_NAME);
			T_INFO itemInfo = itemInfos != null && i < itemInfos.Count ? itemInfos[i] : null;
			
			OnInitItem(itemObject, i, sprName, itemInfo);
		}
		
		OnAfterCreatingRoot();
		
		GetTable().repositionNow = true;
	}
	
	protected virtual void OnAfterCreatingRoot() {
		
	}
}
