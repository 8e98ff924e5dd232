/*
 * Loads prefabs from Resources under one base folder and instantiates copies with a chosen name
 * and parent. The item prefab named in the constructor is loaded on first use and kept, while
 * LoadPrefabData loads any other prefab again on every call.
 */
using UnityEngine;

public class PrefabLoader
{
	// Private Members Variables
	private string mPrefabBasePath;
	private string mItemPrefabName;
	private GameObject mPrefabData;
	
	public PrefabLoader(string prefabBasePath, string itemPrefabName)
	{
		mPrefabBasePath = prefabBasePath;
		mItemPrefabName = itemPrefabName;
	}
	
	// Private Member Functions
	private GameObject GetItemPrefabData()
	{
		if (mPrefabData == null)
		{
			mPrefabData = LoadPrefabData(mItemPrefabName);
		}
		return mPrefabData;
	}

	// Internal functions

	private string GetActualPrefabPath(string itemPrefabName)
	{
		// Adds a separator only when needed: TouramentPrefab plus RankingIcon gives
		// TouramentPrefab/RankingIcon, and a base path ending in / does not get a second slash.
		if (mPrefabBasePath.EndsWith("/"))
		{
			return mPrefabBasePath + itemPrefabName;
		}
		return mPrefabBasePath + "/" + itemPrefabName;
	}
	
	//Public Functions
	public GameObject LoadPrefabData(string prefabName)
	{
		// Returns null when nothing is found at the path or the asset is not a GameObject.
		return Resources.Load(GetActualPrefabPath(prefabName)) as GameObject;
	}

	public GameObject InstantiateGameObject(string gameobjectName, GameObject parentObj = null)
	{
		return InstantiateGameObject(GetItemPrefabData(), gameobjectName, parentObj);
	}

	public GameObject InstantiateGameObject(GameObject prefabData, string gameobjectName, GameObject parentObj)
	{
		GameObject result = Object.Instantiate(prefabData, Vector3.zero, Quaternion.identity) as GameObject;
		result.name = gameobjectName;
		if(parentObj != null)
		{
			result.transform.parent = parentObj.transform;
		}
		// Copied after parenting, because assigning transform.parent keeps the world transform and
		// would otherwise change the local position and scale.
		result.transform.localPosition = prefabData.transform.localPosition;
		result.transform.localScale = prefabData.transform.localScale;
		return result;
	}

	public GameObject InstantiateNewItemObject(string gameobjectName, GameObject parentObj)
	{
		return InstantiateGameObject(GetItemPrefabData(), gameobjectName, parentObj);
	}

	public GameObject InstantiateNewItemObject(string gameobjectName, GameObject parentObj, GlobalInfoHolderScript globalInfoHolderScript)
	{
		GameObject newObject = InstantiateGameObject(GetItemPrefabData(), gameobjectName, parentObj);
		newObject.GetComponent<UIDragCamera>().draggableCamera = globalInfoHolderScript.GetDraggableCameraScript();
		// The root's existing UIDragCamera and a new one on every UIImageButton below it, inactive
		// ones included, all point at the same draggable camera, so drags that start on a button
		// still scroll the list.
		foreach(Component draggableCam in newObject.GetComponentsInChildren(typeof(UIImageButton), true))
		{
			UIDragCamera t = draggableCam.gameObject.AddComponent<UIDragCamera>();
			t.draggableCamera = globalInfoHolderScript.GetDraggableCameraScript();
		}
		return newObject;
	}
}
