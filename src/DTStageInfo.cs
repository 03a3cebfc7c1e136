/// <summary>
/// Story stage table row.
/// </summary>
[System.Serializable]
public class DTStageInfo
{
	public int										_nTid;
	public the_nine_define.E_CHAPTER_LEVEL			m_chapterLevel;		// : 챕터 난이도
	public the_nine_define.E_STAGE_LIMIT_TYPE		m_limitType;		// : 입장 제한 타입
	public int										_limitStageTid;		// : 선행 스테이지 Tid
	public int										_nStarLimitTime2;	// : 별 2개 제한 시간(초)
	public int										_nStarLimitTime3;	// : 별 3개 제한 시간(초)
	public int										_nBgmTidForBoss;	// : 보스 BGM
	public int										_nBgmTidForMaster;	// : 마스터 BGM

	public int nTid
	{
		get			{ return _nTid; }
	}

	public int limitStageTid
	{
		get			{ return Base64.SecureInt(_limitStageTid); }
	}

	public int nStarLimitTime2
	{
		get			{ return Base64.SecureInt(_nStarLimitTime2); }
	}

	public int nStarLimitTime3
	{
		get			{ return Base64.SecureInt(_nStarLimitTime3); }
	}

	public int nBgmTidForBoss
	{
		get			{ return Base64.SecureInt(_nBgmTidForBoss); }
	}

	public int nBgmTidForMaster
	{
		get			{ return Base64.SecureInt(_nBgmTidForMaster); }
	}
}
