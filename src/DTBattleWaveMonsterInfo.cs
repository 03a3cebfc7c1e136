/// <summary>
/// A monster entry of the wave tables: which monster, how many, and whether it is the boss.
/// Keyed by m_nMobTID, which the waves' mob tids refer to.
/// </summary>
[System.Serializable]
public class DTBattleWaveMonsterInfo
{
	public int			m_nMobTID;
	public int			m_nMobCount;
	public bool			m_bBoss;
}
