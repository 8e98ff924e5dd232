using UnityEngine;

/// <summary>
/// A shop row's data; State ("UNLOCK", "BUY", "SELECT", "SELECTED") is stored in PlayerPrefs under
/// the row's key each time it is set.
/// </summary>
public class BaseItemSavedDataV2<T_SPR_NAME, T_INFO> : BaseItemSavedDataV1<T_INFO>
{
	public T_SPR_NAME SprName;
	
	protected string mKey;
	private string mState;
	
	public virtual string State {
		get {
			return mState;
		}
		set {
			mState = value;
			PlayerPrefs.SetString(mKey + "_State", value);
		}
	}
	
	public virtual void Load(string key, string defaultState)
	{
		mKey = key;
		mState = PlayerPrefs.GetString(mKey + "_State", defaultState);
	}
}
