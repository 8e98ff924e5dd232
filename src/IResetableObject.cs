/// <summary>
/// An object that puts itself back to a starting state through ResetSelf.
/// </summary>
public interface IResetableObject
{
	void ResetSelf();
}
