using UnityEngine;
using System.Collections.Generic;

public enum CachedGameObjectName
{
	HERO,
}

/// <summary>
/// Finds scene objects by name once and keeps them; an object destroyed by a level load compares
/// equal to null and is found again.
/// </summary>
public class GameObjectCacher
{
	private static GameObjectCacher mInstance = null;

	private Dictionary<CachedGameObjectName, string> mObjectNames = new Dictionary<CachedGameObjectName, string>()
	{
		{ CachedGameObjectName.HERO, "Hero" },
	};
	private Dictionary<CachedGameObjectName, GameObject> mCachedGameObjects = new Dictionary<CachedGameObjectName, GameObject>();

	public static GameObjectCacher INSTANCE
	{
		get
		{
			if (mInstance == null)
			{
				mInstance = new GameObjectCacher();
			}
			return mInstance;
		}
	}

	private GameObjectCacher()
	{
	}

	public GameObject GetCachedGameObject(CachedGameObjectName name)
	{
		GameObject cachedObject;
		if (!mCachedGameObjects.TryGetValue(name, out cachedObject) || cachedObject == null)
		{
			cachedObject = GameObject.Find(mObjectNames[name]);
			mCachedGameObjects[name] = cachedObject;
		}
		return cachedObject;
	}
}
