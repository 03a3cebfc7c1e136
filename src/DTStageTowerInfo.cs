/// <summary>
/// Infinity tower stage table row.
/// </summary>
[System.Serializable]
public class DTStageTowerInfo
{
	public int		_nTid;						// : 스테이지 Tid (plain)
	public int		_raidBattleWaveGroupTid;	// : 레이드 웨이브 그룹 Tid

	public int raidBattleWaveGroupTid
	{
		get			{ return Base64.SecureInt(_raidBattleWaveGroupTid); }
	}
}
