using System;

/// <summary>
/// An obstacle entry of a time attack stage (StageItem.Obstacles).
/// </summary>
[Serializable]
public class ObstaclesTimeAttackMode
{
}
