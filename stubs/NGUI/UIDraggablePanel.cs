// Stand-in for NGUI's UIDraggablePanel (the real NGUI is not available here).
using UnityEngine;

public class UIDraggablePanel : MonoBehaviour
{
	// The game passes the panel position itself (x, y), not a 0..1 fraction; the clip area follows the move.
	public void SetDragAmount(float x, float y, bool updateScrollbars)
	{
		Vector3 pos = transform.localPosition;
		GetComponent<UIPanel>().MoveRelative(new Vector3(x - pos.x, y - pos.y, 0f));
	}
}
