/// <summary>
/// A gift received from a friend (EndGameTouramentScript.listGift).
/// </summary>
public class Gift
{
}
