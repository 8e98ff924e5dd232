/*
 * Unity ScriptableObject asset holding a reward info list and separate game-start and
 * mission-start MissionAmountForOnePoint settings.
 */
using System.Collections.Generic;
using UnityEngine;

public class MissionConfig : ScriptableObject
{
    public List<RewardsInfo> RewardInfos;
    public MissionAmountForOnePoint GameStartMissionAmount;
    public MissionAmountForOnePoint MissionStartMissionAmount;
}
