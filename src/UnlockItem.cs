using UnityEngine;

/// <summary>
/// Contains unlock information for a given item
/// </summary>
public class UnlockItem {
    public UnlockType unlockType;
    /// <summary>
    /// Both names stay null until assigned, since no constructor sets them.
    /// </summary>
    public string dialogName;
    public string spriteName;
}
