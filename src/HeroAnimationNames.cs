/// <summary>
/// Builds the idle and run animation names from one suffix; for example, "gold" gives Idle_gold and
/// Run_gold.
/// </summary>
public class HeroAnimationNames
{
	private string mIdleAnimationName;
	private string mRunAnimationName;
	
	public HeroAnimationNames (string suffixAnimationName)
	{					
		mIdleAnimationName = "Idle_" + suffixAnimationName;
		mRunAnimationName = "Run_" + suffixAnimationName;
	}
	
	public string IdleAnimationName {
		get {
			return mIdleAnimationName;
		}
	}
	
	public string RunAnimationName {
		get {
			return mRunAnimationName;
		}
	}
}
