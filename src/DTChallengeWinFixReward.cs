/// <summary>
/// The fixed reward given at a number of challenge wins.
/// </summary>
[System.Serializable]
public class DTChallengeWinFixReward
{
	public int									_nTId;
	public int									_winFixCount;
	public the_nine_define.E_CATEGORY_TYPE		m_winFixRewardCategoryType;
	public int									_winFixRewardtId;
	public int									_winFixRewardValue;

	public int winFixCount
	{
		get			{ return Base64.SecureInt(_winFixCount); }
	}
}
