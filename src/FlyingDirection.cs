/// <summary>
/// Direction of a flying animation, which has a single value, FORWARD.
/// </summary>
public enum FlyingDirection
{
	FORWARD
}
