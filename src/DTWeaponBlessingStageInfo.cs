/// <summary>
/// Weapon blessing stage table row. Ints and strings are stored plainly; the boss preview values
/// are floats kept encoded as strings.
/// </summary>
[System.Serializable]
public class DTWeaponBlessingStageInfo
{
	public int								_nTid;
	public int								_nTidForName;			// : 이름 Text Tid
	public int								_nResTidForScene;		// : 씬 리소스 Tid
	public the_nine_define.E_TICKET_TYPE	m_ticketType;			// : 입장 티켓 타입
	public int								_nTicketCount;			// : 입장 티켓 수
	public int								_nRaidBattleWaveTid;	// : 레이드 웨이브 Tid
	public int								_nWeaponBlessingExp;	// : 획득 축복 경험치
	public int								_nResTidForIcon;
	public string							_strIconName;
	public int								_nBgmTid;
	public string							_nBossPreviewScale;
	public string							_nBossPreviewPositionX;
	public string							_nBossPreviewPositionY;
	public string							_nBossPreviewPositionZ;
	public string							_nBossPreviewRotationX;
	public string							_nBossPreviewRotationY;
	public string							_nBossPreviewRotationZ;

	public int nRaidBattleWaveTid
	{
		get			{ return _nRaidBattleWaveTid; }
	}
}
