using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Scrolling list of the stone smash ranking rewards, one row per rank tier of the reward table.
/// </summary>
public class StoneSmashRewardListScrollView : MonoBehaviour
{
	public UIDraggablePanel2 m_draggablePanel;

	List<DTStoneSmashRewardRankInfo> m_listReward = new List<DTStoneSmashRewardRankInfo>();

	/// <summary>
	/// Rebuilds the rows from the reward table.
	/// </summary>
	public void ResetData()
	{
		m_draggablePanel.RemoveAll();

		m_listReward = new List<DTStoneSmashRewardRankInfo>(GameDataManager.GetClass().m_listDTStoneSmashRewardRankInfo);

		if (m_listReward.Count > 0)
		{
			m_draggablePanel.Init(m_listReward.Count, (item, index) =>
			{
				StoneSmashRewardSlot slot = item.Target.GetComponent<StoneSmashRewardSlot>();
				if (slot != null)
					slot.DataRankReward(m_listReward[index]);
			}, true);
		}
	}
}
