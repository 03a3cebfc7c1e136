using System.Collections.Generic;
using the_nine_define;
using the_nine_messages_game;
using the_nine_messages_game_quest;

/// <summary>
/// One quest the user has: its table tid, state and progress toward the goal.
/// </summary>
public class UserQuestData
{
	// E_QUEST_STATE names only the complete states, so a quest under way holds this value.
	const E_QUEST_STATE QUEST_STATE_PROGRESS = (E_QUEST_STATE)(-1);

	public int nTid;
	// COMPLETE once the quest is finished and its reward taken.
	public E_QUEST_STATE eState = QUEST_STATE_PROGRESS;
	public int nCount = 0;

	public UserQuestData(int tid)
	{
		nTid = tid;
	}

	public bool IsProgress()
	{
		return eState == QUEST_STATE_PROGRESS;
	}

	/// <summary>
	/// The goal count from the table; a quest without one needs a single step.
	/// </summary>
	public int GetGoalValue()
	{
		DTQuestInfo dtQuestInfo = GameDataManager.GetClass().GetDTQuestInfo(nTid);
		if (dtQuestInfo == null)
			return 1;

		return System.Math.Max(1, Base64.SecureInt(dtQuestInfo._nGoalValue));
	}

	/// <summary>
	/// The goal is reached and the reward not taken yet.
	/// </summary>
	public bool EnableQuestReward()
	{
		return IsProgress() && nCount >= GetGoalValue();
	}

	/// <summary>
	/// "Take all" leaves out quests whose reward is a skill, since a skill reward is shown on its
	/// own.
	/// </summary>
	public bool EnableGetAllReward()
	{
		DTQuestInfo dtQuestInfo = GameDataManager.GetClass().GetDTQuestInfo(nTid);
		if (dtQuestInfo == null)
			return false;

		for (int i = 0; i < dtQuestInfo.m_rewardSkills.Length; i++)
		{
			if (Base64.SecureInt(dtQuestInfo.m_rewardSkills[i]) != 0)
				return false;
		}

		return true;
	}
}

/// <summary>
/// The user's quests by type (missions, hunts, level, scenario, achievements) and their progress.
/// The game reports what the player does (kills, clears, items) and each quest under way whose
/// goal matches counts it.
/// </summary>
public class QuestManager
{
	/// <summary>
	/// Goal kinds by their number in the quest table's goal column (E_QUEST_GOALTYPE names the
	/// first three). The goal type value narrows a goal to one monster, stage, item or stone; 0
	/// takes any.
	/// </summary>
	enum E_GOAL
	{
		AREA_POINT = 0,
		// The hunt: the player walks to its open field area (AREA_POINT) and kills its monster.
		KILL_MONSTER = AREA_POINT,
		COLLECT,
		TALK,
		CLEAR_STAGE = 4,
		ACQUIRE_EQUIP,
		ACQUIRE_JEWEL,
		ACQUIRE_SKILLBOOK,
		COMPOSE_EQUIP,
		GRADEUP_EQUIP,
		SELL_EQUIP,
		UPGRADE_SKILLBOOK,
		SEND_FRIENDSHIP,
		CLEAR_PARTY_RAID,
		CLEAR_DEFENSE_STAGE,
		CLEAR_DEFENSE_STAGE_LEVEL,
		CLEAR_SINSU_STAGE,
		SOULSTONE_LEVEL,
		TRY_STONE_SMASH,
		STONE_SMASH_SCORE,
		CHARACTER_COMBAT_POWER,
	}

	Dictionary<E_QUEST_TYPE, List<UserQuestData>> m_dicUserQuest = new Dictionary<E_QUEST_TYPE, List<UserQuestData>>();
	// Quests whose reward was taken; they are not offered again.
	HashSet<int> m_setCompleteQuestTid = new HashSet<int>();
	// Types whose list was made from the table once.
	HashSet<E_QUEST_TYPE> m_setLoadedType = new HashSet<E_QUEST_TYPE>();

	// The quest the player chose to walk to; the NPC it leads to talks about it first.
	public int QuickMoveQuestTid = 0;
	// The quest whose completion notice the player tapped; the lobby carries out its move.
	public int CompleteNotiQuickMoveQuestTid = 0;
	// The lobby opens the quest screen on the scenario tab when it next loads.
	public bool OpenScenarioQuest = false;

	/// <summary>
	/// The quests of a type the user has. Missions, hunts and achievements come from the table the
	/// first time: the first step of each group the user's class may take.
	/// </summary>
	public List<UserQuestData> GetUserQuestList(E_QUEST_TYPE questType)
	{
		List<UserQuestData> list = GetList(questType);

		if (m_setLoadedType.Contains(questType) == false &&
			(questType == E_QUEST_TYPE.QUEST_TYPE_ACHIEVEMENT || questType == E_QUEST_TYPE.SEQUENCE || questType == E_QUEST_TYPE.HUNT))
		{
			LoadFromTable(questType);
		}

		return list;
	}

	/// <summary>
	/// Makes the mission list again from the table: per group, the first step not finished.
	/// </summary>
	public void RequestMissionQuestList()
	{
		m_setLoadedType.Remove(E_QUEST_TYPE.SEQUENCE);
		LoadFromTable(E_QUEST_TYPE.SEQUENCE);
		UpdateCharacterAbilityValue();
	}

	void LoadFromTable(E_QUEST_TYPE questType)
	{
		// Before a character is chosen there is no class to pick quests for; the next call tries
		// again.
		PbufCharacter character = MainGameManager.GetClass().GetSelectedCharacter();
		if (character == null)
			return;

		m_setLoadedType.Add(questType);

		List<UserQuestData> list = GetList(questType);
		List<DTQuestInfo> listDT = GameDataManager.GetClass().GetDTQuestListByQuestType(questType, character.class_type);
		HashSet<int> setGroup = new HashSet<int>();

		for (int i = 0; i < listDT.Count; i++)
		{
			DTQuestInfo dt = listDT[i];
			if (m_setCompleteQuestTid.Contains(dt.nTid) || list.Exists((UserQuestData q) => q.nTid == dt.nTid))
				continue;

			// Missions and hunts come one step of a group at a time; the next step follows the
			// finished one.
			if (questType == E_QUEST_TYPE.SEQUENCE || questType == E_QUEST_TYPE.HUNT)
			{
				if (setGroup.Contains(dt.nGroup) || list.Exists((UserQuestData q) => GetGroup(q.nTid) == dt.nGroup))
					continue;

				setGroup.Add(dt.nGroup);
			}

			list.Add(new UserQuestData(dt.nTid));
		}
	}

	List<UserQuestData> GetList(E_QUEST_TYPE questType)
	{
		List<UserQuestData> list = null;
		if (m_dicUserQuest.TryGetValue(questType, out list) == false)
		{
			list = new List<UserQuestData>();
			m_dicUserQuest.Add(questType, list);
		}
		return list;
	}

	static int GetGroup(int questTid)
	{
		DTQuestInfo dt = GameDataManager.GetClass().GetDTQuestInfo(questTid);
		return dt == null ? -1 : dt.nGroup;
	}

	UserQuestData FindQuest(int questTid)
	{
		foreach (List<UserQuestData> list in m_dicUserQuest.Values)
		{
			UserQuestData quest = list.Find((UserQuestData q) => q.nTid == questTid);
			if (quest != null)
				return quest;
		}
		return null;
	}

	#region Server
	/// <summary>
	/// The server gave the user a quest (from an NPC, or the one that follows a finished quest).
	/// A quest already under way (a scenario quest's next one starts at its clear) keeps its count.
	/// </summary>
	public void QuestAccepted(E_QUEST_TYPE questType, PbufQuest quest)
	{
		if (quest == null)
			return;

		UserQuestData userQuest = FindQuest(quest.quest_tid);
		if (userQuest != null && userQuest.IsProgress())
			return;

		List<UserQuestData> list = GetList(questType);
		list.RemoveAll((UserQuestData q) => q.nTid == quest.quest_tid);
		list.Add(new UserQuestData(quest.quest_tid));

		m_setCompleteQuestTid.Remove(quest.quest_tid);
	}

	/// <summary>
	/// The server finished a quest and gave its reward.
	/// </summary>
	public void UpdateQuest(E_QUEST_TYPE questType, PbufQuest quest)
	{
		if (quest == null)
			return;

		SetQuestState(questType, quest.quest_tid, E_QUEST_STATE.COMPLETE);
	}

	public void SetQuestState(E_QUEST_TYPE questType, int questTid, E_QUEST_STATE state)
	{
		List<UserQuestData> list = GetList(questType);
		UserQuestData quest = list.Find((UserQuestData q) => q.nTid == questTid);

		if (quest == null)
		{
			quest = new UserQuestData(questTid);
			list.Add(quest);
		}

		quest.eState = state;

		if (state == E_QUEST_STATE.COMPLETE)
			m_setCompleteQuestTid.Add(questTid);
	}

	/// <summary>
	/// Takes the quests of a type whose reward was taken out of the list.
	/// </summary>
	public void ClearQuestCount(E_QUEST_TYPE questType)
	{
		GetList(questType).RemoveAll((UserQuestData q) => q.eState == E_QUEST_STATE.COMPLETE);
	}

	/// <summary>
	/// A scenario quest's stage was cleared: the quest stays under way for the clear to count it, so
	/// its reward is taken on the scenario tab; the next one in its line starts, and the lobby shows
	/// the scenario quests when it loads.
	/// </summary>
	public void AddNextScenarioQuest(int questTid)
	{
		if (FindQuest(questTid) == null)
			GetList(E_QUEST_TYPE.QUEST_SCANARIO).Add(new UserQuestData(questTid));

		DTQuestInfo dt = GameDataManager.GetClass().GetDTQuestInfo(questTid);
		DTQuestInfo dtNext = (dt != null) ? dt.GetNextSequenceQuest() : null;

		if (dtNext != null && FindQuest(dtNext.nTid) == null)
			GetList(E_QUEST_TYPE.QUEST_SCANARIO).Add(new UserQuestData(dtNext.nTid));

		OpenScenarioQuest = true;
	}

	public bool IsCompleteQuest(int questTid)
	{
		if (m_setCompleteQuestTid.Contains(questTid))
			return true;

		UserQuestData quest = FindQuest(questTid);
		return quest != null && quest.IsProgress() == false;
	}

	/// <summary>
	/// Redraws the quest marks of the lobby: NPC marks and the quest button.
	/// </summary>
	public void UpdateQuestStateUI()
	{
		if (LobbySceneManager.GetClass() != null)
			LobbySceneManager.GetClass().UpdateNPCObjectQuestState();

		if (LobbyBaseController.GetClass() != null)
			LobbyBaseController.GetClass().UpdateQuestNotiMark();
	}
	#endregion

	#region Lookup
	/// <summary>
	/// Tids of the missions and scenario quests under way.
	/// </summary>
	public List<int> GetProgressMissionAndScenarioQuest()
	{
		List<int> listTid = new List<int>();

		foreach (UserQuestData quest in GetList(E_QUEST_TYPE.SEQUENCE))
		{
			if (quest.IsProgress())
				listTid.Add(quest.nTid);
		}

		foreach (UserQuestData quest in GetList(E_QUEST_TYPE.QUEST_SCANARIO))
		{
			if (quest.IsProgress())
				listTid.Add(quest.nTid);
		}

		return listTid;
	}

	/// <summary>
	/// Missions under way that this NPC gives or takes back.
	/// </summary>
	public List<UserQuestData> GetProgressMissionQuestFromNPC(int npcTid)
	{
		return GetUserQuestList(E_QUEST_TYPE.SEQUENCE).FindAll((UserQuestData quest) =>
		{
			if (quest.IsProgress() == false)
				return false;

			DTQuestInfo dt = GameDataManager.GetClass().GetDTQuestInfo(quest.nTid);
			return dt != null && dt.nNpcTid == npcTid;
		});
	}

	/// <summary>
	/// The mission under way that made this temporary NPC appear, or null.
	/// </summary>
	public UserQuestData GetProgressMissionQuestFromCreateNPC(int npcTid)
	{
		return GetUserQuestList(E_QUEST_TYPE.SEQUENCE).Find((UserQuestData quest) =>
		{
			return quest.IsProgress() && CreatesNPC(quest.nTid, npcTid);
		});
	}

	/// <summary>
	/// A temporary NPC stands in the town only while a quest under way needs it.
	/// </summary>
	public bool NeedCreateNPCObject(int npcTid)
	{
		foreach (List<UserQuestData> list in m_dicUserQuest.Values)
		{
			if (list.Exists((UserQuestData quest) => quest.IsProgress() && CreatesNPC(quest.nTid, npcTid)))
				return true;
		}
		return false;
	}

	static bool CreatesNPC(int questTid, int npcTid)
	{
		DTQuestInfo dt = GameDataManager.GetClass().GetDTQuestInfo(questTid);
		return dt != null && dt.m_eCreateObjectType == E_CREATE_QUEST_OBJECT_TYPE.NPC && Base64.SecureInt(dt._nCreateNPC) == npcTid;
	}

	/// <summary>
	/// The quest the player is walking to, when it leads to this NPC.
	/// </summary>
	public UserQuestData GetQuickMoveQuest(int npcTid)
	{
		if (QuickMoveQuestTid == 0)
			return null;

		DTQuestInfo dt = GameDataManager.GetClass().GetDTQuestInfo(QuickMoveQuestTid);
		if (dt == null)
			return null;

		if (dt.nNpcTid != npcTid && Base64.SecureInt(dt._nCreateNPC) != npcTid)
			return null;

		UserQuestData quest = FindQuest(QuickMoveQuestTid);
		return quest != null ? quest : new UserQuestData(QuickMoveQuestTid);
	}

	/// <summary>
	/// Sends the player toward the quest: an event stage's ready popup (the quest's goal is its
	/// defense), the ready popup of the open field group that holds its field (a hunt), the lobby
	/// screen it names, or its NPC, who then talks about it first.
	/// </summary>
	public void FastGoQuest(DTQuestInfo dtQuestInfo)
	{
		if (dtQuestInfo == null)
			return;

		if (dtQuestInfo.m_eGoalType == E_QUEST_GOALTYPE.EVENT_DEFENSE || dtQuestInfo.m_eGoalType == E_QUEST_GOALTYPE.EVENT_DEFENSE_MOVING)
		{
			SystemCommonPopupManager.Instance.GetPopup<SpecialStageBattleReadyPopup>().ShowForQuest(dtQuestInfo.nTid);
			return;
		}

		if (dtQuestInfo.m_eFastGoType == E_QUEST_TALK_ACTION_TYPE.OPEN_FIELD_STAGE)
		{
			DTOpenFieldGroup dtGroup = GameDataManager.GetClass().m_listDTOpenFieldGroup.Find((DTOpenFieldGroup g) =>
				System.Array.Exists(g.m_openFieldStageTids, (int tid) => Base64.SecureInt(tid) == dtQuestInfo.nFastgoStageTidForOpenField));
			if (dtGroup != null)
				SystemCommonPopupManager.Instance.GetPopup<SpecialStageBattleReadyPopup>().ShowForOpenField(dtGroup.nTid, dtQuestInfo.nTid);
			return;
		}

		QuickMoveQuestTid = dtQuestInfo.nTid;

		if (dtQuestInfo.m_eFastGoType == E_QUEST_TALK_ACTION_TYPE.UI && LobbySceneUIManager.GetClass() != null)
		{
			LobbySceneUIManager.GetClass().SetNowSelectUISubType((E_LOBBY_UI_SUB_TYPE)Base64.SecureInt(dtQuestInfo._nFastGo));
		}
	}

	/// <summary>
	/// A monster of an open-field hunt under way is marked in the field.
	/// </summary>
	public bool ContainsOpenfieldTargetMonster(int mobTid)
	{
		foreach (List<UserQuestData> list in m_dicUserQuest.Values)
		{
			foreach (UserQuestData quest in list)
			{
				if (quest.IsProgress() && MatchGoal(quest.nTid, E_GOAL.KILL_MONSTER, mobTid))
					return true;
			}
		}
		return false;
	}
	#endregion

	#region Progress
	/// <summary>
	/// Adds nAdd to every quest under way with this goal; bMax keeps the highest value instead
	/// (levels, scores). Returns whether any quest counted it.
	/// </summary>
	bool AddCount(E_GOAL goal, int goalTypeValue, int nAdd, bool bMax = false)
	{
		bool bCounted = false;

		GetUserQuestList(E_QUEST_TYPE.QUEST_TYPE_ACHIEVEMENT);
		GetUserQuestList(E_QUEST_TYPE.SEQUENCE);
		GetUserQuestList(E_QUEST_TYPE.HUNT);

		foreach (List<UserQuestData> list in m_dicUserQuest.Values)
		{
			foreach (UserQuestData quest in list)
			{
				if (quest.IsProgress() == false || MatchGoal(quest.nTid, goal, goalTypeValue) == false)
					continue;

				quest.nCount = bMax ? System.Math.Max(quest.nCount, nAdd) : quest.nCount + nAdd;
				bCounted = true;

				if (quest.nCount >= quest.GetGoalValue())
					CompleteNotiQuickMoveQuestTid = quest.nTid;
			}
		}

		return bCounted;
	}

	static bool MatchGoal(int questTid, E_GOAL goal, int goalTypeValue)
	{
		DTQuestInfo dt = GameDataManager.GetClass().GetDTQuestInfo(questTid);
		if (dt == null || (int)dt.m_eGoalType != (int)goal)
			return false;

		return dt.nGoalTypeValue == 0 || dt.nGoalTypeValue == goalTypeValue;
	}

	/// <summary>
	/// Returns whether the monster counts for a quest. The kill that reaches a hunt's goal
	/// completes the hunt: the server gives its reward and the next hunt of its line.
	/// </summary>
	public bool KillMonster(int mobTid)
	{
		bool bCounted = AddCount(E_GOAL.KILL_MONSTER, mobTid, 1);

		foreach (UserQuestData quest in GetList(E_QUEST_TYPE.HUNT).FindAll((UserQuestData q) => q.IsProgress() && q.nCount == q.GetGoalValue()))
			Singleton<IFunNetworkManager>.Instance.RequestQuestCompleted(E_QUEST_TYPE.HUNT, quest.nTid, RecvHuntComplete);

		return bCounted;
	}

	void RecvHuntComplete(RequestIFun reqIFun)
	{
		ResQuestCompleted recv = reqIFun.m_objRecv as ResQuestCompleted;
		if (recv == null || recv.result != the_nine_messages_result.E_PROTO_RESULT.PROTO_SUCCESS)
			return;

		DailyQuestListItem.ApplyQuestCompleted(recv);
		if (BattleSceneUIManager.GetClass() != null)
			BattleSceneUIManager.GetClass().m_openFieldQuestNavigationUI.UpdateNavigationUI();
	}

	/// <summary>
	/// An event defense was won: the mission it was entered from (MainGameManager's
	/// m_nEventStageQuestTid, 0 none) counts it, once.
	/// </summary>
	public void ClearEventStage()
	{
		UserQuestData quest = FindQuest(MainGameManager.GetClass().m_nEventStageQuestTid);
		MainGameManager.GetClass().m_nEventStageQuestTid = 0;

		if (quest != null && quest.IsProgress())
			quest.nCount++;
	}

	public void ClearStageCount(int stageTid)
	{
		AddCount(E_GOAL.CLEAR_STAGE, stageTid, 1);
	}

	public void AcquireEquipItem(int itemTid)
	{
		AddCount(E_GOAL.ACQUIRE_EQUIP, itemTid, 1);
	}

	public void AcquireJewelItem(int itemTid)
	{
		AddCount(E_GOAL.ACQUIRE_JEWEL, itemTid, 1);
	}

	public void AcquireSkillBook(int itemTid)
	{
		AddCount(E_GOAL.ACQUIRE_SKILLBOOK, itemTid, 1);
	}

	public void ComposeEquipItem(int itemTid)
	{
		AddCount(E_GOAL.COMPOSE_EQUIP, itemTid, 1);
	}

	public void GradeupEquipItem(int itemTid)
	{
		AddCount(E_GOAL.GRADEUP_EQUIP, itemTid, 1);
	}

	public void SellEquipItem(int itemTid)
	{
		AddCount(E_GOAL.SELL_EQUIP, itemTid, 1);
	}

	public void UpgradeSkillBook(int itemTid)
	{
		AddCount(E_GOAL.UPGRADE_SKILLBOOK, itemTid, 1);
	}

	public void SendFriendShip(int count)
	{
		AddCount(E_GOAL.SEND_FRIENDSHIP, 0, count);
	}

	public void ClearPartyRaid()
	{
		AddCount(E_GOAL.CLEAR_PARTY_RAID, 0, 1);
	}

	public void ClearDefenseStage()
	{
		AddCount(E_GOAL.CLEAR_DEFENSE_STAGE, 0, 1);
	}

	public void ClearDefenseStageLevel(int defenseStageTid)
	{
		AddCount(E_GOAL.CLEAR_DEFENSE_STAGE_LEVEL, defenseStageTid, 1);
	}

	public void ClearSinsuStage(E_SOULSTONE_TYPE soulStoneType)
	{
		AddCount(E_GOAL.CLEAR_SINSU_STAGE, (int)soulStoneType, 1);
	}

	/// <summary>
	/// A soul stone levelled up; goals for a class count only that class's stones.
	/// </summary>
	public void SoulStoneLevel(E_SOULSTONE_TYPE soulStoneType, E_CHAR_JOB_TYPE classType, int level)
	{
		PbufCharacter character = MainGameManager.GetClass().GetSelectedCharacter();
		if (character != null && character.class_type != classType)
			return;

		AddCount(E_GOAL.SOULSTONE_LEVEL, (int)soulStoneType, level, true);
	}

	public void TryStoneSmash()
	{
		AddCount(E_GOAL.TRY_STONE_SMASH, 0, 1);
	}

	public void StoneSmashTotalScore(int score)
	{
		AddCount(E_GOAL.STONE_SMASH_SCORE, 0, score, true);
	}

	/// <summary>
	/// Character goals follow the selected character's combat power as it is now.
	/// </summary>
	public void UpdateCharacterAbilityValue()
	{
		PbufCharacter character = MainGameManager.GetClass().GetSelectedCharacter();
		if (character == null)
			return;

		int combatPower = (int)character.GetCombatPower(MainGameManager.GetClass().NetUserInfoMine);
		AddCount(E_GOAL.CHARACTER_COMBAT_POWER, 0, combatPower, true);
	}
	#endregion
}
