// Stand-in for NGUI's SpringPanel (the real NGUI is not available here).
using UnityEngine;

public class SpringPanel : MonoBehaviour
{
	public delegate void OnFinished();

	public Vector3 target;
	public float strength = 10f;
	public OnFinished onFinished;

	void Update()
	{
		Vector3 before = transform.localPosition;
		float t = 1f - Mathf.Pow(1f - 0.001f * strength, Time.deltaTime * 1000f);
		Vector3 after = Vector3.Lerp(before, target, t);
		bool done = (after - target).magnitude < 0.01f;
		if (done) after = target;
		GetComponent<UIPanel>().MoveRelative(after - before);
		if (done)
		{
			enabled = false;
			if (onFinished != null) onFinished();
		}
	}

	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>();
		if (sp == null) sp = go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.onFinished = null;
		sp.enabled = true;
		return sp;
	}
}
