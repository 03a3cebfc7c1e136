using System.Collections.Generic;

/// <summary>
/// The waves of one stage, grouped by area (see GameDataManager.ParserDTBattleWaveInfo).
/// </summary>
[System.Serializable]
public class BattleWaveInfoEx
{
	public int							m_nStageUID;
	public List<BattleWaveAreaInfo>		m_listBattleWaveAreaInfo = new List<BattleWaveAreaInfo>();
}
