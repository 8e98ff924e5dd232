using UnityEngine;
using System.Collections;

/// <summary>
/// A coin that pops out above the hero: each one is a coin earned this round (EatCandy.mCoin).
/// Mode 108 comes from a single treat, 109 from a meal. It removes itself after a short time.
/// </summary>
public class Coin : MonoBehaviour
{
	private const float kShowTime = 0.5f;

	public void loadMode(int mode)
	{
		EatCandy.mCoin++;
		StartCoroutine(RemoveSelf());
	}

	IEnumerator RemoveSelf()
	{
		yield return new WaitForSeconds(kShowTime);
		Destroy(this.gameObject);
	}
}
