/// <summary>
/// Saved data for a list row whose item is an FBUserInfo; it adds nothing to its base.
/// </summary>
public class FBItemSavedData : BaseItemSavedDataV1<FBUserInfo>
{
}
