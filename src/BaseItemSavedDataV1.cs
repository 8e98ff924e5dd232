/// <summary>
/// What a list row keeps about its item.
/// </summary>
public class BaseItemSavedDataV1<T_INFO>
{
	public T_INFO ItemInfo;
}
