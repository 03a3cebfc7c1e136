[System.Serializable]
public class DTChapterInfo
{
	public int									_nChapterTID;
	public the_nine_define.E_STAGE_LIMIT_TYPE	m_limitType;
	public int									_nLImitChapterTid;
	public int									_nLimitStageTid;
	public the_nine_define.E_CHAPTER_LEVEL		m_chapterLevel;
	public int									_nChapterNum;
	public int									_nTIDForName;

	/// <summary>
	/// Ten encoded stage tids in play order; read them through GetStageTID. Unused slots hold 0.
	/// </summary>
	public int[]								_StageTIDs;

	public int									_nChapterMapResTid;
	public int									_nResTidForMapScene;
	public int									_nResChapterBGId;

	public int nChapterTID
	{
		get			{ return Base64.SecureInt(_nChapterTID); }
	}

	public int nChapterNum
	{
		get			{ return Base64.SecureInt(_nChapterNum); }
	}

	/// <summary>
	/// Throws if index is outside _StageTIDs.
	/// </summary>
	public int GetStageTID(int index)
	{
		return Base64.SecureInt(_StageTIDs[index]);
	}

	/// <summary>
	/// Number of stages in the chapter: the slots before the first empty (0) one, so the last
	/// stage is GetStageTID(GetStageCount() - 1).
	/// </summary>
	public int GetStageCount()
	{
		int nCount = 0;
		for (int i = 0; i < _StageTIDs.Length; ++i)
		{
			if (GetStageTID(i) == 0)
				break;

			nCount++;
		}

		return nCount;
	}

	/// <summary>
	/// Looks at every slot; empty (0) slots never match.
	/// </summary>
	public bool ContainsStage(int nStageTID)
	{
		if (nStageTID == 0)
			return false;

		for (int i = 0; i < _StageTIDs.Length; ++i)
		{
			if (GetStageTID(i) == nStageTID)
				return true;
		}

		return false;
	}
}
