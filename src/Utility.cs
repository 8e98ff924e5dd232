/*
 * Creates a UI prefab from Resources under a parent on first use and then returns the cached
 * instance, or one component of it. It also sets a label's text from a localization key.
 */
using UnityEngine;

public static class Utility
{
	/// <summary>
	/// Loads the prefab at path and creates it under parent on first use; later calls return the
	/// cached object.
	/// </summary>
	public static GameObject LazyInstantiatePrefab(string path, GameObject parent, ref GameObject cachedObject)
	{
		// Unity's null test is also true for a destroyed object, so a destroyed cache is created
		// again.
		if (cachedObject == null)
		{
			GameObject prefab = Resources.Load(path) as GameObject;
			cachedObject = Object.Instantiate(prefab, prefab.transform.localPosition, prefab.transform.localRotation) as GameObject;
			// Setting the parent keeps the world position, so the prefab's local position,
			// rotation and scale are copied again afterwards.
			cachedObject.transform.parent = parent.transform;
			cachedObject.transform.localPosition = prefab.transform.localPosition;
			cachedObject.transform.localRotation = prefab.transform.localRotation;
			cachedObject.transform.localScale = prefab.transform.localScale;
		}
		return cachedObject;
	}

	public static T LazyInstantiateAndGetComponent<T>(string path, GameObject parent, ref T cachedComponent) where T : Component
	{
		if (cachedComponent == null)
		{
			GameObject newObject = null;
			// The object cache here is a fresh null local, so each call made while the component
			// cache is null creates a new instance.
			cachedComponent = LazyInstantiatePrefab(path, parent, ref newObject).GetComponent<T>();
		}
		return cachedComponent;
	}

	public static void Localize(UILabel label, string key)
	{
		label.text = Localization.Localize(key);
	}
}
