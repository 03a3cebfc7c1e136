using System;
using System.Collections.Generic;
using UnityEngine;
using the_nine_define;

/// <summary>
/// The lobby's town view screen (BASE): the quest button's reward mark, the world boss ranking card,
/// the way into the real-time PvP lobby and the small chat.
/// </summary>
public class LobbyBaseController : LobbyUIControllerBase
{
	static LobbyBaseController s_instance;

	public override E_LOBBY_UI_SUB_TYPE UI_TYPE
	{
		get { return E_LOBBY_UI_SUB_TYPE.BASE; }
	}

	public LobbyWorldRaidRankingPopup m_worldRankingPopup;
	// on the quest button while some quest's reward can be taken
	public GameObject obj_questNotiMark;
	// the small chat; its button opens the main chat
	public SimpleChatUIController m_simpleChatUI;

	public static LobbyBaseController GetClass()
	{
		return s_instance;
	}

	public override void Init()
	{
		s_instance = this;

		if (m_simpleChatUI != null)
			m_simpleChatUI.Init();
	}

	/// <summary>
	/// The small chat reopens with the town view.
	/// </summary>
	public override void Show()
	{
		base.Show();

		if (m_simpleChatUI != null)
			m_simpleChatUI.Show(LobbySceneUIManager.GetClass().ShowMainChatUI);
	}

	void OnDestroy()
	{
		if (s_instance == this)
			s_instance = null;
	}

	public void UpdateQuestNotiMark()
	{
		if (obj_questNotiMark == null)
			return;

		QuestManager questManager = MainGameManager.GetClass().GetQuestManager();

		bool bHaveReward = false;
		foreach (E_QUEST_TYPE eType in Enum.GetValues(typeof(E_QUEST_TYPE)))
		{
			List<UserQuestData> listQuest = questManager.GetUserQuestList(eType);
			if (listQuest != null && listQuest.Exists(quest => quest.EnableQuestReward()))
			{
				bHaveReward = true;
				break;
			}
		}

		obj_questNotiMark.SetActive(bHaveReward);
	}

	public void OnRealTimePvpLobby()
	{
		MainGameManager.GetClass().RunSceneChaneForCreateFade(E_SCENE_TYPE.REAL_TIME_PVP_LOBBY_1_1, "PvpRealTimeLobby");
	}
}
