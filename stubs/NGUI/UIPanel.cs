// Stand-in for NGUI's UIPanel (the real NGUI is not available here).
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	// Centre (x, y) and size (z, w) of the clipped area, in the panel's space.
	public Vector4 clipRange;

	// Moves the panel and its clip area the other way, so the content shifts while the view stays.
	internal void MoveRelative(Vector3 relative)
	{
		transform.localPosition = transform.localPosition + relative;
		clipRange.x -= relative.x;
		clipRange.y -= relative.y;
	}
}
