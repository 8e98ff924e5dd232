/*
 * Read-only pair of sprite names for a shop item; the constructor's second argument is what
 * PressedSpriteName returns.
 */
using UnityEngine;

public class ItemSpriteNames
{
	private string mNormalSpriteName;
	private string mPressedSpriteName;
	
	public ItemSpriteNames(string normalSpriteName, string disabledSpriteName)
	{
		mNormalSpriteName = normalSpriteName;
		mPressedSpriteName = disabledSpriteName;
	}
	
	public string NormalSpriteName {
		get {
			return mNormalSpriteName;
		}
	}
	
	public string PressedSpriteName {
		get {
			return mPressedSpriteName;
		}
	}
}
