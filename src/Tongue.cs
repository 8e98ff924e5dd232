using UnityEngine;

/// <summary>
/// The object tagged "Tongue"; tongueSize follows the stretch (y scale) of tongueObj.
/// </summary>
public class Tongue : MonoBehaviour
{
	public static Tongue Instance;

	public static float tongueSize = 0f;
	public static bool eatByTongue = false;

	public GameObject tongueObj;

	void Awake()
	{
		Instance = this;
	}

	void Update()
	{
		tongueSize = this.tongueObj.transform.localScale.y;
	}
}
