/// <summary>
/// Single-row table of fixed game values: prices, the money each is paid in, and limits. The ints
/// are encoded and read through their properties; the money types are kept plain.
/// </summary>
[System.Serializable]
public class DTFixValue
{
	public int									_nChatChannelMaxCount;

	public the_nine_define.E_MONEY_TYPE			m_nChangeClanNameMoneyType;
	public int									_nChangeClanNameValue;
	public the_nine_define.E_MONEY_TYPE			m_nChangeClanMarkMoneyType;
	public int									_nChangeClanMarkValue;

	// Revival prices: stage (and challenge PVP, which scales its own price), friend raid.
	public the_nine_define.E_MONEY_TYPE			m_stageModeRetryMoneyType;
	public int									_nStageModeRetryCost;
	public int									_nChallengeWinRetryCalculation;
	public the_nine_define.E_MONEY_TYPE			m_friendRaidModeRivivalMoneyType;
	public int									_nFriendRaidModeRivivalCost;

	public the_nine_define.E_MONEY_TYPE			m_nOpenFieldCostMoneyType;
	public int									_nOpenFieldCostMoneyValue;

	public int									_nDefenseStagePlayAbleCount;
	public the_nine_define.E_MONEY_TYPE			m_nDefenseStageCostMoneyType;
	public int									_nDefenseStageCostMoneyValue;

	public the_nine_define.E_MONEY_TYPE			m_nWorldRaidRetryMoneyType;
	public int									_nWorldRaidRetryValue;

	public int nChatChannelMaxCount
	{
		get			{ return Base64.SecureInt(_nChatChannelMaxCount); }
	}

	public int nChangeClanNameValue
	{
		get			{ return Base64.SecureInt(_nChangeClanNameValue); }
	}

	public int nChangeClanMarkValue
	{
		get			{ return Base64.SecureInt(_nChangeClanMarkValue); }
	}

	public int nStageModeRetryCost
	{
		get			{ return Base64.SecureInt(_nStageModeRetryCost); }
	}

	public int nChallengeWinRetryCalculation
	{
		get			{ return Base64.SecureInt(_nChallengeWinRetryCalculation); }
	}

	public int nFriendRaidModeRivivalCost
	{
		get			{ return Base64.SecureInt(_nFriendRaidModeRivivalCost); }
	}

	public int nOpenFieldCostMoneyValue
	{
		get			{ return Base64.SecureInt(_nOpenFieldCostMoneyValue); }
	}

	public int nDefenseStagePlayAbleCount
	{
		get			{ return Base64.SecureInt(_nDefenseStagePlayAbleCount); }
	}

	public int nDefenseStageCostMoneyValue
	{
		get			{ return Base64.SecureInt(_nDefenseStageCostMoneyValue); }
	}

	public int nWorldRaidRetryValue
	{
		get			{ return Base64.SecureInt(_nWorldRaidRetryValue); }
	}
}
