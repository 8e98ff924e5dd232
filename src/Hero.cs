using UnityEngine;

public class Hero : MonoBehaviour
{
	// Power mode being played: "red", "blue" or "purple"
	public static string typeAnimation = "";
	public static bool IsCandyMissed = false;
}
