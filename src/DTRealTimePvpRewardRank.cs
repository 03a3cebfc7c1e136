using System;

/// <summary>
/// Real-time pvp reward for a range of ranks: up to three rewards, each a category, an id and a
/// value.
/// </summary>
[Serializable]
public class DTRealTimePvpRewardRank
{
	public int _nTid;
	public int _nRankRangeMin;
	public int _nRankRangeMax;

	public the_nine_define.E_CATEGORY_TYPE m_nRewardType01;
	public int _nRewardTid01;
	public int _nRewardValue01;
	public the_nine_define.E_CATEGORY_TYPE m_nRewardType02;
	public int _nRewardTid02;
	public int _nRewardValue02;
	public the_nine_define.E_CATEGORY_TYPE m_nRewardType03;
	public int _nRewardTid03;
	public int _nRewardValue03;

	public int nTid
	{
		get			{ return _nTid; }
	}
}
