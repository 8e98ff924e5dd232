/*
 * Holds one changeable sprite name, used as the per-item sprite type for the special shop entries.
 */
using UnityEngine;

public class ProductSpriteName
{
	private string mProductSpriteName;
	
	public ProductSpriteName(string productSpriteName)
	{
		mProductSpriteName = productSpriteName;
	}

	public string SpriteName {
		get {
			return mProductSpriteName;
		}
		set {
			mProductSpriteName = value;
		}
	}
}
