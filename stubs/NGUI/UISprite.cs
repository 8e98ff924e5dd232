// Stand-in for NGUI's UISprite (the real NGUI is not available here).
using UnityEngine;

public class UISprite : UIWidget
{
	public string spriteName;
	public bool isPixelPerfect;

	// Without an atlas there are no pixel sizes to copy, so this only records that the sprite asked for its own size.
	public void MakePixelPerfect()
	{
		isPixelPerfect = true;
	}
}
