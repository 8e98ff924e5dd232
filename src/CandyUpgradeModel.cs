/*
 * Serializable data for one upgrade level, filled field by field by CandyUpgradeList.
 */
using System;

[Serializable]
public class CandyUpgradeModel
{
	public string bigCoin;
	public float chanceMultiplier;
	public float doubleChance;
	public string score;
	public int smallCoin;
	public float tripleChance;
	
	public CandyUpgradeModel(){
	
	}
}
