/// <summary>
/// World raid stage table row, one stage per open day. Ints, longs and strings are stored
/// plainly; the boss preview values are floats kept encoded as strings.
/// </summary>
[System.Serializable]
public class DTWorldRaidStageInfo
{
	public int									_nTid;
	public int									_nTidForName;			// : 이름 Text Tid
	public int									_nResTidForScene;		// : 씬 리소스 Tid
	public the_nine_define.E_TICKET_TYPE		_eTicketType;			// : 입장 티켓 타입
	public int									_nTicketCount;			// : 입장 티켓 수
	public the_nine_define.E_DAY_TYPE			_eOpenDay;				// : 오픈 요일
	public the_nine_define.E_CATEGORY_TYPE		_eFixRewardType;		// : 고정 보상 카테고리
	public int									_nFixRewardTid;			// : 고정 보상 Tid
	public int									_nFixRewardValue;		// : 고정 보상 수량
	public int									_nRaidBattleWaveTid;	// : 레이드 웨이브 Tid
	public int									_nBossMonsterTid;		// : 보스 몬스터 Tid
	public long									_lBossMonsterHP;		// : 보스 몬스터 HP
	public int									_nBgmTid;
	public int									_nBossBgmTid;
	public string								_nBossPreviewScale;
	public string								_nBossPreviewPositionX;
	public string								_nBossPreviewPositionY;
	public string								_nBossPreviewPositionZ;
	public string								_nBossPreviewRotationX;
	public string								_nBossPreviewRotationY;
	public string								_nBossPreviewRotationZ;
	public int									_nBossIconAtlas;
	public string								_strBossIconName;
	public int									_nAlarmTextTid;			// : 알림 Text Tid

	public int nTid
	{
		get			{ return _nTid; }
	}

	public the_nine_define.E_DAY_TYPE eOpenDay
	{
		get			{ return _eOpenDay; }
	}

	public int nRaidBattleWaveTid
	{
		get			{ return _nRaidBattleWaveTid; }
	}

	public int nBossMonsterTid
	{
		get			{ return _nBossMonsterTid; }
	}
}
