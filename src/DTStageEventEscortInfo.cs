/// <summary>
/// Event escort stage table row.
/// </summary>
[System.Serializable]
public class DTStageEventEscortInfo
{
	public int		_nTid;					// : 스테이지 Tid (plain)
	public int		_nRaidBattleWaveTid;	// : 레이드 웨이브 Tid
	public int		_nDefenseTargetMonsterTid;	// : 방어 대상 몬스터 Tid

	public int nRaidBattleWaveTid
	{
		get			{ return Base64.SecureInt(_nRaidBattleWaveTid); }
	}

	public int nDefenseTargetMonsterTid
	{
		get			{ return Base64.SecureInt(_nDefenseTargetMonsterTid); }
	}
}
