/*
 * Holds the tutorial's current state as a static integer, starting at zero.
 */
using UnityEngine;

public class TutorialManager : MonoBehaviour
{
	public static int currentState = 0;
}
