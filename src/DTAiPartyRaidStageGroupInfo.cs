using System.Collections.Generic;

/// <summary>
/// One group of AI party raid stages that open on the same day. m_listStageInfo is indexed by
/// difficulty level; the parser fills it with six slots and leaves null where no stage exists.
/// </summary>
[System.Serializable]
public class DTAiPartyRaidStageGroupInfo
{
	public int								m_nGroupIndex;
	public List<DTAiPartyRaidStageInfo>		m_listStageInfo = new List<DTAiPartyRaidStageInfo>();
}
