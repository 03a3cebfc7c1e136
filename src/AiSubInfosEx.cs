
/// <summary>
/// One random set of an enemy AI stage: its base list and the lists it switches to when hit or
/// when it misses (AiInfo.SetAiRandomModeState).
/// </summary>
[System.Serializable]
public class AiSubInfosEx
{
	public AiSubInfo[]	m_aiSubInfos = new AiSubInfo[0];			// 기본
	public AiSubInfo[]	m_aiSubInfosForHit = new AiSubInfo[0];		// 맞았을 때
	public AiSubInfo[]	m_aiSubInfosForMiss = new AiSubInfo[0];		// 빗나갔을 때
}
