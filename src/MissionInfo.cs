/// <summary>
/// Serializable data record holding a mission's range and count types, status flag, amount, rewards
/// and two text lines.
/// </summary>
[System.Serializable]
public class MissionInfo
{
    public STRangeType rangeType;

    public STCountType countType;

    public bool status;

    public float amount;

    public int coins;

    public int xp;

    public int diamonds;

    public string firstLine;

    public string secondLine;
}
