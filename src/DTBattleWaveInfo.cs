/// <summary>
/// One monster wave of a stage area. Values are stored plain. Slot i spawns the wave monster
/// m_BattleWaveStateMobTids[i] at appear point m_CreatePosIndex[i]; a tid of 0 ends the list.
/// </summary>
[System.Serializable]
public class DTBattleWaveInfo
{
	public int			m_nTID;
	public int			m_nChapterTID;
	public int			m_nStageTID;
	public int			m_nAreaNum;
	public int			m_nWaveNum;
	public int[]		m_BattleWaveStateMobTids = new int[10];
	public int[]		m_CreatePosIndex = new int[10];
}
