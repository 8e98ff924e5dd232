/*
 * Keeps player values in PlayerPrefs under "PlayerInfo_" plus the type's name, with CASH read and
 * written as DIAMOND. GetInfo falls back to a per-type default when no key exists. SetInfo writes
 * the value, flushes to disk when save is true, and then runs the UI action registered for that
 * type, but only if the value changed. IncInfo and DecInfo go through GetInfo and SetInfo, so they
 * share the mapping and the callbacks. StatusBarScript registers RefreshStatusBar for COIN and
 * DIAMOND.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Player values kept in PlayerPrefs; save writes them to disk at once.
/// </summary>
public class PlayerInfo
{
	public enum InfoType
	{
		COIN,
		CASH,
		DIAMOND,
		LEVEL,
		HEART,
		SOUND_STATE,
		MUSIC_STATE,
		SENSOR_CONTROL_MODE,
		TWITTER_STATE,
		INVITE_FRIEND_STATE,
		UNLIMITED_HEART,
		NO_ADS
	}

	/// <summary>
	/// Holds one action per stored type; setting another replaces the previous one, so only the
	/// last registrant is called.
	/// </summary>
	private Dictionary<InfoType, Action> mUIActions = new Dictionary<InfoType, Action>();

	private static PlayerInfo mInstance = null;

	public static PlayerInfo INSTANCE
	{
		get
		{
			if (mInstance == null)
			{
				mInstance = new PlayerInfo();
			}
			return mInstance;
		}
	}

	public int LanguageID
	{
		get
		{
			return PlayerPrefs.GetInt("PlayerInfo_LanguageID", 0);
		}
		set
		{
			PlayerPrefs.SetInt("PlayerInfo_LanguageID", value);
		}
	}

	public string FacebookID
	{
		get
		{
			return PlayerPrefs.GetString("PlayerInfo_FacebookID");
		}
		set
		{
			PlayerPrefs.SetString("PlayerInfo_FacebookID", value);
		}
	}

	public int LevelExp
	{
		get
		{
			return PlayerPrefs.GetInt("PlayerInfo_LevelExp", 0);
		}
		set
		{
			PlayerPrefs.SetInt("PlayerInfo_LevelExp", value);
		}
	}

	private InfoType StoredType(InfoType type)
	{
		// The shop pays in cash, everything else in diamonds: both are the same value.
		if (type == InfoType.CASH)
		{
			return InfoType.DIAMOND;
		}
		return type;
	}

	private int DefaultValue(InfoType type)
	{
		// A new player starts at level 1 with sound and music on.
		if (type == InfoType.LEVEL || type == InfoType.SOUND_STATE || type == InfoType.MUSIC_STATE)
		{
			return 1;
		}
		return 0;
	}

	public int GetInfo(InfoType type)
	{
		type = this.StoredType(type);
		// Example: GetInfo(LEVEL) for a new player finds no "PlayerInfo_LEVEL" key and returns 1.
		return PlayerPrefs.GetInt("PlayerInfo_" + type, this.DefaultValue(type));
	}

	public void SetInfo(InfoType type, int value, bool save = true)
	{
		type = this.StoredType(type);
		// Read before writing so the UI action can be skipped when the value is unchanged.
		int oldValue = this.GetInfo(type);
		PlayerPrefs.SetInt("PlayerInfo_" + type, value);
		if (save)
		{
			PlayerPrefs.Save();
		}
		Action action;
		if (value != oldValue && this.mUIActions.TryGetValue(type, out action))
		{
			action();
		}
	}

	public void IncInfo(InfoType type, int amount, bool save)
	{
		this.SetInfo(type, this.GetInfo(type) + amount, save);
	}

	public void DecInfo(InfoType type, int amount, bool save)
	{
		this.SetInfo(type, this.GetInfo(type) - amount, save);
	}

	public void SetUIAction(InfoType type, Action action)
	{
		// Keyed by the stored type, so an action set for CASH also fires on DIAMOND changes.
		this.mUIActions[this.StoredType(type)] = action;
	}

	public void RemoveUIAction(InfoType type)
	{
		this.mUIActions.Remove(this.StoredType(type));
	}

	public void RefreshStatusBar()
	{
		GameObject universalBar = GameObject.FindGameObjectWithTag("UniversalBar");
		if (universalBar == null)
		{
			// Does nothing when no object tagged UniversalBar is in the scene.
			return;
		}
		StatusBarScript statusBar = universalBar.GetComponent<StatusBarScript>();
		if (statusBar != null)
		{
			statusBar.StatusBarCoinLabel.text = this.GetInfo(InfoType.COIN).ToString();
			statusBar.StatusBarDiamondLabel.text = this.GetInfo(InfoType.DIAMOND).ToString();
		}
	}

	public bool IsUnlimitedHeartMode()
	{
		// Only exactly 1 counts as on, unlike MainPage's labels, which treat any nonzero value as
		// on.
		return this.GetInfo(InfoType.UNLIMITED_HEART) == 1;
	}

	public bool IsNoAdsMode()
	{
		return this.GetInfo(InfoType.NO_ADS) == 1;
	}
}
