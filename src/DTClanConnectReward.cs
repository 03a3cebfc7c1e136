/// <summary>
/// Clan connection reward row (GameDataManager.m_listDTClanConnectReward): the money a guild's
/// attendance reward of a step gives.
/// </summary>
[System.Serializable]
public class DTClanConnectReward
{
	public int								_nStep;
	public the_nine_define.E_MONEY_TYPE		m_moneyType;
	public int								_nValue;

	public int nValue
	{
		get			{ return Base64.SecureInt(_nValue); }
	}
}
