/// <summary>
/// World raid rank reward row for one range of rank percents, in the columns of
/// DTWorldRaidRankInfo.
/// </summary>
[System.Serializable]
public class DTWorldRaidRankPercentInfo : DTWorldRaidRankInfo
{
}
