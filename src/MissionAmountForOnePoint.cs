/// <summary>
/// Amount of each counted thing that one mission point asks for; a mission's target is this
/// amount times its points.
/// </summary>
[System.Serializable]
public class MissionAmountForOnePoint
{
	public float candies;
	public float powerCandies;
	public float candyMisses;
}
