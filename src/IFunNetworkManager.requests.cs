using System.Collections.Generic;
using UnityEngine;
using Fun;

using the_nine_define;
using the_nine_messages_result;
using the_nine_messages_game;
using the_nine_messages_game_quest;
using the_nine_messages_game_skill;
using the_nine_messages_game_stone_smash;
using the_nine_messages_game_sync_pvp;
using the_nine_messages_game_town;
using the_nine_messages_game_world_boss;
using funapi.network.fun_message;

/// <summary>
/// The requests of stages, town and open field, skills, quests, stone smash, world boss, purchase,
/// whisper and real-time PVP. A request with a reply goes through the send list (AddLoginSend); a
/// message that nothing answers (a position, a real-time PVP message) is sent at once (SendNow).
/// </summary>
public partial class IFunNetworkManager : Singleton<IFunNetworkManager>
{
	/// <summary>
	/// Queues a request for its reply, as the requests of the other parts do: nothing goes out
	/// before login. bIgnoreWhenDuplicated is AddSend's.
	/// </summary>
	private void AddLoginSend(object send_msg, MessageType sendMsgType, MessageType recvMsgType, DeleFuncIFun recvFunc, bool bIgnoreWhenDuplicated)
	{
		if (SessionConditionIsBad())
			return;

		if (false == IsLogin)
		{
			FunDebug.Log("You should Login first.");
			return;
		}

		RequestIFun request = new RequestIFun();
		request.m_objSend = send_msg;
		request.m_sendMsgType = sendMsgType;
		request.m_recvMsgType = recvMsgType;
		request.RecvFun = recvFunc;
		AddSend(request, bIgnoreWhenDuplicated);
	}

	/// <summary>
	/// Sends a message that nothing answers, past the send list.
	/// </summary>
	private void SendNow(object send_msg, MessageType sendMsgType)
	{
		RequestIFun request = new RequestIFun();
		request.m_objSend = send_msg;
		request.m_sendMsgType = sendMsgType;
		SendData(request);
	}

	#region : Stage
	public void RequestEnterStage(E_CHAPTER_LEVEL chapterLevel, int chapterNum, int stageTid, DeleFuncIFun recvFunc)
	{
		FunDebug.Log(string.Format("RequestEnterStage level {0} chapter {1} stage {2}", chapterLevel, chapterNum, stageTid));

		ReqEnterStage send_msg = new ReqEnterStage { chapter_level = chapterLevel, chapter_num = chapterNum, stage_tid = stageTid };
		AddLoginSend(send_msg, MessageType.game_ReqEnterStage, MessageType.game_ResEnterStage, recvFunc, true);
	}

	/// <summary>
	/// Reports the end of the stage: isClear false is a failed stage, with no stars.
	/// </summary>
	public void RequestClearStage(bool isClear, int starCount, DeleFuncIFun recvFunc)
	{
		FunDebug.Log(string.Format("RequestClearStage clear {0} star {1}", isClear, starCount));

		ReqClearStage send_msg = new ReqClearStage { is_clear = isClear, star_count = starCount };
		AddLoginSend(send_msg, MessageType.game_ReqClearStage, MessageType.game_ResClearStage, recvFunc, true);
	}

	/// <summary>
	/// Reports the end of a soul stone (sinsu) stage; the reply carries the soul stone.
	/// </summary>
	public void RequestClearSinsuStage(E_SOULSTONE_TYPE soulStoneType, int stageTid, bool isClear, DeleFuncIFun recvFunc)
	{
		FunDebug.Log(string.Format("RequestClearSinsuStage type {0} stage {1} clear {2}", soulStoneType, stageTid, isClear));

		ReqClearWeaponBlessingStage send_msg = new ReqClearWeaponBlessingStage { soulstone_type = soulStoneType, stage_tid = stageTid, is_clear = isClear };
		AddLoginSend(send_msg, MessageType.game_ReqClearWeaponBlessingStage, MessageType.game_ResClearWeaponBlessingStage, recvFunc, true);
	}

	/// <summary>
	/// Buys a revival in the content being played; the reply carries the money left.
	/// </summary>
	public void ReqRevival(E_CONTENT_TYPE contentType, DeleFuncIFun recvFunc)
	{
		AddLoginSend(new ReqRevival { content_type = contentType }, MessageType.game_ReqRevival, MessageType.game_ResRevival, recvFunc, true);
	}

	public void ReqeustTrainingStart(DeleFuncIFun recvFunc)
	{
		AddLoginSend(new ReqTrainingStart(), MessageType.game_ReqTrainingStart, MessageType.game_ResTrainingStart, recvFunc, true);
	}

	/// <summary>
	/// The selected character is reborn; the reply carries its new rebirth count and the money left.
	/// </summary>
	public void RequestRebirth(DeleFuncIFun recvFunc)
	{
		AddLoginSend(new ReqRebirth(), MessageType.game_ReqRebirth, MessageType.game_ResRebirth, recvFunc, true);
	}

	/// <summary>
	/// A killed monster counts for the hunting quests; nothing is answered.
	/// </summary>
	public void SendKillMonster(int monsterTid)
	{
		if (SessionConditionIsBad() || false == IsLogin)
			return;

		SendNow(new ReqKillMonster { monster_tid = monsterTid }, MessageType.game_quest_ReqKillMonster);
	}
	#endregion

	#region : Town & Open Field
	/// <summary>
	/// Enters the town; once the server answers, the town becomes the game's town and the lobby
	/// is loaded (m_lobbyStartSubType, which callers set, picks its first screen).
	/// </summary>
	public void SendEnterTown(int townTid)
	{
		FunDebug.Log("SendEnterTown town : " + townTid);

		AddLoginSend(new ReqEnterTown { town_tid = townTid }, MessageType.game_town_ReqEnterTown, MessageType.game_town_ResEnterTown, RecvEnterTown, true);
	}

	private void RecvEnterTown(RequestIFun reqIFun)
	{
		ResEnterTown recv_msg = reqIFun.m_objRecv as ResEnterTown;
		if (recv_msg == null || recv_msg.result != E_PROTO_RESULT.OK)
			return;

		if (recv_msg.town != null)
			MainGameManager.GetClass().SetTown(recv_msg.town);

		m_nowGameSessionType = E_NINE_NET_SESSION_TYPE.TOWN;
		MainGameManager.GetClass().RunSceneChaneForCreateFade(E_SCENE_TYPE.LOBBY, "Lobby");
	}

	/// <summary>
	/// The character's position in the town, for the other players there; nothing is answered.
	/// </summary>
	public void SendTownMove(Vector3 pos)
	{
		if (SessionConditionIsBad() || false == IsLogin)
			return;

		SendNow(new ReqTownMove { x = pos.x, y = pos.y, z = pos.z }, MessageType.game_town_ReqTownMove);
	}

	/// <summary>
	/// Enters an open field group of the current town; once the server answers, the open field
	/// (a battle scene) is loaded.
	/// </summary>
	public void SendEnterOpenField(int openFieldGroupTid)
	{
		FunDebug.Log("SendEnterOpenField group : " + openFieldGroupTid);

		ReqEnterOpenField send_msg = new ReqEnterOpenField { open_field_group_tid = openFieldGroupTid };
		AddLoginSend(send_msg, MessageType.game_town_ReqEnterOpenField, MessageType.game_town_ResEnterOpenField, RecvEnterOpenField, true);
	}

	/// <summary>
	/// Enters another town and one of its open field groups in one request; once the server
	/// answers, that town is the game's town and the open field is loaded.
	/// </summary>
	public void SendEnterTownAndEnterOpenField(int townTid, int openFieldGroupTid)
	{
		FunDebug.Log(string.Format("SendEnterTownAndEnterOpenField town : {0} group : {1}", townTid, openFieldGroupTid));

		ReqEnterTownAndEnterOpenField send_msg = new ReqEnterTownAndEnterOpenField { town_tid = townTid, open_field_group_tid = openFieldGroupTid };
		AddLoginSend(send_msg, MessageType.game_town_ReqEnterTownAndEnterOpenField, MessageType.game_town_ResEnterTownAndEnterOpenField, RecvEnterOpenField, true);
	}

	/// <summary>
	/// The reply to entering an open field, with or without a town; a town it carries becomes the
	/// game's town.
	/// </summary>
	private void RecvEnterOpenField(RequestIFun reqIFun)
	{
		ResEnterTownAndEnterOpenField recv_town = reqIFun.m_objRecv as ResEnterTownAndEnterOpenField;
		E_PROTO_RESULT result = recv_town != null ? recv_town.result : ((ResEnterOpenField)reqIFun.m_objRecv).result;
		if (result != E_PROTO_RESULT.OK)
			return;

		if (recv_town != null && recv_town.town != null)
			MainGameManager.GetClass().SetTown(recv_town.town);

		m_nowGameSessionType = E_NINE_NET_SESSION_TYPE.OPEN_FIELD;
		MainGameManager.GetClass().RunSceneChaneForCreateFade(E_SCENE_TYPE.OPEN_FIELD, "BattleSceneBase");
	}

	/// <summary>
	/// Leaves the open field; once the server answers, the character's town is entered again.
	/// </summary>
	public void SendLeaveOpenField()
	{
		AddLoginSend(new ReqLeaveOpenField(), MessageType.game_town_ReqLeaveOpenField, MessageType.game_town_ResLeaveOpenField, RecvLeaveToTown, true);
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
		if (SessionConditionIsBad() || false == IsLogin)
			return;

		SendNow(new ReqOpenFieldMove { x = pos.x, y = pos.y, z = pos.z }, MessageType.game_town_ReqOpenFieldMove);
	}

	public void SendOpenTreasureBox(int townTid, int key, int boxTid, DeleFuncIFun recvFunc)
	{
		FunDebug.Log(string.Format("SendOpenTreasureBox town : {0} key : {1} box : {2}", townTid, key, boxTid));

		ReqOpenTreasureBox send_msg = new ReqOpenTreasureBox { town_tid = townTid, key = key, box_tid = boxTid };
		AddLoginSend(send_msg, MessageType.game_town_ReqOpenTreasureBox, MessageType.game_town_ResOpenTreasureBox, recvFunc, true);
	}
	#endregion

	#region : Skill
	public void ReqUpgradeSkillBook(List<string> materialSkillBookUids, string skillBookUid, DeleFuncIFun recvFunc)
	{
		ReqUpgradeSkillBook send_msg = new ReqUpgradeSkillBook { skillbook_uid = skillBookUid };
		// AddRange throws on a null list.
		send_msg.material_skillbook_uid.AddRange(materialSkillBookUids);
		AddLoginSend(send_msg, MessageType.game_skill_ReqUpgradeSkillBook, MessageType.game_skill_ResUpgradeSkillBook, recvFunc, true);
	}

	public void ReqEquipSkillbook(int skillTid, string skillBookUid, int slotIndex, DeleFuncIFun recvFunc)
	{
		ReqEquipSkillbook send_msg = new ReqEquipSkillbook { skill_tid = skillTid, skillbook_uid = skillBookUid, slot_index = slotIndex };
		AddLoginSend(send_msg, MessageType.game_skill_ReqEquipSkillbook, MessageType.game_skill_ResEquipSkillbook, recvFunc, true);
	}

	public void ReqUnEquipSkillbook(int skillTid, string skillBookUid, int slotIndex, DeleFuncIFun recvFunc)
	{
		ReqUnEquipSkillbook send_msg = new ReqUnEquipSkillbook { skill_tid = skillTid, skillbook_uid = skillBookUid, slot_index = slotIndex };
		AddLoginSend(send_msg, MessageType.game_skill_ReqUnEquipSkillbook, MessageType.game_skill_ResUnEquipSkillbook, recvFunc, true);
	}

	/// <summary>
	/// Lets the server fill the preset's skill slots; the reply carries the presets.
	/// </summary>
	public void RequestAutoEquipSkill(E_SKILL_PRESET_TYPE presetType, DeleFuncIFun recvFunc)
	{
		ReqAutoEquipSkill send_msg = new ReqAutoEquipSkill { preset_type = presetType };
		AddLoginSend(send_msg, MessageType.game_skill_ReqAutoEquipSkill, MessageType.game_skill_ResAutoEquipSkill, recvFunc, true);
	}

	/// <summary>
	/// Saves the preset entries that changed.
	/// </summary>
	public void RequestSaveSkillPreset(List<MapSkillPresetEntry> changePresetEntries, DeleFuncIFun recvFunc)
	{
		ReqSaveSkillPreset send_msg = new ReqSaveSkillPreset();
		send_msg.map_skill_preset.AddRange(changePresetEntries);
		AddLoginSend(send_msg, MessageType.game_skill_ReqSaveSkillPreset, MessageType.game_skill_ResSaveSkillPreset, recvFunc, true);
	}
	#endregion

	#region : Quest
	public void RequestQuestAccept(E_QUEST_TYPE questType, int questTid, int npcTid, DeleFuncIFun recvFunc)
	{
		FunDebug.Log(string.Format("RequestQuestAccept type {0} quest {1} npc {2}", questType, questTid, npcTid));

		ReqQuestAccept send_msg = new ReqQuestAccept { quest_type = questType, quest_tid = questTid, npc_tid = npcTid };
		AddLoginSend(send_msg, MessageType.game_quest_ReqQuestAccept, MessageType.game_quest_ResQuestAccept, recvFunc, false);
	}

	public void RequestQuestCompleted(E_QUEST_TYPE questType, int questTid, DeleFuncIFun recvFunc)
	{
		FunDebug.Log(string.Format("RequestQuestCompleted type {0} quest {1}", questType, questTid));

		ReqQuestCompleted send_msg = new ReqQuestCompleted { quest_type = questType, quest_tid = questTid };
		AddLoginSend(send_msg, MessageType.game_quest_ReqQuestCompleted, MessageType.game_quest_ResQuestCompleted, recvFunc, false);
	}
	#endregion

	#region : Stone Smash
	/// <summary>
	/// Starts a stone smash; once the server agrees, the stone smash scene is loaded.
	/// </summary>
	public void RequestStartStoneSmash()
	{
		AddLoginSend(new ReqStartStoneSmash(), MessageType.game_stone_smash_ReqStartStoneSmash, MessageType.game_stone_smash_ResStartStoneSmash, RecvStartStoneSmash, true);
	}

	private void RecvStartStoneSmash(RequestIFun reqIFun)
	{
		ResStartStoneSmash recv_msg = reqIFun.m_objRecv as ResStartStoneSmash;
		if (recv_msg != null && recv_msg.result == E_PROTO_RESULT.OK)
			MainGameManager.GetClass().RunSceneChaneForCreateFade(E_SCENE_TYPE.STONESMASH, "StoneSmash");
	}

	/// <summary>
	/// One turn's damage to the stone; bExit marks the turn the player leaves on.
	/// </summary>
	public void RequestSendStoneSmashDamage(long damage, bool bExit, DeleFuncIFun recvFunc)
	{
		FunDebug.Log(string.Format("RequestSendStoneSmashDamage damage {0} exit {1}", damage, bExit));

		ReqSendStoneSmashDamage send_msg = new ReqSendStoneSmashDamage { damage = damage, is_exit = bExit };
		AddLoginSend(send_msg, MessageType.game_stone_smash_ReqSendStoneSmashDamage, MessageType.game_stone_smash_ResSendStoneSmashDamage, recvFunc, false);
	}

	public void RequestEndStoneSmash(DeleFuncIFun recvFunc)
	{
		AddLoginSend(new ReqEndStoneSmash(), MessageType.game_stone_smash_ReqEndStoneSmash, MessageType.game_stone_smash_ResEndStoneSmash, recvFunc, true);
	}

	public void RequestGetStoneSmashRankList(DeleFuncIFun recvFunc)
	{
		AddLoginSend(new ReqGetStoneSmashRankList(), MessageType.game_stone_smash_ReqGetStoneSmashRankList, MessageType.game_stone_smash_ResGetStoneSmashRankList, recvFunc, false);
	}

	public void RequestGetStoneSmashReward(DeleFuncIFun recvFunc)
	{
		AddLoginSend(new ReqGetStoneSmashReward(), MessageType.game_stone_smash_ReqGetStoneSmashReward, MessageType.game_stone_smash_ResGetStoneSmashReward, recvFunc, true);
	}
	#endregion

	#region : World Boss
	public void RequestWorldBossInfo(int stageTid, DeleFuncIFun recvFunc)
	{
		AddLoginSend(new ReqWorldBossInfo { stage_tid = stageTid }, MessageType.game_world_boss_ReqWorldBossInfo, MessageType.game_world_boss_ResWorldBossInfo, recvFunc, false);
	}

	/// <summary>
	/// Leaves the world boss raid; once the server answers, the character's town is entered again.
	/// </summary>
	public void RequestLeaveWorldBoss()
	{
		AddLoginSend(new ReqLeaveWorldBoss(), MessageType.game_world_boss_ReqLeaveWorldBoss, MessageType.game_world_boss_ResLeaveWorldBoss, RecvLeaveToTown, true);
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
		FunDebug.Log(string.Format("RequestInAppPurchase payment {0} item {1} store {2}", paymentSeq, itemSeq, storeCode));

		ReqInAppPurchase send_msg = new ReqInAppPurchase { payment_seq = paymentSeq, item_seq = itemSeq, purchase_token = purchaseToken, store_code = storeCode };
		AddLoginSend(send_msg, MessageType.game_ReqInAppPurchase, MessageType.game_ResInAppPurchase, RecvInAppPurchase, false);
	}

	private void RecvInAppPurchase(RequestIFun reqIFun)
	{
		ResInAppPurchase recv_msg = reqIFun.m_objRecv as ResInAppPurchase;
		if (recv_msg != null && recv_msg.result == E_PROTO_RESULT.OK)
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
		ReqDirectChatMessage send_msg = new ReqDirectChatMessage();
		send_msg.receiver_uid = receiverUid;
		send_msg.receiver_nickname = receiverNickname;
		send_msg.message_id = System.Guid.NewGuid().ToString();
		send_msg.message = message;
		send_msg.type = (int)messageType;
		AddLoginSend(send_msg, MessageType.game_ReqDirectChatMessage, MessageType.game_ResDirectChatMessage, RecvDirectChatMessage, false);
	}

	private void RecvDirectChatMessage(RequestIFun reqIFun)
	{
		ResDirectChatMessage recv_msg = reqIFun.m_objRecv as ResDirectChatMessage;
		if (recv_msg == null || recv_msg.result != E_PROTO_RESULT.OK)
			return;

		ReqDirectChatMessage sent = reqIFun.m_objSend as ReqDirectChatMessage;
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

		NotifyDirectChatMessage recv_msg = FunapiMessage.GetMessage(body as FunMessage, MessageType.game_NotifyDirectChatMessage) as NotifyDirectChatMessage;
		if (recv_msg == null)
			return;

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
	/// The room of the match being played; empty when there is none.
	/// </summary>
	private string SyncPvpRoomId
	{
		get { return RealTimeBattleManager.GetClass() != null ? RealTimeBattleManager.GetClass().m_strRoomId : string.Empty; }
	}

	/// <summary>
	/// A real-time PVP message (JSON text) for the room; nothing is answered, the room's members
	/// get it as NotifySyncPvpMessage.
	/// </summary>
	public void SendPvpMessage(string message)
	{
		if (SessionConditionIsBad())
			return;

		SendNow(new ReqSyncPvpMessage { room_id = SyncPvpRoomId, message = message }, MessageType.game_sync_pvp_ReqSyncPvpMessage);
	}

	/// <summary>
	/// A real-time PVP message of the room: our own ones come back to RecvDataSelf, the others'
	/// go to RecvData.
	/// </summary>
	private void OnNotifySyncPvpMessage(string msg_type, object body)
	{
		FunDebug.Assert(body is FunMessage);

		NotifySyncPvpMessage recv_msg = FunapiMessage.GetMessage(body as FunMessage, MessageType.game_sync_pvp_NotifySyncPvpMessage) as NotifySyncPvpMessage;
		if (recv_msg == null || RealTimeBattleManager.GetClass() == null)
			return;

		if (MainGameManager.GetClass().NetUserInfoMine.User != null
		    && recv_msg.sender_uid == MainGameManager.GetClass().NetUserInfoMine.User.uid)
			RealTimeBattleManager.GetClass().RecvDataSelf(recv_msg.message);
		else
			RealTimeBattleManager.GetClass().RecvData(recv_msg.message);
	}

	/// <summary>
	/// The match is over (uid: its winner); the server tells the room NotifySyncPvpEnd.
	/// </summary>
	public void SendSyncPvpEnd(string uid)
	{
		if (SessionConditionIsBad())
			return;

		FunDebug.Log("SendSyncPvpEnd uid : " + uid);

		SendNow(new ReqSyncPvpEnd { room_id = SyncPvpRoomId, uid = uid }, MessageType.game_sync_pvp_ReqSyncPvpEnd);
	}

	/// <summary>
	/// The match is over: the player's record and reward, then the battle screen shows the end.
	/// </summary>
	private void OnNotifySyncPvpEnd(string msg_type, object body)
	{
		NotifySyncPvpEnd recv_msg = FunapiMessage.GetMessage(body as FunMessage, MessageType.game_sync_pvp_NotifySyncPvpEnd) as NotifySyncPvpEnd;
		if (recv_msg == null || RealTimeBattleManager.GetClass() == null || !RealTimeBattleManager.GetClass().CheckBattleUserInfo())
			return;

		RealTimeBattleManager.GetClass().m_myPvpRankInfo = recv_msg.rank;
		MainGameManager.GetClass().UpdateMoneyList(recv_msg.moneys);

		if (BattleSceneUIManager.GetClass() != null && BattleSceneUIManager.GetClass().m_realTimePvpBattleUIController != null)
			BattleSceneUIManager.GetClass().m_realTimePvpBattleUIController.ShowResult(recv_msg.win_uid, recv_msg.rank, recv_msg.rewards);
	}

	/// <summary>
	/// Waits for a match; nothing is answered until the server has paired the player
	/// (NotifySyncPvpEnterRoom).
	/// </summary>
	public void SendSyncPvpMatch()
	{
		if (SessionConditionIsBad())
			return;

		FunDebug.Log("SendSyncPvpMatch");

		SendNow(new ReqSyncPvpMatch(), MessageType.game_sync_pvp_ReqSyncPvpMatch);
	}

	/// <summary>
	/// The match is made: the room's two fighters go to the battle manager (the player's own entry
	/// being the player's own info) and the wait screen shows them.
	/// </summary>
	private void OnNotifySyncPvpEnterRoom(string msg_type, object body)
	{
		NotifySyncPvpEnterRoom recv_msg = FunapiMessage.GetMessage(body as FunMessage, MessageType.game_sync_pvp_NotifySyncPvpEnterRoom) as NotifySyncPvpEnterRoom;
		if (recv_msg == null || PvpRealTimeLobbyController.GetClass() == null)
			return;

		RealTimeBattleManager battle = RealTimeBattleManager.GetClass();
		battle.ResetUserData();
		battle.m_strRoomId = recv_msg.room_id;

		NetUserInfo mine = MainGameManager.GetClass().NetUserInfoMine;
		foreach (PbufSyncPvpUser user in recv_msg.users)
		{
			RealTimeUserInfo info = new RealTimeUserInfo();
			info.m_userInfo = user.user.uid == mine.User.uid ? mine : new NetUserInfo { User = user.user, Inven = user.inven };
			info.m_bMaster = user.master;
			battle.AddRealTimeBattleUserInfo(info);
		}

		PvpRealTimeLobbyController.GetClass().SetState(E_REAL_TIME_PVP_LOBBY_STATE.ENTER_ROOM);
	}

	private void OnNotifySyncPvpCountDown(string msg_type, object body)
	{
		NotifySyncPvpCountDown recv_msg = FunapiMessage.GetMessage(body as FunMessage, MessageType.game_sync_pvp_NotifySyncPvpCountDown) as NotifySyncPvpCountDown;
		if (recv_msg == null || PvpRealTimeLobbyController.GetClass() == null)
			return;

		PvpRealTimeLobbyController.GetClass().m_battleWait.CountDownForBattle(recv_msg.countdown);
	}

	/// <summary>
	/// The wait ended without a match: the wait screen closes.
	/// </summary>
	private void OnNotifySyncPvpMatchCancel(string msg_type, object body)
	{
		if (PvpRealTimeLobbyController.GetClass() != null)
			PvpRealTimeLobbyController.GetClass().SetState(E_REAL_TIME_PVP_LOBBY_STATE.STAND);
	}

	/// <summary>
	/// Stops waiting for a match; nothing is answered.
	/// </summary>
	public void SendSyncPvpMatchCancel()
	{
		if (SessionConditionIsBad())
			return;

		FunDebug.Log("SendSyncPvpMatchCancel");

		SendNow(new ReqSyncPvpMatchCancel(), MessageType.game_sync_pvp_ReqSyncPvpMatchCancel);
	}

	/// <summary>
	/// After the transport came back during a match: joins the room again; nothing is answered.
	/// </summary>
	private void SendSyncPvpReconnect()
	{
		if (RealTimeBattleManager.GetClass() == null)
			return;

		FunDebug.Log("SendSyncPvpReconnect room : " + SyncPvpRoomId);

		SendNow(new ReqSyncPvpReconnect { room_id = SyncPvpRoomId }, MessageType.game_sync_pvp_ReqSyncPvpReconnect);
	}
	#endregion
}
