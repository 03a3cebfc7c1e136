using UnityEngine;
using System.Collections.Generic;
using the_nine_define;

/// <summary>
/// Lobby quest screen: one tab per quest kind, each a ChildUIBase panel, with a new mark on tabs
/// that hold a reward ready to claim. Reserve_Tab picks the tab the next Show opens, and
/// CloseListener runs once when the screen is left.
/// </summary>
public class QuestUIController : LobbyUIControllerBase
{
	public enum eTab
	{
		Scenario,
		Achievement,

		Count,
	}

	public CRadioBtnCtrl m_radioTab;
	/// <summary>Tab panels, indexed by eTab.</summary>
	public ChildUIBase[] m_tabUIs;
	/// <summary>Reward-ready marks of the tabs, indexed by eTab.</summary>
	public GameObject[] m_tabNewMarks;
	public CButton m_btnClose;

	/// <summary>Tab the next Show opens; it returns to Scenario once used.</summary>
	public eTab Reserve_Tab = eTab.Scenario;
	/// <summary>Run once when the screen is hidden, then cleared.</summary>
	public System.Action CloseListener;

	eTab m_nowTab = eTab.Scenario;

	public override E_LOBBY_UI_SUB_TYPE UI_TYPE
	{
		get { return E_LOBBY_UI_SUB_TYPE.QUEST_INFO; }
	}

	public override void Init()
	{
		if (m_radioTab != null)
			m_radioTab.m_funcSelect = OnTabChanged;

		if (m_btnClose != null)
			m_btnClose.m_btnFun = OnBtnClose;

		if (m_tabUIs != null)
		{
			for (int i = 0; i < m_tabUIs.Length; ++i)
			{
				if (m_tabUIs[i] != null)
				{
					m_tabUIs[i].Init();
					m_tabUIs[i].Hide();
				}
			}
		}
	}

	public override void Show()
	{
		base.Show();

		eTab tab = Reserve_Tab;
		Reserve_Tab = eTab.Scenario;

		if (m_radioTab != null)
			m_radioTab.SetSelectWithOutCallback((int)tab);

		OnTabChanged((int)tab);
	}

	public override void Hide()
	{
		base.Hide();

		if (m_tabUIs != null)
		{
			for (int i = 0; i < m_tabUIs.Length; ++i)
			{
				if (m_tabUIs[i] != null)
					m_tabUIs[i].Hide();
			}
		}

		System.Action listener = CloseListener;
		CloseListener = null;
		if (listener != null)
			listener();
	}

	void OnBtnClose()
	{
		LobbySceneUIManager.GetClass().SetNowSelectUISubType(E_LOBBY_UI_SUB_TYPE.BASE);
	}

	void OnTabChanged(int index)
	{
		m_nowTab = (eTab)index;

		if (m_tabUIs != null)
		{
			for (int i = 0; i < m_tabUIs.Length; ++i)
			{
				if (m_tabUIs[i] == null)
					continue;

				if (i == index)
					m_tabUIs[i].Show();
				else
					m_tabUIs[i].Hide();
			}
		}

		UpdateQuestNoti();
	}

	static E_QUEST_TYPE GetQuestType(eTab tab)
	{
		return tab == eTab.Achievement ? E_QUEST_TYPE.QUEST_TYPE_ACHIEVEMENT : E_QUEST_TYPE.QUEST_SCANARIO;
	}

	/// <summary>
	/// Lights each tab's mark while one of its quests has a reward ready.
	/// </summary>
	public void UpdateQuestNoti()
	{
		if (m_tabNewMarks == null)
			return;

		QuestManager questManager = MainGameManager.GetClass().GetQuestManager();
		for (int i = 0; i < m_tabNewMarks.Length && i < (int)eTab.Count; ++i)
		{
			if (m_tabNewMarks[i] == null)
				continue;

			// A quest list tab counts every kind it lists.
			QuestListUI listUI = m_tabUIs != null && i < m_tabUIs.Length ? m_tabUIs[i] as QuestListUI : null;
			E_QUEST_TYPE[] types = listUI != null ? listUI.m_questTypes : new E_QUEST_TYPE[] { GetQuestType((eTab)i) };
			bool bReward = System.Array.Exists(types, type =>
			{
				List<UserQuestData> list = questManager.GetUserQuestList(type);
				return list != null && list.Exists(quest => quest.EnableQuestReward());
			});
			m_tabNewMarks[i].SetActive(bReward);
		}
	}

	/// <summary>
	/// Lists what the claimed quests gave, summed per item, in one notice popup.
	/// </summary>
	public void ShowGetAllQuestRewardPopup(List<int> questTids)
	{
		if (questTids == null || questTids.Count == 0)
			return;

		// Category and tid of each reward, with its summed amount, in first-seen order.
		List<KeyValuePair<E_CATEGORY_TYPE, int>> keys = new List<KeyValuePair<E_CATEGORY_TYPE, int>>();
		List<int> amounts = new List<int>();

		for (int i = 0; i < questTids.Count; ++i)
		{
			DTQuestInfo questInfo = GameDataManager.GetClass().GetDTQuestInfo(questTids[i]);
			if (questInfo == null)
				continue;

			for (int r = 0; r < questInfo.m_listReward.Count; ++r)
			{
				int rewardTid = Base64.SecureInt(questInfo.m_listReward[r]);
				if (rewardTid == 0)
					continue;

				DTQuestRewardInfo rewardInfo = GameDataManager.GetClass().GetDTQuestRewardInfo(rewardTid);
				if (rewardInfo == null)
					continue;

				KeyValuePair<E_CATEGORY_TYPE, int> key = new KeyValuePair<E_CATEGORY_TYPE, int>(rewardInfo.m_category, Base64.SecureInt(rewardInfo._rewardItemTid));
				int index = keys.IndexOf(key);
				if (index < 0)
				{
					keys.Add(key);
					amounts.Add(0);
					index = keys.Count - 1;
				}
				amounts[index] += Base64.SecureInt(rewardInfo._rewardAmount);
			}
		}

		System.Text.StringBuilder msg = new System.Text.StringBuilder();
		for (int i = 0; i < keys.Count; ++i)
		{
			if (msg.Length > 0)
				msg.Append('\n');
			msg.AppendFormat("{0} x{1}", UtilityEx.GetItemName(keys[i].Key, keys[i].Value), UtilityEx.SetCountComma(amounts[i]));
		}

		OKPopup popup = SystemCommonPopupManager.Instance.GetPopup<OKPopup>();
		if (popup != null)
			popup.Show(null, GameDataManager.GetClass().GetText(29004), msg.ToString(), string.Empty);
	}
}
