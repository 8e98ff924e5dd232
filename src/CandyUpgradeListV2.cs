/*
 * A serializable wrapper holding an array of CandyUpgradeModel entries.
 */
using System;

[Serializable]
public class CandyUpgradeListV2
{
	public CandyUpgradeModel[] CandyUpgradeModels;
}
