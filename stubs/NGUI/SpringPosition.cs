// Stand-in for NGUI's SpringPosition (the real NGUI is not available here).
using UnityEngine;

public class SpringPosition : MonoBehaviour
{
	public Vector3 target = Vector3.zero;
	public float strength = 10f;

	void Update()
	{
		float t = 1f - Mathf.Pow(1f - 0.001f * strength, Time.deltaTime * 1000f);
		transform.localPosition = Vector3.Lerp(transform.localPosition, target, t);
		if ((transform.localPosition - target).magnitude < 0.001f)
		{
			transform.localPosition = target;
			enabled = false;
		}
	}
}
