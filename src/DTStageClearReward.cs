/// <summary>
/// Stage clear reward table row: the rewards given for clearing a stage.
/// </summary>
[System.Serializable]
public class DTStageClearReward
{
	public int				_nTid;					// : Tid (plain)
	public DTRewardInfo[]	m_arrRewardItem;		// : 보상 아이템들
}
