using System;

/// <summary>
/// Quest reward row: what kind of thing is given, which one and how many.
/// </summary>
[Serializable]
public class DTQuestRewardInfo
{
	public int _nTid;
	public the_nine_define.E_CATEGORY_TYPE m_category;
	public int _rewardItemTid;
	public int _rewardAmount;
}
