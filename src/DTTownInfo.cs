/// <summary>
/// Town table row. The parser stores every value plainly, so the properties return the fields as
/// they are.
/// </summary>
[System.Serializable]
public class DTTownInfo
{
	public int										_nTid;
	public the_nine_define.E_BASIC_LIMIT_TYPE		m_limitType;		// : 입장 제한 타입
	public int										_nLimitValue;		// : 입장 제한 값
	public string									_strSceneName;		// : 씬 이름
	public int										_nTownNameShort;	// : 마을 이름(짧은) Text Tid
	public int										_nTownNameBig;		// : 마을 이름(큰) Text Tid

	public int[]									m_npcTids;			// : 마을 NPC Tid들 (20)

	public int										_nBoxRandomTreasureBoxGroupTid;
	public int										_nBoxRandomPzuuleTreasureBoxGroupTid_CW;
	public int										_nBoxRandomPzuuleTreasureBoxGroupTid_PR;
	public int										_nBoxRandomPzuuleTreasureBoxGroupTid_SW;
	public int										_nBoxRandomPzuuleTreasureBoxGroupTid_GR;
	public int										_nBoxPosInfoMaxCount;

	public int[]									m_nOopenFieldStageGroupTid;	// : 오픈필드 그룹 Tid들 (5)

	public int										_nTowenBGM;			// : 마을 BGM
	public int										_nLimitMsg;			// : 입장 제한 메시지 Text Tid

	public int nTid
	{
		get			{ return _nTid; }
	}

	public int nTownNameShort
	{
		get			{ return _nTownNameShort; }
	}

	public int nTowenBGM
	{
		get			{ return _nTowenBGM; }
	}

	public int GetnpcTids(int index)
	{
		return m_npcTids[index];
	}

	public int GetnOopenFieldStageGroupTid(int index)
	{
		return m_nOopenFieldStageGroupTid[index];
	}

	/// <summary>
	/// Zero entries are empty slots, so a zero group tid is never contained.
	/// </summary>
	public bool ContainsOpenFieldGroup(int nOpenFieldGroupTid)
	{
		if (nOpenFieldGroupTid == 0 || m_nOopenFieldStageGroupTid == null)
			return false;

		for (int i = 0; i < m_nOopenFieldStageGroupTid.Length; i++)
		{
			if (m_nOopenFieldStageGroupTid[i] == nOpenFieldGroupTid)
				return true;
		}

		return false;
	}

	public string GetTownNameBig()
	{
		return GameDataManager.GetClass().GetText(_nTownNameBig);
	}

	public string GetLimitMsg()
	{
		return GameDataManager.GetClass().GetText(_nLimitMsg);
	}

	/// <summary>
	/// The limit is checked against the selected character: a level limit needs that level, a
	/// stage limit needs that stage cleared. Any other limit type leaves the town open.
	/// </summary>
	public bool TownIsOpen()
	{
		var character = MainGameManager.GetClass().GetSelectedCharacter();

		switch (m_limitType)
		{
		case the_nine_define.E_BASIC_LIMIT_TYPE.LEVEL:
			return character != null && character.level >= _nLimitValue;
		case the_nine_define.E_BASIC_LIMIT_TYPE.STAGE_CLEAR:
			return character != null && character.IsClearStage(_nLimitValue);
		}

		return true;
	}
}
