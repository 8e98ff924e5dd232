using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One per game scene: holds the HUD pop-up prefabs, hands out z slots to treats and keeps the
/// treats that were put away for reuse.
/// </summary>
public class GameObjectPool : MonoBehaviour
{
	public static GameObjectPool INSTANCE;

	public GameObject CandyMode;
	public GameObject TimeMode;
	public GameObject CoinPrefab;

	private List<int> mTakenCandyZIndexes = new List<int>();
	private List<PooledGameObjectScript> mPooledObjects = new List<PooledGameObjectScript>();

	void Awake()
	{
		INSTANCE = this;
	}

	/// <summary>
	/// Takes the lowest free z slot, so no two treats share a depth.
	/// </summary>
	public int TakeCandyZIndex()
	{
		int zIndex = 0;
		while (mTakenCandyZIndexes.Contains(zIndex))
		{
			zIndex++;
		}
		mTakenCandyZIndexes.Add(zIndex);
		return zIndex;
	}

	public void UnTakeCandyZIndex(int zIndex)
	{
		mTakenCandyZIndexes.Remove(zIndex);
	}

	public void PutOnPool(PooledGameObjectScript pooledObject)
	{
		// A treat put away twice (eaten and gone off screen) is kept once.
		if (!mPooledObjects.Contains(pooledObject))
		{
			mPooledObjects.Add(pooledObject);
		}
	}

	/// <summary>
	/// Hands out a treat that was put away, or a new one made from the prefab.
	/// </summary>
	public GameObject GetCandy(GameObject prefab)
	{
		if (mPooledObjects.Count > 0)
		{
			PooledGameObjectScript pooledObject = mPooledObjects[mPooledObjects.Count - 1];
			mPooledObjects.RemoveAt(mPooledObjects.Count - 1);
			pooledObject.ReuseFromPool();
			return pooledObject.gameObject;
		}
		GameObject candy = (GameObject)Instantiate(prefab, Vector3.zero, Quaternion.identity);
		candy.SetActive(true);
		return candy;
	}
}
