using the_nine_messages;

/// <summary>
/// Stone smash rank reward row for one range of ranks. The rewards are parallel entries of the
/// category, tid and value arrays.
/// </summary>
[System.Serializable]
public class DTStoneSmashRewardRankInfo
{
	public int						_nRankRangeMin;			// : 순위 범위 최소
	public int						_nRankRangeMax;			// : 순위 범위 최대
	public RewardCategoryType[]		m_rewardCategoryType;	// : 보상 카테고리들
	public int[]					_nRewardTids;			// : 보상 Tid들
	public int[]					_nRewardValues;			// : 보상 수량들

	public int nRankRangeMin
	{
		get			{ return Base64.SecureInt(_nRankRangeMin); }
	}

	public int nRankRangeMax
	{
		get			{ return Base64.SecureInt(_nRankRangeMax); }
	}

	public int GetnRewardTid(int index)
	{
		return Base64.SecureInt(_nRewardTids[index]);
	}

	public int GetnRewardValue(int index)
	{
		return Base64.SecureInt(_nRewardValues[index]);
	}
}
