using UnityEngine;

/// <summary>
/// Base for objects recycled through GameObjectPool: Update is routed to OnUpdate, and the two
/// hooks run when the object is put away and when it is handed out again.
/// </summary>
public class PooledGameObjectScript : MonoBehaviour
{
	void Update()
	{
		OnUpdate();
	}

	protected virtual void OnUpdate()
	{
	}

	/// <summary>
	/// Puts the object back to the pool, or destroys it when the scene has no pool.
	/// </summary>
	public void DestroyOrPutOnPool()
	{
		if (GameObjectPool.INSTANCE == null)
		{
			Destroy(this.gameObject);
			return;
		}

		OnGamObjectPutOnPool();
		this.gameObject.SetActive(false);
		GameObjectPool.INSTANCE.PutOnPool(this);
	}

	/// <summary>
	/// Called by the pool when it hands this object out again.
	/// </summary>
	public void ReuseFromPool()
	{
		this.gameObject.SetActive(true);
		OnGameObjectReused();
	}

	protected virtual void OnGameObjectReused()
	{
	}

	protected virtual void OnGamObjectPutOnPool()
	{
	}
}
