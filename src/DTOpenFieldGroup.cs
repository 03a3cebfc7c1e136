using System;

/// <summary>
/// A group of up to four open field stages entered with one kind of ticket.
/// </summary>
[Serializable]
public class DTOpenFieldGroup
{
	public int _nTid;
	public int _nFieldGroupNameTextTid;
	public int[] m_openFieldStageTids;					// : 4 encoded stage ids
	public the_nine_define.E_TICKET_TYPE m_ticketType;
	public int _nTicketCount;
	public int _nQuestGroupID;
	public int _nLimitMaxExp;
	public int _nbattleReadyText;

	public int nTid
	{
		get			{ return _nTid; }
	}

	public int nTicketCount
	{
		get			{ return Base64.SecureInt(_nTicketCount); }
	}

	public int GetopenFieldStageTids(int index)
	{
		return Base64.SecureInt(m_openFieldStageTids[index]);
	}

	public string GetGroupName()
	{
		return GameDataManager.GetClass().GetText(Base64.SecureInt(_nFieldGroupNameTextTid));
	}

	public string GetBattleReadyText()
	{
		return GameDataManager.GetClass().GetText(Base64.SecureInt(_nbattleReadyText));
	}
}
