using System.Collections.Generic;
using UnityEngine;
using Fun;

using the_nine_define;
using the_nine_messages_result;
using funapi.network.fun_message;

/// <summary>
/// The requests of stages, town and open field, skills, quests, stone smash, world boss, purchase,
/// whisper and real-time PVP. A request with a reply goes through the send list (AddSend); a
/// message that nothing answers (a position, a real-time PVP message) is sent at once.
/// </summary>
public partial class IFunNetworkManager : Singleton<IFunNetworkManager>
{
	#region : Stage
	public void RequestEnterStage(E_CHAPTER_LEVEL chapterLevel, int chapterNum, int stageTid, DeleFuncIFun recvFunc)
	{
		if (SessionConditionIsBad())
			return;

		if (false == IsLogin)
		{
			FunDebug.Log("You should Login first.");
			return;
		}

		FunDebug.Log(string.Format("RequestEnterStage level {0} chapter {1} stage {2}", chapterLevel, chapterNum, stageTid));

		the_nine_messages_game.ReqEnterStage send_msg = new the_nine_messages_game.ReqEnterStage();
		send_msg.chapter_level = chapterLevel;
		send_msg.chapter_num = chapterNum;
		send_msg.stage_tid = stageTid;

		RequestIFun request = new RequestIFun();
		request.m_objSend = send_msg;
		request.m_sendMsgType = MessageType.game_ReqEnterStage;
		request.m_recvMsgType = MessageType.game_ResEnterStage;
		request.RecvFun = recvFunc;
		AddSend(request, true);
	}

	/// <summary>
	/// Reports the end of the stage: isClear false is a failed stage, with no stars.
	/// </summary>
	public void RequestClearStage(bool isClear, int starCount, DeleFuncIFun recvFunc)
	{
		if (SessionConditionIsBad())
			return;

		if (false == IsLogin)
		{
			FunDebug.Log("You should Login first.");
			return;
		}

		FunDebug.Log(string.Format("RequestClearStage clear {0} star {1}", isClear, starCount));

		the_nine_messages_game.ReqClearStage send_msg = new the_nine_messages_game.ReqClearStage();
		send_msg.is_clear = isClear;
		send_msg.star_count = starCount;

		RequestIFun request = new RequestIFun();
		request.m_objSend = send_msg;
		request.m_sendMsgType = MessageType.game_ReqClearStage;
		request.m_recvMsgType = MessageType.game_ResClearStage;
		request.RecvFun = recvFunc;
		AddSend(request, true);
	}

	/// <summary>
	/// Reports the end of a soul stone (sinsu) stage; the reply carries the soul stone.
	/// </summary>
	public void RequestClearSinsuStage(E_SOULSTONE_TYPE soulStoneType, int stageTid, bool isClear, DeleFuncIFun recvFunc)
	{
		if (SessionConditionIsBad())
			return;

		if (false == IsLogin)
		{
			FunDebug.Log("You should Login first.");
			return;
		}

		FunDebug.Log(string.Format("RequestClearSinsuStage type {0} stage {1} clear {2}", soulStoneType, stageTid, isClear));

		the_nine_messages_game.ReqClearWeaponBlessingStage send_msg = new the_nine_messages_game.ReqClearWeaponBlessingStage();
		send_msg.soulstone_type = soulStoneType;
		send_msg.stage_tid = stageTid;
		send_msg.is_clear = isClear;

		RequestIFun request = new RequestIFun();
		request.m_objSend = send_msg;
		request.m_sendMsgType = MessageType.game_ReqClearWeaponBlessingStage;
		request.m_recvMsgType = MessageType.game_ResClearWeaponBlessingStage;
		request.RecvFun = recvFunc;
		AddSend(request, true);
	}

	/// <summary>
	/// Buys a revival in the content being played; the reply carries the money left.
	/// </summary>
	public void ReqRevival(E_CONTENT_TYPE contentType, DeleFuncIFun recvFunc)
	{
		if (SessionConditionIsBad())
			return;

		if (false == IsLogin)
		{
			FunDebug.Log("You should Login first.");
			return;
		}

		the_nine_messages_game.ReqRevival send_msg = new the_nine_messages_game.ReqRevival();
		send_msg.content_type = contentType;

		RequestIFun request = new RequestIFun();
		request.m_objSend = send_msg;
		request.m_sendMsgType = MessageType.game_ReqRevival;
		request.m_recvMsgType = MessageType.game_ResRevival;
		request.RecvFun = recvFunc;
		AddSend(request, true);
	}

	public void ReqeustTrainingStart(DeleFuncIFun recvFunc)
	{
		if (SessionConditionIsBad())
			return;

		if (false == IsLogin)
		{
			FunDebug.Log("You should Login first.");
			return;
		}

		the_nine_messages_game.ReqTrainingStart send_msg = new the_nine_messages_game.ReqTrainingStart();

		RequestIFun request = new RequestIFun();
		request.m_objSend = send_msg;
		request.m_sendMsgType = MessageType.game_ReqTrainingStart;
		request.m_recvMsgType = MessageType.game_ResTrainingStart;
		request.RecvFun = recvFunc;
		AddSend(request, true);
	}

	/// <summary>
	/// A killed monster counts for the hunting quests; nothing is answered, so it is sent at once.
	/// </summary>
	public void SendKillMonster(int monsterTid)
	{
		if (SessionConditionIsBad())
			return;

		if (false == IsLogin)
			return;

		the_nine_messages_game_quest.ReqKillMonster send_msg = new the_nine_messages_game_quest.ReqKillMonster();
		send_msg.monster_tid = monsterTid;

		RequestIFun request = new RequestIFun();
		request.m_objSend = send_msg;
		request.m_sendMsgType = MessageType.game_quest_ReqKillMonster;
		SendData(request);
	}
	#endregion

	#region : Town & Open Field
	/// <summary>
	/// Enters the town; once the server answers, the town becomes the game's town and the lobby
	/// is loaded (m_lobbyStartSubType, which callers set, picks its first screen).
	/// </summary>
	public void SendEnterTown(int townTid)
	{
		if (SessionConditionIsBad())
			return;

		if (false == IsLogin)
		{
			FunDebug.Log("You should Login first.");
			return;
		}

		FunDebug.Log("SendEnterTown town : " + townTid);

		the_nine_messages_game_town.ReqEnterTown send_msg = new the_nine_messages_game_town.ReqEnterTown();
		send_msg.town_tid = townTid;

		RequestIFun request = new RequestIFun();
		request.m_objSend = send_msg;
		request.m_sendMsgType = MessageType.game_town_ReqEnterTown;
		request.m_recvMsgType = MessageType.game_town_ResEnterTown;
		request.RecvFun = RecvEnterTown;
		AddSend(request, true);
	}

	private void RecvEnterTown(RequestIFun reqIFun)
	{
		if (reqIFun.m_objRecv == null)
			return;

		the_nine_messages_game_town.ResEnterTown recv_msg = reqIFun.m_objRecv as the_nine_messages_game_town.ResEnterTown;
		FunDebug.Log("Received an ResEnterTown Result : {0}", recv_msg.result);

		if (recv_msg.result != E_PROTO_RESULT.OK)
			return;

		if (recv_msg.town != null)
			MainGameManager.GetClass().m_townInfo = recv_msg.town;

		m_nowGameSessionType = E_NINE_NET_SESSION_TYPE.TOWN;
		MainGameManager.GetClass().RunSceneChaneForCreateFade(E_SCENE_TYPE.LOBBY, "Lobby");
	}

	/// <summary>
	/// The character's position in the town, for the other players there; nothing is answered.
	/// </summary>
	public void SendTownMove(Vector3 pos)
	{
		if (SessionConditionIsBad())
			return;

		if (false == IsLogin)
			return;

		the_nine_messages_game_town.ReqTownMove send_msg = new the_nine_messages_game_town.ReqTownMove();
		send_msg.x = pos.x;
		send_msg.y = pos.y;
		send_msg.z = pos.z;

		RequestIFun request = new RequestIFun();
		request.m_objSend = send_msg;
		request.m_sendMsgType = MessageType.game_town_ReqTownMove;
		SendData(request);
	}

	/// <summary>
	/// Enters an open field group of the current town; once the server answers, the open field
	/// (a battle scene) is loaded.
	/// </summary>
	public void SendEnterOpenField(int openFieldGroupTid)
	{
		if (SessionConditionIsBad())
			return;

		if (false == IsLogin)
		{
			FunDebug.Log("You should Login first.");
			return;
		}

		FunDebug.Log("SendEnterOpenField group : " + openFieldGroupTid);

		the_nine_messages_game_town.ReqEnterOpenField send_msg = new the_nine_messages_game_town.ReqEnterOpenField();
		send_msg.open_field_group_tid = openFieldGroupTid;

		RequestIFun request = new RequestIFun();
		request.m_objSend = send_msg;
		request.m_sendMsgType = MessageType.game_town_ReqEnterOpenField;
		request.m_recvMsgType = MessageType.game_town_ResEnterOpenField;
		request.RecvFun = RecvEnterOpenField;
		AddSend(request, true);
	}

	private void RecvEnterOpenField(RequestIFun reqIFun)
	{
		if (reqIFun.m_objRecv == null)
			return;

		the_nine_messages_game_town.ResEnterOpenField recv_msg = reqIFun.m_objRecv as the_nine_messages_game_town.ResEnterOpenField;
		FunDebug.Log("Received an ResEnterOpenField Result : {0}", recv_msg.result);

		if (recv_msg.result != E_PROTO_RESULT.OK)
			return;

		m_nowGameSessionType = E_NINE_NET_SESSION_TYPE.OPEN_FIELD;
		MainGameManager.GetClass().RunSceneChaneForCreateFade(E_SCENE_TYPE.OPEN_FIELD, "BattleSceneBase");
	}

	/// <summary>
	/// Enters another town and one of its open field groups in one request; once the server
	/// answers, that town is the game's town and the open field is loaded.
	/// </summary>
	public void SendEnterTownAndEnterOpenField(int townTid, int openFieldGroupTid)
	{
		if (SessionConditionIsBad())
			return;

		if (false == IsLogin)
		{
			FunDebug.Log("You should Login first.");
			return;
		}

		FunDebug.Log(string.Format("SendEnterTownAndEnterOpenField town : {0} group : {1}", townTid, openFieldGroupTid));

		the_nine_messages_game_town.ReqEnterTownAndEnterOpenField send_msg = new the_nine_messages_game_town.ReqEnterTownAndEnterOpenField();
		send_msg.town_tid = townTid;
		send_msg.open_field_group_tid = openFieldGroupTid;

		RequestIFun request = new RequestIFun();
		request.m_objSend = send_msg;
		request.m_sendMsgType = MessageType.game_town_ReqEnterTownAndEnterOpenField;
		request.m_recvMsgType = MessageType.game_town_ResEnterTownAndEnterOpenField;
		request.RecvFun = RecvEnterTownAndEnterOpenField;
		AddSend(request, true);
	}

	private void RecvEnterTownAndEnterOpenField(RequestIFun reqIFun)
	{
		if (reqIFun.m_objRecv == null)
			return;

		the_nine_messages_game_town.ResEnterTownAndEnterOpenField recv_msg = reqIFun.m_objRecv as the_nine_messages_game_town.ResEnterTownAndEnterOpenField;
		FunDebug.Log("Received an ResEnterTownAndEnterOpenField Result : {0}", recv_msg.result);

		if (recv_msg.result != E_PROTO_RESULT.OK)
			return;

		if (recv_msg.town != null)
			MainGameManager.GetClass().m_townInfo = recv_msg.town;

		m_nowGameSessionType = E_NINE_NET_SESSION_TYPE.OPEN_FIELD;
		MainGameManager.GetClass().RunSceneChaneForCreateFade(E_SCENE_TYPE.OPEN_FIELD, "BattleSceneBase");
	}

	/// <summary>
	/// Leaves the open field; once the server answers, the character's town is entered again.
	/// </summary>
	public void SendLeaveOpenField()
	{
		if (SessionConditionIsBad())
			return;

		if (false == IsLogin)
		{
			FunDebug.Log("You should Login first.");
			return;
		}

		the_nine_messages_game_town.ReqLeaveOpenField send_msg = new the_nine_messages_game_town.ReqLeaveOpenField();

		RequestIFun request = new RequestIFun();
		request.m_objSend = send_msg;
		request.m_sendMsgType = MessageType.game_town_ReqLeaveOpenField;
		request.m_recvMsgType = MessageType.game_town_ResLeaveOpenField;
		request.RecvFun = RecvLeaveToTown;
		AddSend(request, true);
	}

	/// <summary>
	/// The reply to leaving the open field or the world boss: back to the selected character's
	/// town, whatever the result (a failure has had its popup in CheckMessageSuccessForBuild).
	/// </summary>
	private void RecvLeaveToTown(RequestIFun reqIFun)
	{
		if (reqIFun.m_objRecv == null)
			return;

		SendEnterTown(MainGameManager.GetClass().GetSelectedCharacter().town_tid);
	}

	/// <summary>
	/// The character's position in the open field; nothing is answered.
	/// </summary>
	public void SendOpenFieldMove(Vector3 pos)
	{
		if (SessionConditionIsBad())
			return;

		if (false == IsLogin)
			return;

		the_nine_messages_game_town.ReqOpenFieldMove send_msg = new the_nine_messages_game_town.ReqOpenFieldMove();
		send_msg.x = pos.x;
		send_msg.y = pos.y;
		send_msg.z = pos.z;

		RequestIFun request = new RequestIFun();
		request.m_objSend = send_msg;
		request.m_sendMsgType = MessageType.game_town_ReqOpenFieldMove;
		SendData(request);
	}

	public void SendOpenTreasureBox(int townTid, int key, int boxTid, DeleFuncIFun recvFunc)
	{
		if (SessionConditionIsBad())
			return;

		if (false == IsLogin)
		{
			FunDebug.Log("You should Login first.");
			return;
		}

		FunDebug.Log(string.Format("SendOpenTreasureBox town : {0} key : {1} box : {2}", townTid, key, boxTid));

		the_nine_messages_game_town.ReqOpenTreasureBox send_msg = new the_nine_messages_game_town.ReqOpenTreasureBox();
		send_msg.town_tid = townTid;
		send_msg.key = key;
		send_msg.box_tid = boxTid;

		RequestIFun request = new RequestIFun();
		request.m_objSend = send_msg;
		request.m_sendMsgType = MessageType.game_town_ReqOpenTreasureBox;
		request.m_recvMsgType = MessageType.game_town_ResOpenTreasureBox;
		request.RecvFun = recvFunc;
		AddSend(request, true);
	}
	#endregion

	#region : Skill
	public void ReqUpgradeSkillBook(List<string> materialSkillBookUids, string skillBookUid, DeleFuncIFun recvFunc)
	{
		if (SessionConditionIsBad())
			return;

		if (false == IsLogin)
		{
			FunDebug.Log("You should Login first.");
			return;
		}

		the_nine_messages_game_skill.ReqUpgradeSkillBook send_msg = new the_nine_messages_game_skill.ReqUpgradeSkillBook();
		// AddRange throws on a null list.
		send_msg.material_skillbook_uid.AddRange(materialSkillBookUids);
		send_msg.skillbook_uid = skillBookUid;

		RequestIFun request = new RequestIFun();
		request.m_objSend = send_msg;
		request.m_sendMsgType = MessageType.game_skill_ReqUpgradeSkillBook;
		request.m_recvMsgType = MessageType.game_skill_ResUpgradeSkillBook;
		request.RecvFun = recvFunc;
		AddSend(request, true);
	}

	public void ReqUnEquipSkillbook(int skillTid, string skillBookUid, int slotIndex, DeleFuncIFun recvFunc)
	{
		if (SessionConditionIsBad())
			return;

		if (false == IsLogin)
		{
			FunDebug.Log("You should Login first.");
			return;
		}

		the_nine_messages_game_skill.ReqUnEquipSkillbook send_msg = new the_nine_messages_game_skill.ReqUnEquipSkillbook();
		send_msg.skill_tid = skillTid;
		send_msg.skillbook_uid = skillBookUid;
		send_msg.slot_index = slotIndex;

		RequestIFun request = new RequestIFun();
		request.m_objSend = send_msg;
		request.m_sendMsgType = MessageType.game_skill_ReqUnEquipSkillbook;
		request.m_recvMsgType = MessageType.game_skill_ResUnEquipSkillbook;
		request.RecvFun = recvFunc;
		AddSend(request, true);
	}

	/// <summary>
	/// Lets the server fill the preset's skill slots; the reply carries the presets.
	/// </summary>
	public void RequestAutoEquipSkill(E_SKILL_PRESET_TYPE presetType, DeleFuncIFun recvFunc)
	{
		if (SessionConditionIsBad())
			return;

		if (false == IsLogin)
		{
			FunDebug.Log("You should Login first.");
			return;
		}

		the_nine_messages_game_skill.ReqAutoEquipSkill send_msg = new the_nine_messages_game_skill.ReqAutoEquipSkill();
		send_msg.preset_type = presetType;

		RequestIFun request = new RequestIFun();
		request.m_objSend = send_msg;
		request.m_sendMsgType = MessageType.game_skill_ReqAutoEquipSkill;
		request.m_recvMsgType = MessageType.game_skill_ResAutoEquipSkill;
		request.RecvFun = recvFunc;
		AddSend(request, true);
	}

	/// <summary>
	/// Saves the preset entries that changed.
	/// </summary>
	public void RequestSaveSkillPreset(List<the_nine_messages_game_skill.MapSkillPresetEntry> changePresetEntries, DeleFuncIFun recvFunc)
	{
		if (SessionConditionIsBad())
			return;

		if (false == IsLogin)
		{
			FunDebug.Log("You should Login first.");
			return;
		}

		the_nine_messages_game_skill.ReqSaveSkillPreset send_msg = new the_nine_messages_game_skill.ReqSaveSkillPreset();
		send_msg.map_skill_preset.AddRange(changePresetEntries);

		RequestIFun request = new RequestIFun();
		request.m_objSend = send_msg;
		request.m_sendMsgType = MessageType.game_skill_ReqSaveSkillPreset;
		request.m_recvMsgType = MessageType.game_skill_ResSaveSkillPreset;
		request.RecvFun = recvFunc;
		AddSend(request, true);
	}
	#endregion

	#region : Quest
	public void RequestQuestAccept(E_QUEST_TYPE questType, int questTid, int npcTid, DeleFuncIFun recvFunc)
	{
		if (SessionConditionIsBad())
			return;

		if (false == IsLogin)
		{
			FunDebug.Log("You should Login first.");
			return;
		}

		FunDebug.Log(string.Format("RequestQuestAccept type {0} quest {1} npc {2}", questType, questTid, npcTid));

		the_nine_messages_game_quest.ReqQuestAccept send_msg = new the_nine_messages_game_quest.ReqQuestAccept();
		send_msg.quest_type = questType;
		send_msg.quest_tid = questTid;
		send_msg.npc_tid = npcTid;

		RequestIFun request = new RequestIFun();
		request.m_objSend = send_msg;
		request.m_sendMsgType = MessageType.game_quest_ReqQuestAccept;
		request.m_recvMsgType = MessageType.game_quest_ResQuestAccept;
		request.RecvFun = recvFunc;
		AddSend(request);
	}

	public void RequestQuestCompleted(E_QUEST_TYPE questType, int questTid, DeleFuncIFun recvFunc)
	{
		if (SessionConditionIsBad())
			return;

		if (false == IsLogin)
		{
			FunDebug.Log("You should Login first.");
			return;
		}

		FunDebug.Log(string.Format("RequestQuestCompleted type {0} quest {1}", questType, questTid));

		the_nine_messages_game_quest.ReqQuestCompleted send_msg = new the_nine_messages_game_quest.ReqQuestCompleted();
		send_msg.quest_type = questType;
		send_msg.quest_tid = questTid;

		RequestIFun request = new RequestIFun();
		request.m_objSend = send_msg;
		request.m_sendMsgType = MessageType.game_quest_ReqQuestCompleted;
		request.m_recvMsgType = MessageType.game_quest_ResQuestCompleted;
		request.RecvFun = recvFunc;
		AddSend(request);
	}
	#endregion

	#region : Stone Smash
	/// <summary>
	/// Starts a stone smash; once the server agrees, the stone smash scene is loaded.
	/// </summary>
	public void RequestStartStoneSmash()
	{
		if (SessionConditionIsBad())
			return;

		if (false == IsLogin)
		{
			FunDebug.Log("You should Login first.");
			return;
		}

		the_nine_messages_game_stone_smash.ReqStartStoneSmash send_msg = new the_nine_messages_game_stone_smash.ReqStartStoneSmash();

		RequestIFun request = new RequestIFun();
		request.m_objSend = send_msg;
		request.m_sendMsgType = MessageType.game_stone_smash_ReqStartStoneSmash;
		request.m_recvMsgType = MessageType.game_stone_smash_ResStartStoneSmash;
		request.RecvFun = RecvStartStoneSmash;
		AddSend(request, true);
	}

	private void RecvStartStoneSmash(RequestIFun reqIFun)
	{
		if (reqIFun.m_objRecv == null)
			return;

		the_nine_messages_game_stone_smash.ResStartStoneSmash recv_msg = reqIFun.m_objRecv as the_nine_messages_game_stone_smash.ResStartStoneSmash;
		FunDebug.Log("Received an ResStartStoneSmash Result : {0}", recv_msg.result);

		if (recv_msg.result == E_PROTO_RESULT.OK)
			MainGameManager.GetClass().RunSceneChaneForCreateFade(E_SCENE_TYPE.STONESMASH, "StoneSmash");
	}

	/// <summary>
	/// One turn's damage to the stone; bExit marks the turn the player leaves on.
	/// </summary>
	public void RequestSendStoneSmashDamage(long damage, bool bExit, DeleFuncIFun recvFunc)
	{
		if (SessionConditionIsBad())
			return;

		if (false == IsLogin)
		{
			FunDebug.Log("You should Login first.");
			return;
		}

		FunDebug.Log(string.Format("RequestSendStoneSmashDamage damage {0} exit {1}", damage, bExit));

		the_nine_messages_game_stone_smash.ReqSendStoneSmashDamage send_msg = new the_nine_messages_game_stone_smash.ReqSendStoneSmashDamage();
		send_msg.damage = damage;
		send_msg.is_exit = bExit;

		RequestIFun request = new RequestIFun();
		request.m_objSend = send_msg;
		request.m_sendMsgType = MessageType.game_stone_smash_ReqSendStoneSmashDamage;
		request.m_recvMsgType = MessageType.game_stone_smash_ResSendStoneSmashDamage;
		request.RecvFun = recvFunc;
		AddSend(request);
	}

	public void RequestEndStoneSmash(DeleFuncIFun recvFunc)
	{
		if (SessionConditionIsBad())
			return;

		if (false == IsLogin)
		{
			FunDebug.Log("You should Login first.");
			return;
		}

		the_nine_messages_game_stone_smash.ReqEndStoneSmash send_msg = new the_nine_messages_game_stone_smash.ReqEndStoneSmash();

		RequestIFun request = new RequestIFun();
		request.m_objSend = send_msg;
		request.m_sendMsgType = MessageType.game_stone_smash_ReqEndStoneSmash;
		request.m_recvMsgType = MessageType.game_stone_smash_ResEndStoneSmash;
		request.RecvFun = recvFunc;
		AddSend(request, true);
	}

	public void RequestGetStoneSmashRankList(DeleFuncIFun recvFunc)
	{
		if (SessionConditionIsBad())
			return;

		if (false == IsLogin)
		{
			FunDebug.Log("You should Login first.");
			return;
		}

		the_nine_messages_game_stone_smash.ReqGetStoneSmashRankList send_msg = new the_nine_messages_game_stone_smash.ReqGetStoneSmashRankList();

		RequestIFun request = new RequestIFun();
		request.m_objSend = send_msg;
		request.m_sendMsgType = MessageType.game_stone_smash_ReqGetStoneSmashRankList;
		request.m_recvMsgType = MessageType.game_stone_smash_ResGetStoneSmashRankList;
		request.RecvFun = recvFunc;
		AddSend(request);
	}
	#endregion

	#region : World Boss
	public void RequestWorldBossInfo(int stageTid, DeleFuncIFun recvFunc)
	{
		if (SessionConditionIsBad())
			return;

		if (false == IsLogin)
		{
			FunDebug.Log("You should Login first.");
			return;
		}

		the_nine_messages_game_world_boss.ReqWorldBossInfo send_msg = new the_nine_messages_game_world_boss.ReqWorldBossInfo();
		send_msg.stage_tid = stageTid;

		RequestIFun request = new RequestIFun();
		request.m_objSend = send_msg;
		request.m_sendMsgType = MessageType.game_world_boss_ReqWorldBossInfo;
		request.m_recvMsgType = MessageType.game_world_boss_ResWorldBossInfo;
		request.RecvFun = recvFunc;
		AddSend(request);
	}

	/// <summary>
	/// Leaves the world boss raid; once the server answers, the character's town is entered again.
	/// </summary>
	public void RequestLeaveWorldBoss()
	{
		if (SessionConditionIsBad())
			return;

		if (false == IsLogin)
		{
			FunDebug.Log("You should Login first.");
			return;
		}

		the_nine_messages_game_world_boss.ReqLeaveWorldBoss send_msg = new the_nine_messages_game_world_boss.ReqLeaveWorldBoss();

		RequestIFun request = new RequestIFun();
		request.m_objSend = send_msg;
		request.m_sendMsgType = MessageType.game_world_boss_ReqLeaveWorldBoss;
		request.m_recvMsgType = MessageType.game_world_boss_ResLeaveWorldBoss;
		request.RecvFun = RecvLeaveToTown;
		AddSend(request, true);
	}
	#endregion

	#region : Purchase
	/// <summary>
	/// Hands a store receipt to the server to be credited. Every receipt is its own request, so
	/// duplicates of the type are not skipped; a credited one reaches
	/// NativePlatformManager.OnRunInappCharge with its product.
	/// </summary>
	public void RequestInAppPurchase(string paymentSeq, long itemSeq, string purchaseToken, int storeCode)
	{
		if (SessionConditionIsBad())
			return;

		if (false == IsLogin)
		{
			FunDebug.Log("You should Login first.");
			return;
		}

		FunDebug.Log(string.Format("RequestInAppPurchase payment {0} item {1} store {2}", paymentSeq, itemSeq, storeCode));

		the_nine_messages_game.ReqInAppPurchase send_msg = new the_nine_messages_game.ReqInAppPurchase();
		send_msg.payment_seq = paymentSeq;
		send_msg.item_seq = itemSeq;
		send_msg.purchase_token = purchaseToken;
		send_msg.store_code = storeCode;

		RequestIFun request = new RequestIFun();
		request.m_objSend = send_msg;
		request.m_sendMsgType = MessageType.game_ReqInAppPurchase;
		request.m_recvMsgType = MessageType.game_ResInAppPurchase;
		request.RecvFun = RecvInAppPurchase;
		AddSend(request);
	}

	private void RecvInAppPurchase(RequestIFun reqIFun)
	{
		if (reqIFun.m_objRecv == null)
			return;

		the_nine_messages_game.ResInAppPurchase recv_msg = reqIFun.m_objRecv as the_nine_messages_game.ResInAppPurchase;
		FunDebug.Log("Received an ResInAppPurchase Result : {0}", recv_msg.result);

		if (recv_msg.result == E_PROTO_RESULT.OK)
			NativePlatformManager.GetClass().OnRunInappCharge(recv_msg.item_seq.ToString());
	}
	#endregion

	#region : Whisper
	/// <summary>
	/// A whisper to one user. The server hands it on; once it answers, the whisper is added to
	/// our own chat too.
	/// </summary>
	public void RequestDirectChatMessage(string receiverUid, string receiverNickname, string message, eChat_Message_Type messageType)
	{
		if (SessionConditionIsBad())
			return;

		if (false == IsLogin)
		{
			FunDebug.Log("You should Login first.");
			return;
		}

		the_nine_messages_game.ReqDirectChatMessage send_msg = new the_nine_messages_game.ReqDirectChatMessage();
		send_msg.receiver_uid = receiverUid;
		send_msg.receiver_nickname = receiverNickname;
		send_msg.message_id = System.Guid.NewGuid().ToString();
		send_msg.message = message;
		send_msg.type = (int)messageType;

		RequestIFun request = new RequestIFun();
		request.m_objSend = send_msg;
		request.m_sendMsgType = MessageType.game_ReqDirectChatMessage;
		request.m_recvMsgType = MessageType.game_ResDirectChatMessage;
		request.RecvFun = RecvDirectChatMessage;
		AddSend(request);
	}

	private void RecvDirectChatMessage(RequestIFun reqIFun)
	{
		if (reqIFun.m_objRecv == null)
			return;

		the_nine_messages_game.ResDirectChatMessage recv_msg = reqIFun.m_objRecv as the_nine_messages_game.ResDirectChatMessage;
		if (recv_msg.result != E_PROTO_RESULT.OK)
			return;

		the_nine_messages_game.ReqDirectChatMessage sent = reqIFun.m_objSend as the_nine_messages_game.ReqDirectChatMessage;
		Singleton<ChatManager>.Instance.AddMessage(Singleton<ChatManager>.Instance.Sender,
		                                           MainGameManager.GetClass().NetUserInfoMine.User.nickname,
		                                           sent.receiver_nickname,
		                                           sent.message_id,
		                                           sent.message,
		                                           (eChat_Message_Type)sent.type);
	}

	private void OnNotifyDirectChatMessage(string msg_type, object body)
	{
		FunDebug.Assert(body is FunMessage);
		FunMessage message = body as FunMessage;

		object recv_body = FunapiMessage.GetMessage(message, MessageType.game_NotifyDirectChatMessage);
		if (recv_body == null)
			return;

		the_nine_messages_game.NotifyDirectChatMessage recv_msg = recv_body as the_nine_messages_game.NotifyDirectChatMessage;

		string strMyNickname = string.Empty;
		if (MainGameManager.GetClass().NetUserInfoMine.User != null)
			strMyNickname = MainGameManager.GetClass().NetUserInfoMine.User.nickname;

		Singleton<ChatManager>.Instance.AddMessage(recv_msg.sender_uid,
		                                           recv_msg.sender_nickname,
		                                           strMyNickname,
		                                           recv_msg.message_id,
		                                           recv_msg.message,
		                                           (eChat_Message_Type)recv_msg.type);
	}
	#endregion

	#region : Real Time PVP
	/// <summary>
	/// A real-time PVP message (JSON text) for the room; nothing is answered, the room's members
	/// get it as NotifySyncPvpMessage.
	/// </summary>
	public void SendPvpMessage(string message)
	{
		if (SessionConditionIsBad())
			return;

		the_nine_messages_game_sync_pvp.ReqSyncPvpMessage send_msg = new the_nine_messages_game_sync_pvp.ReqSyncPvpMessage();
		send_msg.room_id = RealTimeBattleManager.GetClass() != null ? RealTimeBattleManager.GetClass().m_strRoomId : string.Empty;
		send_msg.message = message;

		RequestIFun request = new RequestIFun();
		request.m_objSend = send_msg;
		request.m_sendMsgType = MessageType.game_sync_pvp_ReqSyncPvpMessage;
		SendData(request);
	}

	/// <summary>
	/// A real-time PVP message of the room: our own ones come back to RecvDataSelf, the others'
	/// go to RecvData.
	/// </summary>
	private void OnNotifySyncPvpMessage(string msg_type, object body)
	{
		FunDebug.Assert(body is FunMessage);
		FunMessage message = body as FunMessage;

		object recv_body = FunapiMessage.GetMessage(message, MessageType.game_sync_pvp_NotifySyncPvpMessage);
		if (recv_body == null)
			return;

		the_nine_messages_game_sync_pvp.NotifySyncPvpMessage recv_msg = recv_body as the_nine_messages_game_sync_pvp.NotifySyncPvpMessage;

		if (RealTimeBattleManager.GetClass() == null)
			return;

		if (MainGameManager.GetClass().NetUserInfoMine.User != null
		    && recv_msg.sender_uid == MainGameManager.GetClass().NetUserInfoMine.User.uid)
			RealTimeBattleManager.GetClass().RecvDataSelf(recv_msg.message);
		else
			RealTimeBattleManager.GetClass().RecvData(recv_msg.message);
	}

	/// <summary>
	/// The match is over (uid is the user the result is sent for); nothing is answered.
	/// </summary>
	public void SendSyncPvpEnd(string uid)
	{
		if (SessionConditionIsBad())
			return;

		FunDebug.Log("SendSyncPvpEnd uid : " + uid);

		the_nine_messages_game_sync_pvp.ReqSyncPvpEnd send_msg = new the_nine_messages_game_sync_pvp.ReqSyncPvpEnd();
		send_msg.room_id = RealTimeBattleManager.GetClass() != null ? RealTimeBattleManager.GetClass().m_strRoomId : string.Empty;
		send_msg.uid = uid;

		RequestIFun request = new RequestIFun();
		request.m_objSend = send_msg;
		request.m_sendMsgType = MessageType.game_sync_pvp_ReqSyncPvpEnd;
		SendData(request);
	}

	/// <summary>
	/// Stops waiting for a match; nothing is answered.
	/// </summary>
	public void SendSyncPvpMatchCancel()
	{
		if (SessionConditionIsBad())
			return;

		FunDebug.Log("SendSyncPvpMatchCancel");

		RequestIFun request = new RequestIFun();
		request.m_objSend = new the_nine_messages_game_sync_pvp.ReqSyncPvpMatchCancel();
		request.m_sendMsgType = MessageType.game_sync_pvp_ReqSyncPvpMatchCancel;
		SendData(request);
	}

	/// <summary>
	/// After the transport came back during a match: joins the room again; nothing is answered.
	/// </summary>
	private void SendSyncPvpReconnect()
	{
		if (RealTimeBattleManager.GetClass() == null)
			return;

		FunDebug.Log("SendSyncPvpReconnect room : " + RealTimeBattleManager.GetClass().m_strRoomId);

		the_nine_messages_game_sync_pvp.ReqSyncPvpReconnect send_msg = new the_nine_messages_game_sync_pvp.ReqSyncPvpReconnect();
		send_msg.room_id = RealTimeBattleManager.GetClass().m_strRoomId;

		RequestIFun request = new RequestIFun();
		request.m_objSend = send_msg;
		request.m_sendMsgType = MessageType.game_sync_pvp_ReqSyncPvpReconnect;
		SendData(request);
	}
	#endregion
}
