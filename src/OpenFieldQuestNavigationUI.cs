using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Quest list of the open field screen (the quests in progress, titles and targets: the hunts
/// first, with their kills so far), and a short alarm when a monster a quest asks for is killed.
/// </summary>
public class OpenFieldQuestNavigationUI : MonoBehaviour
{
	public UILabel[] m_lblQuestTitles;
	public UILabel[] m_lblQuestTargets;

	public GameObject m_objAlarm;
	public UILabel m_lblAlarm;

	// 알림 표시 시간
	public float m_fAlarmShowTime = 2.0f;

	public void UpdateNavigationUI()
	{
		QuestManager questManager = MainGameManager.GetClass().GetQuestManager();
		List<UserQuestData> listHunt = questManager.GetUserQuestList(the_nine_define.E_QUEST_TYPE.HUNT).FindAll(quest => quest.IsProgress());
		List<int> listQuest = listHunt.ConvertAll(quest => quest.nTid);
		listQuest.AddRange(questManager.GetProgressMissionAndScenarioQuest());

		int nCount = (m_lblQuestTitles != null) ? m_lblQuestTitles.Length : 0;
		for (int i = 0; i < nCount; ++i)
		{
			DTQuestInfo dtQuest = (listQuest != null && i < listQuest.Count) ? GameDataManager.GetClass().GetDTQuestInfo(listQuest[i]) : null;

			if (m_lblQuestTitles[i] != null)
			{
				m_lblQuestTitles[i].gameObject.SetActive(dtQuest != null);
				m_lblQuestTitles[i].text = (dtQuest != null) ? dtQuest.GetTitle() : string.Empty;
			}

			if (m_lblQuestTargets != null && i < m_lblQuestTargets.Length && m_lblQuestTargets[i] != null)
			{
				m_lblQuestTargets[i].gameObject.SetActive(dtQuest != null);
				m_lblQuestTargets[i].text = (dtQuest != null) ? dtQuest.GetTarget() : string.Empty;
				if (i < listHunt.Count)
					m_lblQuestTargets[i].text = string.Format("{0} ({1}/{2})", dtQuest.GetTarget(), listHunt[i].nCount, listHunt[i].GetGoalValue());
			}
		}
	}

	/// <summary>
	/// Only monsters that an open field quest targets raise the alarm, with the monster's name.
	/// </summary>
	public void ShowQuestAlarmMsg(int nMobTid)
	{
		if (MainGameManager.GetClass().GetQuestManager().ContainsOpenfieldTargetMonster(nMobTid) == false)
		{
			return;
		}

		DTMonsterInfo dtMob = GameDataManager.GetClass().GetDTMonsterInfo(nMobTid);

		if (m_lblAlarm != null)
		{
			m_lblAlarm.text = (dtMob != null) ? dtMob.GetName() : string.Empty;
		}

		if (m_objAlarm != null)
		{
			m_objAlarm.SetActive(true);
			CancelInvoke("HideAlarm");
			Invoke("HideAlarm", m_fAlarmShowTime);
		}
	}

	void HideAlarm()
	{
		if (m_objAlarm != null)
		{
			m_objAlarm.SetActive(false);
		}
	}
}
