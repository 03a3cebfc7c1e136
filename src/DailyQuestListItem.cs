using UnityEngine;
using the_nine_define;
using the_nine_messages_game;
using the_nine_messages_game_quest;

/// <summary>
/// One row of a quest list: title, goal and the first reward of the quest, with a button that
/// claims the reward once the quest is done. A claim applies the reply to the account and then
/// asks the list to rebuild itself.
/// </summary>
public class DailyQuestListItem : MonoBehaviour
{
	protected UILabel _lblTitle;
	protected UILabel _lblTarget;
	protected CItemSlot _rewardSlot;
	protected UILabel _lblRewardCount;
	protected CButton _btnGetReward;
	protected GameObject _objComplete;

	protected UserQuestData _questData;
	protected System.Action _refreshListAction;

	bool _needInit = true;

	/// <summary>
	/// Looks the row's parts up once; rows are reused, so later calls do nothing.
	/// </summary>
	public void Init()
	{
		if (!_needInit)
			return;

		_needInit = false;

		_lblTitle = transform.FindChildComponent<UILabel>("lbl_title");
		_lblTarget = transform.FindChildComponent<UILabel>("lbl_target");
		_rewardSlot = transform.FindChildComponent<CItemSlot>("reward_slot");
		_lblRewardCount = transform.FindChildComponent<UILabel>("lbl_reward_count");
		_btnGetReward = transform.FindChildComponent<CButton>("btn_get_reward");
		_objComplete = transform.Find("complete_mark") != null ? transform.Find("complete_mark").gameObject : null;

		if (_btnGetReward != null)
			_btnGetReward.m_btnFun = OnBtnGetReward;
	}

	public void SetQuestData(UserQuestData questData, System.Action refreshListAction)
	{
		_questData = questData;
		_refreshListAction = refreshListAction;

		DTQuestInfo questInfo = GameDataManager.GetClass().GetDTQuestInfo(questData.nTid);
		if (questInfo == null)
			return;

		if (_lblTitle != null)
			_lblTitle.text = questInfo.GetTitle();

		if (_lblTarget != null)
			_lblTarget.text = questInfo.GetTarget();

		SetReward(questInfo);

		bool bComplete = questData.eState == E_QUEST_STATE.QUEST_STATE_COMPLETE;
		if (_objComplete != null)
			_objComplete.SetActive(bComplete);

		if (_btnGetReward != null)
		{
			_btnGetReward.gameObject.SetActive(!bComplete);
			_btnGetReward.SetActiveButton(questData.EnableQuestReward());
		}
	}

	/// <summary>
	/// Shows the first reward of the quest, or an empty slot when it gives none.
	/// </summary>
	void SetReward(DTQuestInfo questInfo)
	{
		DTQuestRewardInfo rewardInfo = null;
		for (int i = 0; i < questInfo.m_listReward.Count && rewardInfo == null; ++i)
		{
			int rewardTid = Base64.SecureInt(questInfo.m_listReward[i]);
			if (rewardTid != 0)
				rewardInfo = GameDataManager.GetClass().GetDTQuestRewardInfo(rewardTid);
		}

		if (rewardInfo == null)
		{
			if (_rewardSlot != null)
				_rewardSlot.SetItemID(null, E_CATEGORY_TYPE.NONE);
			if (_lblRewardCount != null)
				_lblRewardCount.text = string.Empty;
			return;
		}

		if (_rewardSlot != null)
			_rewardSlot.SetItemID(rewardInfo.m_category, Base64.SecureInt(rewardInfo._rewardItemTid));

		if (_lblRewardCount != null)
			_lblRewardCount.text = UtilityEx.SetCountComma(Base64.SecureInt(rewardInfo._rewardAmount));
	}

	void OnBtnGetReward()
	{
		if (_questData == null || !_questData.EnableQuestReward())
			return;

		DTQuestInfo questInfo = GameDataManager.GetClass().GetDTQuestInfo(_questData.nTid);
		if (questInfo == null)
			return;

		_btnGetReward.SetActiveButton(false);
		Singleton<IFunNetworkManager>.Instance.RequestQuestCompleted(questInfo.m_eQuestType, _questData.nTid, RecvQuestComplete);
	}

	/// <summary>
	/// Applies money, items, tickets and the quest's new state from the reply, redraws the quest
	/// guide and the quest marks, then rebuilds the list the row belongs to.
	/// </summary>
	void RecvQuestComplete(RequestIFun reqIFun)
	{
		if (reqIFun.m_objRecv == null)
			return;

		ResQuestCompleted recv = reqIFun.m_objRecv as ResQuestCompleted;
		if (recv == null)
			return;

		if (recv.result == the_nine_messages_result.E_PROTO_RESULT.PROTO_SUCCESS)
		{
			ApplyQuestCompleted(recv);

			if (LobbySubTopBarController.GetClass() != null)
				LobbySubTopBarController.GetClass().UpdateMoney();

			if (LobbySceneUIManager.GetClass() != null)
			{
				LobbySceneUIManager.GetClass().UpdateQuestNavigationUI();
				LobbySceneUIManager.GetClass().FindLobbySubUIObject<QuestUIController>().UpdateQuestNoti();
			}

			MainGameManager.GetClass().GetQuestManager().UpdateQuestStateUI();
		}
		else if (_btnGetReward != null)
		{
			_btnGetReward.SetActiveButton(true);
		}

		if (_refreshListAction != null)
			_refreshListAction();
	}

	/// <summary>
	/// Applies a successful quest completion reply, as the achievement list's claim-all does: money,
	/// items, skill books and tickets to the account, the quest's new state and its follow-up
	/// quest, and the character's values for the quests that raise them.
	/// </summary>
	public static void ApplyQuestCompleted(ResQuestCompleted recv)
	{
		MainGameManager mainGame = MainGameManager.GetClass();
		PbufAccountInven inven = mainGame.NetUserInfoMine.Inven;

		if (recv.money != null)
			mainGame.UpdateMoneyList(recv.money);

		if (recv.reward != null)
		{
			if (recv.reward.inven_consume != null)
				inven.AddConsumeItemList(recv.reward.inven_consume);

			if (recv.reward.inven_equip != null)
				inven.AcquireEquipItemList(recv.reward.inven_equip, true, true);

			if (recv.reward.inven_jewel != null)
				inven.AcquireJewelItemList(recv.reward.inven_jewel, true, true);

			if (recv.reward.ticket != null)
				mainGame.UpdateTicketList(recv.reward.ticket);

			inven.AcquireSkillBookItemList(recv.reward.inven_skillbook);
		}

		DTQuestInfo questInfo = GameDataManager.GetClass().GetDTQuestInfo(recv.quest.quest_tid);
		QuestManager questManager = mainGame.GetQuestManager();
		questManager.UpdateQuest(questInfo.m_eQuestType, recv.quest);
		questManager.ClearQuestCount(questInfo.m_eQuestType);

		if (recv.connection_quest != null)
			questManager.QuestAccepted(questInfo.m_eQuestType, recv.connection_quest);

		if (questInfo.m_eGoalType == E_QUEST_GOAL_TYPE.QUEST_GOAL_MAX_FATIGUE
			|| questInfo.m_eGoalType == E_QUEST_GOAL_TYPE.QUEST_GOAL_MAX_ABILITY_VALUE
			|| questInfo.m_eGoalType == E_QUEST_GOAL_TYPE.QUEST_GOAL_MAX_LUCKY_VALUE)
		{
			questManager.UpdateCharacterAbilityValue();
		}
	}
}
