using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The quest guide at the side of the town view: the first mission or scenario quest in progress,
/// its goal, and a mark when its reward can be taken. A click moves the player towards the quest.
/// </summary>
public class LobbyQuestNavigationUI : MonoBehaviour
{
	public GameObject m_objContent;
	public UILabel m_lblTitle;
	public UILabel m_lblTarget;
	public GameObject obj_completeMark;
	public CButton m_btnGo;

	int m_nQuestTid;

	public void Init()
	{
		if (m_btnGo != null)
			m_btnGo.m_btnFun = OnGo;
	}

	public void UpdateNavigationUI()
	{
		m_nQuestTid = 0;

		List<int> listQuestTid = MainGameManager.GetClass().GetQuestManager().GetProgressMissionAndScenarioQuest();
		DTQuestInfo dtQuest = null;
		for (int i = 0; i < listQuestTid.Count && dtQuest == null; i++)
		{
			dtQuest = GameDataManager.GetClass().GetDTQuestInfo(listQuestTid[i]);
		}

		if (m_objContent != null)
			m_objContent.SetActive(dtQuest != null);

		if (dtQuest == null)
			return;

		m_nQuestTid = dtQuest.nTid;

		if (m_lblTitle != null)
			m_lblTitle.text = dtQuest.GetTitle();
		if (m_lblTarget != null)
			m_lblTarget.text = dtQuest.GetTarget();

		if (obj_completeMark != null)
		{
			int nTid = dtQuest.nTid;
			UserQuestData quest = MainGameManager.GetClass().GetQuestManager().GetUserQuestList(dtQuest.m_eQuestType).Find(data => data.nTid == nTid);
			obj_completeMark.SetActive(quest != null && quest.EnableQuestReward());
		}
	}

	void OnGo()
	{
		if (m_nQuestTid == 0)
			return;

		DTQuestInfo dtQuest = GameDataManager.GetClass().GetDTQuestInfo(m_nQuestTid);
		if (dtQuest != null)
			MainGameManager.GetClass().GetQuestManager().FastGoQuest(dtQuest);
	}
}
