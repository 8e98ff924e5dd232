// Stand-in for NGUI's UICenterOnChild (the real NGUI is not available here).
using UnityEngine;

public class UICenterOnChild : MonoBehaviour
{
	public SpringPanel.OnFinished onFinished;

	// Springs the draggable panel above so the active child nearest the clip centre ends up in the centre.
	public void Recenter()
	{
		UIDraggablePanel drag = null;
		for (Transform t = transform; t != null && drag == null; t = t.parent) drag = t.GetComponent<UIDraggablePanel>();
		if (drag == null) return;
		UIPanel panel = drag.GetComponent<UIPanel>();
		Vector3 center = new Vector3(panel.clipRange.x, panel.clipRange.y, 0f);
		Vector3 offset = Vector3.zero;
		float min = float.MaxValue;
		foreach (Transform child in transform)
		{
			if (!child.gameObject.activeSelf) continue;
			Vector3 p = child.localPosition;
			for (Transform t = child.parent; t != panel.transform && t != null; t = t.parent)
			{
				p = t.localPosition + new Vector3(t.localScale.x * p.x, t.localScale.y * p.y, t.localScale.z * p.z);
			}
			p.z = 0f;
			float d = Vector3.Distance(p, center);
			if (d < min)
			{
				min = d;
				offset = p - center;
			}
		}
		if (min == float.MaxValue) return;
		SpringPanel.Begin(panel.gameObject, panel.transform.localPosition - offset, 8f).onFinished = onFinished;
	}
}
