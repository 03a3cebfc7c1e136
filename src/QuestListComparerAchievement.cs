using System.Collections.Generic;

/// <summary>
/// Order of the achievement list: quests with a reward ready first, then by table tid.
/// </summary>
public class QuestListComparerAchievement : IComparer<UserQuestData>
{
	public int Compare(UserQuestData a, UserQuestData b)
	{
		bool rewardA = a.EnableQuestReward();
		bool rewardB = b.EnableQuestReward();

		if (rewardA != rewardB)
			return rewardA ? -1 : 1;

		return a.nTid.CompareTo(b.nTid);
	}
}
