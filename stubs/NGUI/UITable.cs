// Stand-in for NGUI's UITable (the real NGUI is not available here).
using System.Collections.Generic;
using UnityEngine;

public class UITable : MonoBehaviour
{
	public delegate void OnReposition();

	public Vector2 padding = Vector2.zero;
	public bool repositionNow;
	public OnReposition onReposition;

	// The active child rows, in the order of the transform's children.
	public List<Transform> children
	{
		get
		{
			List<Transform> list = new List<Transform>();
			foreach (Transform child in transform)
			{
				if (child != null && child.gameObject.activeSelf) list.Add(child);
			}
			return list;
		}
	}

	// Stacks the rows downwards, each below the widgets of the row before it.
	public void Reposition()
	{
		float y = 0f;
		foreach (Transform row in children)
		{
			float top, bottom;
			RowBounds(row, out top, out bottom);
			row.localPosition = new Vector3(padding.x, y - padding.y - top, row.localPosition.z);
			y -= top - bottom + padding.y * 2f;
		}
		if (onReposition != null) onReposition();
	}

	void LateUpdate()
	{
		if (repositionNow)
		{
			repositionNow = false;
			Reposition();
		}
	}

	static void RowBounds(Transform row, out float top, out float bottom)
	{
		top = 0f;
		bottom = 0f;
		bool first = true;
		foreach (UIWidget w in row.GetComponentsInChildren<UIWidget>())
		{
			float center = 0f, half = 0.5f;
			for (Transform t = w.transform; t != row; t = t.parent)
			{
				center = t.localPosition.y + t.localScale.y * center;
				half *= t.localScale.y;
			}
			half = Mathf.Abs(half);
			top = first ? center + half : Mathf.Max(top, center + half);
			bottom = first ? center - half : Mathf.Min(bottom, center - half);
			first = false;
		}
		top *= row.localScale.y;
		bottom *= row.localScale.y;
	}
}
