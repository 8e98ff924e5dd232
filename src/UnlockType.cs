/// <summary>
/// Names four kinds of unlock, valued 0 to 3 in the order declared.
/// </summary>
public enum UnlockType
{
	LEVEL_UP,
	CANDY,
	MELEON,
	PLACE,
}
