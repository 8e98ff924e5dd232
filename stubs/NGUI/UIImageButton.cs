// Stand-in for NGUI's UIImageButton (the real NGUI is not available here).
using UnityEngine;

public class UIImageButton : MonoBehaviour
{
	public UISprite target;
	public string normalSprite;
	public string hoverSprite;
	public string pressedSprite;
	public string disabledSprite;
	[SerializeField] bool mEnabled = true;

	// As in NGUI the button is enabled when its collider is; a button without a collider keeps its own flag.
	public bool isEnabled
	{
		get
		{
			Collider col = collider;
			return col != null ? col.enabled : mEnabled;
		}
		set
		{
			Collider col = collider;
			if (col != null) col.enabled = value;
			mEnabled = value;
			UpdateImage();
		}
	}

	void UpdateImage()
	{
		if (target != null)
		{
			target.spriteName = isEnabled ? normalSprite : disabledSprite;
			target.MakePixelPerfect();
		}
	}
}
