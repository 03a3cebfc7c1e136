using System;

/// <summary>
/// Real-time pvp reward for a range of rank percentages, in the columns of DTRealTimePvpRewardRank.
/// </summary>
[Serializable]
public class DTRealTimePvpRewardPercent : DTRealTimePvpRewardRank
{
}
