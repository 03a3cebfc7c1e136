/// <summary>
/// Ticket table row. The parser stores every value plainly, so the properties return the fields
/// as they are.
/// </summary>
[System.Serializable]
public class DTTicketInfo
{
	public int								_nTid;
	public the_nine_define.E_TICKET_TYPE	m_ticketType;		// : 티켓 타입

	public int								_nRecoveryTick;		// : 회복 주기
	public int								_nRecoveryMax;		// : 회복 최대치
	public int								_nMaxCount;			// : 최대 보유량
	public int								_nDelayHour;

	public int								_nIconAtlasId01;
	public string							_strIconName01;
	public int								_nIconAtlasId02;
	public string							_strIconName02;
	public int								_nIconAtlasId03;
	public string							_strIconName03;

	public int								_desc;				// : 이름/설명 Text Tid

	public int nTid
	{
		get			{ return _nTid; }
	}

	public int nIconAtlasId01
	{
		get			{ return _nIconAtlasId01; }
	}

	public string strIconName01
	{
		get			{ return _strIconName01; }
	}

	public int nIconAtlasId02
	{
		get			{ return _nIconAtlasId02; }
	}

	public string strIconName02
	{
		get			{ return _strIconName02; }
	}

	/// <summary>
	/// The ticket's only text column is its desc tid, so the name is the text of that tid.
	/// </summary>
	public string GetName()
	{
		return GameDataManager.GetClass().GetText(_desc);
	}
}
