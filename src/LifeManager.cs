using UnityEngine;

public class LifeManager : MonoBehaviour
{
	// Lives are capped at 3
	public static int life = 3;
	public static bool isDecreaseHeart = false;
}
