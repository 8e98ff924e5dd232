/// <summary>
/// Mutable 2D float pair used inside SSPhysicsAnimation; ResetSelf zeroes both values.
/// </summary>
public class SSPoint : IResetableObject
{
	public float x;
	public float y;
	
	public SSPoint()
	{
	}

	public void ResetSelf ()
	{
		this.x = 0;
		this.y = 0;
	}
}
