/// <summary>
/// Stage star reward table row. No file reads a member of it yet.
/// </summary>
[System.Serializable]
public class DTStageStarRewardInfo
{
}
