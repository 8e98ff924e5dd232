/*
 * Shop data for a chameleon row: the base shop fields plus a title.
 */
using System;

[Serializable]
public class ChameleonShopInfo : BaseShopInfo
{
	public string Title;
}
