/// <summary>
/// World raid rank reward row for one range of ranks. Values are stored plainly; the three
/// rewards are parallel entries of the category, tid and value arrays.
/// </summary>
[System.Serializable]
public class DTWorldRaidRankInfo
{
	public int									_nTid;
	public int									_nRankRangeMin;			// : 순위 범위 최소
	public int									_nRankRangeMax;			// : 순위 범위 최대
	public the_nine_define.E_CATEGORY_TYPE[]	_rewardCategoryTypes;	// : 보상 카테고리들 (3)
	public int[]								_nRewardTids;			// : 보상 Tid들 (3)
	public int[]								nRewardValues;			// : 보상 수량들 (3)

	public int nTid
	{
		get			{ return _nTid; }
	}
}
