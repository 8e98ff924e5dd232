using System;

/// <summary>
/// A place needs only the common shop info.
/// </summary>
[Serializable]
public class PlaceShopInfo : BaseShopInfo
{
}
