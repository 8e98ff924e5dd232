/*
 * Serializable data holders for stage setup: a ScriptableObject asset holds an array of stage
 * items, each with obstacles, star values, candy set names and timing, plus a rewards record.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using P31.ThirdParty.MiniJSON;


[System.Serializable]
public class RewardsInfo
{
    public int coins;
    public int coinsRandom;
    public int xp;
    public int xpRandom;
    public float diamonds;
    public float diamondsRandom;
    public int hearts;
}


public class StageConfig : ScriptableObject
{
    public StageItem[] StageConfigDatas;
}
/// <summary>
/// Serializable, so Unity stores these fields inside the StageConfig asset's array.
/// </summary>
[System.Serializable]
public class StageItem
{
    public List<ObstaclesTimeAttackMode> Obstacles;
    public List<int> Stars;
    public List<string> CandySetsInStage;
    

    public float slowMotionRate;
    public float delayBetweenSets;
	public string countdownTime;
}
