using System.Collections.Generic;
using UnityEngine;
using the_nine_define;

/// <summary>
/// A tab of the quest screen listing the user's quests of the kinds it names (missions and the
/// scenario line), in tid order, one DailyQuestListItem row each; a row's claim rebuilds the list.
/// </summary>
public class QuestListUI : ChildUIBase
{
	public E_QUEST_TYPE[] m_questTypes = new E_QUEST_TYPE[] { E_QUEST_TYPE.SEQUENCE, E_QUEST_TYPE.QUEST_SCANARIO };
	public UIDraggablePanel2 m_questListPanel;

	public override void Show()
	{
		gameObject.SetActive(true);
		UpdateUI();
	}

	public override void Hide()
	{
		gameObject.SetActive(false);
	}

	public override void UpdateUI()
	{
		QuestManager questManager = MainGameManager.GetClass().GetQuestManager();

		List<UserQuestData> questList = new List<UserQuestData>();
		for (int i = 0; i < m_questTypes.Length; ++i)
			questList.AddRange(questManager.GetUserQuestList(m_questTypes[i]).FindAll(quest => GameDataManager.GetClass().GetDTQuestInfo(quest.nTid) != null));

		questList.Sort((a, b) => a.nTid.CompareTo(b.nTid));

		m_questListPanel.Init(questList.Count, (item, index) =>
		{
			DailyQuestListItem questItem = item.Target.GetComponent<DailyQuestListItem>();
			questItem.Init();
			questItem.SetQuestData(questList[index], UpdateUI);
		});
	}
}
