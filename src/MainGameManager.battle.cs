using System.Collections.Generic;
using UnityEngine;
using the_nine_define;
using the_nine_messages_game;
using the_nine_messages_game_account;
using the_nine_messages_game_town;
using the_nine_messages_game_world_boss;

/// <summary>
/// What the lobby chose for the next battle (stage, raid, field, defense party), and what a
/// battle leaves for the lobby.
/// </summary>
public partial class MainGameManager : MonoBehaviour
{
	// The stage of each battle mode the player picked last.
	public int m_nNowSelectChapterTid = 0;
	public int m_nNowSelectStageTid = 0;
	public int m_nNowSelectAiPartyRaidStageTid = 0;
	public int m_nNowSelectSinsuBattleStageTid = 0;
	public int m_nNowSelectEventDefenseStageTid = 0;
	public int m_nNowSelectEventDefenseMovingStageTid = 0;
	public int m_nNowSelectInfinityTowerStageTid = 0;
	public int m_nEventStageQuestTid = 0;

	// Open field: the group and stage entered, the gate aimed at (-1 none) and the quest to walk
	// to on arrival (-1 none).
	public int m_nNowSelectOpenFieldGroupTid = 0;
	public int m_nNowSelectOpenFieldStageTid = 0;
	public int m_nTargetOpenFieldStageGateIndex = -1;
	public int m_nHaveToGoOpenFieldQuestTid = -1;

	// The town the user is in, as the server sent it on entry.
	public PbufTown m_townInfo = null;
	public E_DEFENSE_STAGE_LEVEL m_eNowSelectDefenseLevel;
	// The NPC talked to last (-1 none); the lobby puts the user back beside it.
	public int m_nLastMeetNPCTid = -1;
	// A chapter opened by the last battle, announced once in the lobby (0 none).
	public int m_nNextOpenChapterTid = 0;

	// Weapon blessing (soul stone) battle: the stone played for, and its state before the battle.
	public E_SOULSTONE_TYPE m_nowSoulStoneType;
	public PbufSoulStone m_beforeSoulStone = null;
	// The stone is met for the first time, so its first-get effect plays.
	public bool m_bNewCheckSinsuBattle = false;

	// World raid.
	public int m_nNowWorldRaidStageTid = 0;
	public long m_nNowWorldBossRemainHp = 0;
	public bool m_bWorldBossDead = false;
	public List<PbufWorldBossRank> m_nNowMyWorldRaidRankList = new List<PbufWorldBossRank>();
	// The world raid notice was confirmed today.
	public bool m_nConfirmWorldRaidAlarm = false;

	// Once-a-day popups already shown.
	public bool isDefensePopupRepeat = false;
	public bool isStoneSmashAlarmPopupShown = false;
	public bool bRealTimePvpEnterPopup = false;

	// Real-time PvP connection state.
	public bool m_bRealTimePvpDisconnectTimeOut = false;
	public bool m_bConnectWaitForRealTimePvp = false;

	// Stone smash damage the user dealt in total.
	public long total_damage = 0;

	// Friends taken into the AI party raid.
	public List<NetUserInfo> m_listSelectPartyUserInfoForAiPartyRaid = new List<NetUserInfo>();

	// Revivals bought in the current battle; each costs one unit more than the last.
	int m_nBattleRevivalCount = 0;
	int m_nChallengePvpRevivalCount = 0;

	// The two characters sent to defend the town.
	List<int> m_listDefensePartyCharId = new List<int>();

	// Stage entry conditions are lifted (cheat).
	bool m_bFreeStage = false;

	/// <summary>
	/// The town the server put the user in: the selected character's town from now on, so each
	/// way back from a battle enters it.
	/// </summary>
	public void SetTown(PbufTown town)
	{
		m_townInfo = town;
		GetSelectedCharacter().town_tid = town.town_tid;
	}

	public void SetLastMeetTownNPC(int nNpcTid)
	{
		m_nLastMeetNPCTid = nNpcTid;
	}

	public int GetBattleRevivalCount()
	{
		return m_nBattleRevivalCount;
	}

	public int GetChallengePvpRevivalCount()
	{
		return m_nChallengePvpRevivalCount;
	}

	/// <summary>
	/// A battle ended: the next one starts at the base revival price.
	/// </summary>
	public void ClearBattleRevivalCount()
	{
		m_nBattleRevivalCount = 0;
		m_nChallengePvpRevivalCount = 0;
	}

	public void AddStoneSmashTotalDamage(long damage)
	{
		total_damage += damage;
	}

	/// <summary>
	/// Keeps the chosen defense party (char ids) for the time the request to the server takes.
	/// </summary>
	public void SetDefensePartyCharacters(List<int> listCharId)
	{
		m_listDefensePartyCharId = new List<int>(listCharId);
	}

	/// <summary>
	/// The chosen defense party as the battle puts it on the field: per character, the user's own
	/// data with that character selected.
	/// </summary>
	public List<NetUserInfo> GetDefensePartyUserInfos()
	{
		List<NetUserInfo> listUserInfo = new List<NetUserInfo>();
		for (int i = 0; i < m_listDefensePartyCharId.Count; i++)
		{
			NetUserInfo userInfo = new NetUserInfo();
			userInfo.User = new PbufUser { uid = NetUserInfoMine.User.uid, nickname = NetUserInfoMine.User.nickname, my_character_idx = m_listDefensePartyCharId[i] };
			userInfo.User.characters.AddRange(NetUserInfoMine.User.characters);
			userInfo.Inven = NetUserInfoMine.Inven;
			listUserInfo.Add(userInfo);
		}
		return listUserInfo;
	}

	/// <summary>
	/// The characters that can defend the town with the selected one: the other jobs' characters,
	/// in job order (a character's id is its job plus one).
	/// </summary>
	public List<int> GetDefenseCharaterIdList()
	{
		List<int> listCharId = new List<int>();
		E_CHAR_JOB_TYPE selectedJob = GetSelectedCharacter().class_type;
		for (int nJob = (int)E_CHAR_JOB_TYPE.YUTIL; nJob <= (int)E_CHAR_JOB_TYPE.LIELETTE; nJob++)
		{
			if ((E_CHAR_JOB_TYPE)nJob != selectedJob)
				listCharId.Add(nJob + 1);
		}
		return listCharId;
	}

	public int GetDefenseCharacterLevel(int nCharId)
	{
		PbufCharacter character = GetCharacter(nCharId);
		return character == null ? 0 : character.level;
	}

	public uint GetDefenseCharacterCombatPower(int nCharId)
	{
		PbufCharacter character = GetCharacter(nCharId);
		return character == null ? 0 : character.GetCombatPower(NetUserInfoMine);
	}

	/// <summary>
	/// Another user left the open field: that user's character goes.
	/// </summary>
	public void DeleteOpenFieldRealTimeUserChar(string userUid)
	{
		RemoveOpenFieldChars(userUid);
	}

	/// <summary>
	/// Before another open field is entered, every other user's character goes.
	/// </summary>
	public void ClearOpenFieldAllRealTimeUser()
	{
		RemoveOpenFieldChars(null);
	}

	/// <summary>
	/// Other users' characters in the open field, only userUid's unless it is null. The character
	/// manager gives each object back to its pool.
	/// </summary>
	void RemoveOpenFieldChars(string userUid)
	{
		Object[] chars = FindObjectsOfType(typeof(Character));
		for (int i = 0; i < chars.Length; i++)
		{
			Character character = chars[i] as Character;
			if (character == null || character.m_charType != E_CHAR_TYPE.OPEN_FIELD_OTHER)
				continue;
			if (userUid != null && character.m_userUid != userUid)
				continue;

			if (CharacterManager.GetClass() != null)
				CharacterManager.GetClass().RemoveChar(character);
			else
				Destroy(character.gameObject);
		}
	}

	public void ToggleFreeStage()
	{
		m_bFreeStage = !m_bFreeStage;
	}

	void ClearBattleData()
	{
		m_townInfo = null;
		m_nLastMeetNPCTid = -1;
		m_nNextOpenChapterTid = 0;
		m_nHaveToGoOpenFieldQuestTid = -1;
		m_nTargetOpenFieldStageGateIndex = -1;
		m_beforeSoulStone = null;
		m_nNowMyWorldRaidRankList.Clear();
		m_listSelectPartyUserInfoForAiPartyRaid.Clear();
		m_listDefensePartyCharId.Clear();
		total_damage = 0;
		isDefensePopupRepeat = false;
		isStoneSmashAlarmPopupShown = false;
		bRealTimePvpEnterPopup = false;
		m_nConfirmWorldRaidAlarm = false;
		ClearBattleRevivalCount();
	}
}
