/// <summary>
/// Implemented by a type that can produce a T from itself through CloneToV2.
/// </summary>
public interface ICloneToV2<T>
{
	T CloneToV2();
}
