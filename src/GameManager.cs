using System;
using UnityEngine;

/// <summary>
/// Sits on the object named "GameManager"; the round's shared state is static so the other game
/// scripts can read and change it.
/// </summary>
public class GameManager : MonoBehaviour
{
	// 0 time attack, 1 tournament, 2 tutorial
	public static int modeGame = 0;
	// Seconds left in time attack
	public static float timeAttack = 0f;
	public static int currenLevel = 0;
	public static int currentExperience = 0;

	public static int candyEatenPrf = 0;
	public static int powerCandyPrf = 0;
	public static int candyBadPrf = 0;

	public static bool enterRedCandy = false;
	public static bool enterBlueCandy = false;
	public static bool enterPurpleCandy = false;

	public static float starForStage = 0f;
	public static int basePointforStar1 = 0;
	public static int basePointforStar2 = 0;
	public static int basePointforStar3 = 0;

	public static float scoreBonus = 0f;

	/// <summary>
	/// A round starts the "in one game" counters from 0, and the results list then holds only the
	/// active missions, so a mission replaced on the last results screen is not paid again.
	/// </summary>
	void Start()
	{
		foreach (STCountType countType in Enum.GetValues(typeof(STCountType)))
		{
			StatisticModel.INSTANCE.SetAmount(0f, countType, STRangeType.RANGE_GAME_START);
		}
		MissionModelCal.INSTANCE.FindOrUpdateActiveMissionNamesAndStatus();
	}
}
