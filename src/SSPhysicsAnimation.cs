/// <summary>
/// Mutable velocity and acceleration values that Candy integrates each frame; ResetSelf zeroes
/// every one so a pooled candy starts still.
/// </summary>
public class SSPhysicsAnimation : IResetableObject
{
	public SSPoint linearVelocity;
	public SSPoint linearAcceleration;
	public float angularVelocity;
	public float angularAcceleration;
	
	public SSPhysicsAnimation()
	{
		this.linearVelocity = new SSPoint();
		this.linearAcceleration = new SSPoint();
	}

	public void ResetSelf ()
	{
		this.linearVelocity.ResetSelf();
		this.linearAcceleration.ResetSelf();
		this.angularVelocity = 0f;
		this.angularAcceleration = 0f;
	}
} // public class SSPhysicsAnimation : IResetableObject
