// Stand-in for NGUI's UITexture (the real NGUI is not available here).
using UnityEngine;

public class UITexture : UIWidget
{
	public Texture mainTexture;
}
