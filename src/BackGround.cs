/*
 * Holds one static flag that other scripts can read and set.
 */
using UnityEngine;

public class BackGround : MonoBehaviour
{
	public static bool isEartQuake = false;
}
