using System.Collections.Generic;

/// <summary>
/// The waves of one stage area, in file order.
/// </summary>
[System.Serializable]
public class BattleWaveAreaInfo
{
	public int							m_nAreaIndex;
	public List<DTBattleWaveInfo>		m_listDTBattleWaveInfos = new List<DTBattleWaveInfo>();
}
