// Stand-in for NGUI's UILabel (the real NGUI is not available here).
using UnityEngine;

public class UILabel : UIWidget
{
	public string text = "";
}
