/*
 * Builds request messages for guild, item, shop, account, login, mail and market operations, hands
 * each one to AddSend, and handles three server notifications. Every request method follows the
 * same path. It stops silently when SessionConditionIsBad is true, fills a typed message, wraps it
 * in a RequestIFun that pairs the send type with the expected response type and the caller's
 * DeleFuncIFun, then queues it with AddSend. The response callback receives that same RequestIFun,
 * as OnRecvWithdrawMemberShip shows by reading m_objRecv. The notify handlers take a FunMessage
 * body, extract the typed payload with FunapiMessage.GetMessage, and update MainGameManager,
 * ChatManager or the popup system. The shared state touched here is IsLogin, which the logout and
 * nickname requests read and the kickout handler clears.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using Fun;
using funapi;
using funapi.network.fun_message;

/// <summary>
/// FunMessage시스템을 사용하는 프로토콜을 구현한 매니져 스크립트 입니다.
/// Network가 Singleton처리가 되어있기 떄문에 따로 Bundle의 GameObject에 Attach되지 않도록 합니다.
/// 같은 구문을 여러 종류의 Message Type으로 지정해 처리할 수 있기 때문에 오동작이 발생하지 않도록 잘 확인해야 합니다.
/// </summary>
public partial class IFunNetworkManager : Singleton<IFunNetworkManager>
{
	#region Guild Request & Receive Function.
	/// <summary>
	/// Sends the new guild name as change_name. The outcome reaches the caller only through
	/// recvFunc, once the paired response type comes back.
	/// </summary>
	public void RequestChangeGuildName (string strNewGuildName, DeleFuncIFun recvFunc)
	{
		// When the session is unusable the method returns without queuing anything, so recvFunc is
		// never called and callers must not wait on a callback. Every request below repeats this
		// guard.
		if (SessionConditionIsBad ()) {
			return;
		}

		Fun.FunDebug.Log ("RequestChangeGuildName.");
		the_nine_messages_game_guild.ReqChangeGuildName req = new the_nine_messages_game_guild.ReqChangeGuildName ();
		req.change_name = strNewGuildName;

		// The RequestIFun carries the outgoing message, the message type to send it as, the
		// response type to match and the callback. All four are set before AddSend queues it.
		RequestIFun send_req = new RequestIFun ();

		send_req.m_objSend = req;
		send_req.m_sendMsgType = Fun.MessageType.game_guild_ReqChangeGuildName; // 1633
		
		send_req.m_recvMsgType = Fun.MessageType.game_guild_ResChangeGuildName; // 1634
		send_req.RecvFun = recvFunc;
		
		// Uses the one-argument AddSend form, like most requests here; some others pass an
		// explicit true or false as a second argument.
		AddSend (send_req);
	}

	/// <summary>
	/// Sends only the bOpen flag, as the open field.
	/// </summary>
	public void RequestChangeGuildOpen (bool bOpen, DeleFuncIFun recvFunc)
	{
		if (SessionConditionIsBad ()) {
			return;
		}

		Fun.FunDebug.Log ("RequestChangeGuildOpen.");
		the_nine_messages_game_guild.ReqChangeGuildOpen req = new the_nine_messages_game_guild.ReqChangeGuildOpen ();
		req.open = bOpen;
		
		RequestIFun send_req = new RequestIFun ();
		
		send_req.m_objSend = req;
		send_req.m_sendMsgType = Fun.MessageType.game_guild_ReqChangeGuildOpen; // 1635
		
		send_req.m_recvMsgType = Fun.MessageType.game_guild_ResChangeGuildOpen; // 1636
		send_req.RecvFun = recvFunc;
		
		AddSend (send_req);
	}

	/// <summary>
	/// Sends the chosen E_GUILD_JOIN_TYPE value unchanged as join_type.
	/// </summary>
	public void RequestChangeGuildJoingType (the_nine_define.E_GUILD_JOIN_TYPE joinType, DeleFuncIFun recvFunc)
	{
		if (SessionConditionIsBad ()) {
			return;
		}
		
		Fun.FunDebug.Log ("RequestChangeGuildOpen.");
		the_nine_messages_game_guild.ReqChangeGuildJoinType req = new the_nine_messages_game_guild.ReqChangeGuildJoinType ();
		req.join_type = joinType;
		
		RequestIFun send_req = new RequestIFun ();
		
		send_req.m_objSend = req;
		send_req.m_sendMsgType = Fun.MessageType.game_guild_ReqChangeGuildJoinType; // 1637
		
		send_req.m_recvMsgType = Fun.MessageType.game_guild_ResChangeGuildJoinType; // 1638
		send_req.RecvFun = recvFunc;
		
		AddSend (send_req);
	}

	public void RequestGuildDisband (DeleFuncIFun recvFunc)
	{
		if (SessionConditionIsBad ()) {
			return;
		}

		Fun.FunDebug.Log ("RequestGuildDisband.");
		// The disband request carries no fields, so no guild or user identifier is sent from this
		// method.
		the_nine_messages_game_guild.ReqGuildDisband req = new the_nine_messages_game_guild.ReqGuildDisband ();
		
		RequestIFun send_req = new RequestIFun ();
		
		send_req.m_objSend = req;
		send_req.m_sendMsgType = Fun.MessageType.game_guild_ReqGuildDisband; // 1639
		
		send_req.m_recvMsgType = Fun.MessageType.game_guild_ResGuildDisband; // 1640
		send_req.RecvFun = recvFunc;
		
		AddSend (send_req);
	}

	/// <summary>
	/// 길드 정보.
	/// </summary>
	public void RequestGuildInfo (DeleFuncIFun recvFunc)
	{
		if (SessionConditionIsBad ()) {
			return;
		}

		Fun.FunDebug.Log ("RequestGuildInfo.");
		// Like the disband request, the guild info message has no fields set; everything the
		// caller needs comes back in the response handed to recvFunc.
		the_nine_messages_game_guild.ReqGuildInfo req = new the_nine_messages_game_guild.ReqGuildInfo ();
		
		RequestIFun send_req = new RequestIFun ();
		
		send_req.m_objSend = req;
		send_req.m_sendMsgType = Fun.MessageType.game_guild_ReqGuildInfo; // 1641
		
		send_req.m_recvMsgType = Fun.MessageType.game_guild_ResGuildInfo; // 1642
		send_req.RecvFun = recvFunc;
		
		AddSend (send_req);
	}

	#region Guild awaiter.

	/// <summary>
	/// Requests the awaiter list with an empty message; the list itself arrives in the paired
	/// response given to recvFunc.
	/// </summary>
	public void RequestGuildAwaiterList (DeleFuncIFun recvFunc)
	{
		if (SessionConditionIsBad ()) {
			return;
		}

		Fun.FunDebug.Log ("RequestGuildAwaiterList.");
		the_nine_messages_game_guild.ReqGuildAwaiterList req = new the_nine_messages_game_guild.ReqGuildAwaiterList ();
		
		RequestIFun send_req = new RequestIFun ();
		
		send_req.m_objSend = req;
		send_req.m_sendMsgType = Fun.MessageType.game_guild_ReqGuildAwaiterList; // 1643
		
		send_req.m_recvMsgType = Fun.MessageType.game_guild_ResGuildAwaiterList; // 1644
		send_req.RecvFun = recvFunc;
		
		AddSend (send_req);
	}

	#endregion

	public void RequestChangeGuildNotice (string notice, DeleFuncIFun recvFunc)
	{
		if (SessionConditionIsBad ()) {
			return;
		}
		
		Fun.FunDebug.Log ("RequestGuildAwaiterList.");
		the_nine_messages_game_guild.ReqChangeGuildNotice req = new the_nine_messages_game_guild.ReqChangeGuildNotice ();
		// The notice text is sent as change_notice with no length, empty or null check on this
		// side.
		req.change_notice = notice;
		
		RequestIFun send_req = new RequestIFun ();
		
		send_req.m_objSend = req;
		send_req.m_sendMsgType = Fun.MessageType.game_guild_ReqChangeGuildNotice; // 1645
		
		send_req.m_recvMsgType = Fun.MessageType.game_guild_ResChangeGuildNotice; // 1646
		send_req.RecvFun = recvFunc;
		
		AddSend (send_req);
	}


	/// <summary>
	/// Handles the guild point notification and forwards its point value to
	/// MainGameManager.UpdateMoney. Unlike the other notify handlers here it is public, and it
	/// sends nothing back.
	/// </summary>
	public void OnNotifyChangeGuildPoint (string msg_type, object body)
	{
		// The Assert states that body must be a FunMessage; the as-cast that follows yields null
		// instead of throwing if it is not.
		Fun.FunDebug.Assert (body is FunMessage);
		FunMessage recv_msg = body as FunMessage;
		
		// GetMessage extracts the payload for the given message type. A null result makes the
		// handler return without touching money.
		object notifyChangeGuildPoint = FunapiMessage.GetMessage (recv_msg, Fun.MessageType.game_guild_NotifyChangeGuildPoint); // 1675
		
		if (notifyChangeGuildPoint == null)
			return;
		
		the_nine_messages_game_guild.NotifyChangeGuildPoint notifyMsg = notifyChangeGuildPoint as the_nine_messages_game_guild.NotifyChangeGuildPoint;
		
		// The point value is passed straight through, so the money update uses whatever number the
		// server sent.
		MainGameManager.GetClass ().UpdateMoney (notifyMsg.point);
	}
	#endregion Guild Request & Notify Function

	#region Item Request & Receive Function
	
	//장착
	public void RequestEquipItem (string uid, DeleFuncIFun recvFunc)
	{
		if (SessionConditionIsBad ()) {
			return;
		}

		the_nine_messages_game_item.ReqEquipItem sendReq = new the_nine_messages_game_item.ReqEquipItem ();
		// The equip request identifies the item by its uid alone.
		sendReq.equip_item_uid = uid;
		
		RequestIFun ifun = new RequestIFun ();
		
		ifun.m_objSend = sendReq;
		ifun.m_sendMsgType = Fun.MessageType.game_item_ReqEquipItem;
		
		ifun.m_recvMsgType = Fun.MessageType.game_item_ResEquipItem;
		ifun.RecvFun = recvFunc;
		
		// Passes false as the second AddSend argument, unlike the unequip request below, which
		// uses the one-argument form.
		AddSend (ifun, false);
	}
	
	//장착 해제
	public void RequestUnEquipItem (string uid, DeleFuncIFun recvFunc)
	{
		if (SessionConditionIsBad ()) {
			return;
		}

		the_nine_messages_game_item.ReqUnEquipItem sendReq = new the_nine_messages_game_item.ReqUnEquipItem ();
		sendReq.equip_item_uid = uid;
		
		RequestIFun ifun = new RequestIFun ();
		
		ifun.m_objSend = sendReq;
		ifun.m_sendMsgType = Fun.MessageType.game_item_ReqUnEquipItem;
		
		ifun.m_recvMsgType = Fun.MessageType.game_item_ResUnEquipItem;
		ifun.RecvFun = recvFunc;
		
		AddSend (ifun);
	}
	
	//보석 장착
	public void RequestEquipJewelItem (string targetItemUid, int slotIndex, string jewelUid, DeleFuncIFun recvFunc)
	{
		if (SessionConditionIsBad ()) {
			return;
		}

		FunDebug.Log ("####RequestEquipJewelItem Start!!!!");
		FunDebug.Log (string.Format ("TargetItem {0}  slotIndex {1} jewelUid {2} ", targetItemUid, slotIndex, jewelUid));
		FunDebug.Log ("####RequestEquipJewelItem End!!!!");
		
		// The target equipment is named by uid and slotIndex, and the jewel to insert by jewelUid.
		// slotIndex is sent as given, with no range check here.
		the_nine_messages_game_item.ReqEquipJewelItem sendReq = new the_nine_messages_game_item.ReqEquipJewelItem ();
		sendReq.equip_item_uid = targetItemUid;
		sendReq.equip_item_slot = slotIndex;
		sendReq.jewel_item_uid = jewelUid;
		
		RequestIFun ifun = new RequestIFun ();
		
		ifun.m_objSend = sendReq;
		ifun.m_sendMsgType = Fun.MessageType.game_item_ReqEquipJewelItem;
		
		ifun.m_recvMsgType = Fun.MessageType.game_item_ResEquipJewelItem;
		ifun.RecvFun = recvFunc;
		
		AddSend (ifun);
	}
	
	//보석 탈착
	
	public void RequestUnEquipJewelItem (int slotIndex, string equipItemUid, DeleFuncIFun recvFunc)
	{
		if (SessionConditionIsBad ()) {
			return;
		}

		FunDebug.Log ("####RequestUnEquipJewelItem Start!!!!");
		FunDebug.Log (string.Format ("slotIndex {0} equipItemUid {1} ", slotIndex, equipItemUid));
		FunDebug.Log ("####RequestUnEquipJewelItem End!!!!");
		
		// Removal names only the slot and the equipment uid; the jewel sitting in that slot is not
		// identified in the message.
		the_nine_messages_game_item.ReqUnEquipJewelItem sendReq = new the_nine_messages_game_item.ReqUnEquipJewelItem ();
		sendReq.equip_item_slot = slotIndex;
		sendReq.equip_item_uid = equipItemUid;
		
		RequestIFun ifun = new RequestIFun ();
		
		ifun.m_objSend = sendReq;
		ifun.m_sendMsgType = Fun.MessageType.game_item_ReqUnEquipJewelItem;
		
		ifun.m_recvMsgType = Fun.MessageType.game_item_ResUnEquipJewelItem;
		ifun.RecvFun = recvFunc;
		
		AddSend (ifun);
	}
	
	//보석 합성
	public void RequestComposeJewelItem (List<string> materialItemUids, DeleFuncIFun recvFunc)
	{
		if (SessionConditionIsBad ()) {
			return;
		}

		the_nine_messages_game_item.ReqComposeJewelItem sendReq = new the_nine_messages_game_item.ReqComposeJewelItem ();
		
		// The uids are appended to the list owned by the message rather than replacing it. A null
		// materialItemUids makes AddRange throw ArgumentNullException, while an empty list sends
		// an empty material list.
		List<string> materials = sendReq.material_item_uid;
		materials.AddRange (materialItemUids);
		
		RequestIFun ifun = new RequestIFun ();
		
		ifun.m_objSend = sendReq;
		ifun.m_sendMsgType = Fun.MessageType.game_item_ReqComposeJewelItem;
		
		ifun.m_recvMsgType = Fun.MessageType.game_item_ResComposeJewelItem;
		ifun.RecvFun = recvFunc;
		
		AddSend (ifun);
	}
	
	//보석 승급
	public void RequestUpgradeJewelItem (string jewelItemUid, DeleFuncIFun recvFunc)
	{
		if (SessionConditionIsBad ()) {
			return;
		}

		// Upgrades a single jewel, identified by jewelItemUid.
		the_nine_messages_game_item.ReqUpgradeJewelItem sendReq = new the_nine_messages_game_item.ReqUpgradeJewelItem ();
		sendReq.jewel_item_uid = jewelItemUid;
		
		RequestIFun ifun = new RequestIFun ();
		
		ifun.m_objSend = sendReq;
		ifun.m_sendMsgType = Fun.MessageType.game_item_ReqUpgradeJewelItem;
		
		ifun.m_recvMsgType = Fun.MessageType.game_item_ResUpgradeJewelItem;
		ifun.RecvFun = recvFunc;
		
		AddSend (ifun);
	}
	
	//보석 팔기
	public void RequestSellJewelItem (List<string> jewelItemUids, DeleFuncIFun recvFunc)
	{
		if (SessionConditionIsBad ()) {
			return;
		}

		the_nine_messages_game_item.ReqSellJewelItem sendReq = new the_nine_messages_game_item.ReqSellJewelItem ();
		
		// Appends every uid to sell_item_uid in caller order. Duplicates are not removed, so a uid
		// listed twice is sent twice.
		List<string> sellJewelItemUid = sendReq.sell_item_uid;
		sellJewelItemUid.AddRange (jewelItemUids);
		
		RequestIFun ifun = new RequestIFun ();
		
		ifun.m_objSend = sendReq;
		ifun.m_sendMsgType = Fun.MessageType.game_item_ReqSellJewelItem;
		
		ifun.m_recvMsgType = Fun.MessageType.game_item_ResSellJewelItem;
		ifun.RecvFun = recvFunc;
		
		AddSend (ifun);
	}
	
	//장비 팔기
	public void RequestSellEquipItem (List<string> equipItemUids, DeleFuncIFun recvFunc)
	{
		if (SessionConditionIsBad ()) {
			return;
		}

		the_nine_messages_game_item.ReqSellEquipItem sendReq = new the_nine_messages_game_item.ReqSellEquipItem ();
		
		// Follows the same pattern as the jewel sale: all equipment uids go into the sell_item_uid
		// list of one request.
		List<string> sellEquipItemUid = sendReq.sell_item_uid;
		sellEquipItemUid.AddRange (equipItemUids);
		
		RequestIFun ifun = new RequestIFun ();
		
		ifun.m_objSend = sendReq;
		ifun.m_sendMsgType = Fun.MessageType.game_item_ReqSellEquipItem;
		
		ifun.m_recvMsgType = Fun.MessageType.game_item_ResSellEquipItem;
		ifun.RecvFun = recvFunc;
		
		AddSend (ifun);
	}

	// 소비 아이템 판매
	public void RequestSellConsumeItem(List<the_nine_messages_game_item.PbufConsumeItem> listConsumeItem, DeleFuncIFun recvFunc)
	{
		if (SessionConditionIsBad())
		{
			return;
		}
		
		the_nine_messages_game_item.ReqSellConsumeItem sendReq = new the_nine_messages_game_item.ReqSellConsumeItem();
		
		// Here the list holds PbufConsumeItem entries rather than uid strings, so each entry is
		// added exactly as the caller built it.
		List<the_nine_messages_game_item.PbufConsumeItem> sellConsumeItemUid = sendReq.sell_item;
		sellConsumeItemUid.AddRange(listConsumeItem);
		
		RequestIFun ifun = new RequestIFun();
		
		ifun.m_objSend = sendReq;
		ifun.m_sendMsgType = Fun.MessageType.game_item_ReqSellConsumeItem;
		
		ifun.m_recvMsgType = Fun.MessageType.game_item_ResSellConsumeItem;
		ifun.RecvFun = recvFunc;
		
		AddSend(ifun);
	}
	
	//장비 강화
	public void RequestReinforceEquipItem (string targetItemUid, List<string> materialItemUids, DeleFuncIFun recvFunc)
	{
		if (SessionConditionIsBad ()) {
			return;
		}

		// Dumps the target and each material uid before sending. Reading materialItemUids.Count
		// means a null list fails here, before any message is built. For example, two materials
		// produce five log lines: the start marker, the target, the two materials and the end
		// marker.
		FunDebug.Log ("##############RequestReinforceEquipItem Start!!");
		FunDebug.Log ("Target Uid :" + targetItemUid);
		for (int i = 0; i < materialItemUids.Count; i++) {
			FunDebug.Log ("Material Uid :" + materialItemUids [i]);
		}
		FunDebug.Log ("##############RequestReinforceEquipItem End!!");
		
		the_nine_messages_game_item.ReqReinforceEquipItem sendReq = new the_nine_messages_game_item.ReqReinforceEquipItem ();
		
		// The target uid and all material uids travel together in one message.
		sendReq.reinforce_item_uid = targetItemUid;
		
		List<string> materialItems = sendReq.material_item_uid;
		materialItems.AddRange (materialItemUids);
		
		RequestIFun ifun = new RequestIFun ();
		
		ifun.m_objSend = sendReq;
		ifun.m_sendMsgType = Fun.MessageType.game_item_ReqReinforceEquipItem;
		
		ifun.m_recvMsgType = Fun.MessageType.game_item_ResReinforceEquipItem;
		ifun.RecvFun = recvFunc;
		
		AddSend (ifun);
	}
	
	//장비 합성
	public void RequestComposeEquipItem (List<string> equipItemUIds, DeleFuncIFun recvFunc)
	{
		if (SessionConditionIsBad ()) {
			return;
		}

		the_nine_messages_game_item.ReqComposeEquipItem sendReq = new the_nine_messages_game_item.ReqComposeEquipItem ();
		
		// All uids to combine go into equip_item_uid; how many are required is not checked here.
		List<string> composeEquipItems = sendReq.equip_item_uid;
		composeEquipItems.AddRange (equipItemUIds);
		
		RequestIFun ifun = new RequestIFun ();
		
		ifun.m_objSend = sendReq;
		ifun.m_sendMsgType = Fun.MessageType.game_item_ReqComposeEquipItem;
		
		ifun.m_recvMsgType = Fun.MessageType.game_item_ResComposeEquipItem;
		ifun.RecvFun = recvFunc;
		
		AddSend (ifun);
	}
	
	//장비 승급
	public void RequestUpgradeEquipItem (string targetItemUid, DeleFuncIFun recvFunc)
	{
		if (SessionConditionIsBad ()) {
			return;
		}

		FunDebug.Log ("Target Item Uid: " + targetItemUid);
		
		// Upgrade sends only the target uid, unlike reinforce, which also sends materials.
		the_nine_messages_game_item.ReqUpgradeEquipItem sendReq = new the_nine_messages_game_item.ReqUpgradeEquipItem ();
		
		sendReq.equip_item_uid = targetItemUid;
		
		RequestIFun ifun = new RequestIFun ();
		
		ifun.m_objSend = sendReq;
		ifun.m_sendMsgType = Fun.MessageType.game_item_ReqUpgradeEquipItem;
		
		ifun.m_recvMsgType = Fun.MessageType.game_item_ResUpgradeEquipItem;
		ifun.RecvFun = recvFunc;
		
		AddSend (ifun);
	}
	
	//영혼석 장착
	public void RequestSoulStoneEquip (the_nine_define.E_SOULSTONE_TYPE soulStoneType, string equipItemUid, DeleFuncIFun recvFunc)
	{
		if (SessionConditionIsBad ()) {
			return;
		}

		// Soul stone messages come from the_nine_messages_game rather than the item namespace, and
		// their types use the game_ prefix. The stone type and the equipment uid are the only
		// fields set.
		the_nine_messages_game.ReqSoulStoneEquip sendReq = new the_nine_messages_game.ReqSoulStoneEquip ();
		
		sendReq.type = soulStoneType;
		sendReq.equip_item_uid = equipItemUid;
		
		RequestIFun ifun = new RequestIFun ();
		
		ifun.m_objSend = sendReq;
		ifun.m_sendMsgType = Fun.MessageType.game_ReqSoulStoneEquip;
		
		ifun.m_recvMsgType = Fun.MessageType.game_ResSoulStoneEquip;
		ifun.RecvFun = recvFunc;
		
		AddSend (ifun);
	}
	
	//영혼석 해제
	public void RequestSoulStoneUnEquip (the_nine_define.E_SOULSTONE_TYPE soulStoneType, string equipItemUid, DeleFuncIFun recvFunc)
	{
		if (SessionConditionIsBad ()) {
			return;
		}

		// Sends the same two fields as the equip request; only the message types differ.
		the_nine_messages_game.ReqSoulStoneUnEquip sendReq = new the_nine_messages_game.ReqSoulStoneUnEquip ();
		
		sendReq.type = soulStoneType;
		sendReq.equip_item_uid = equipItemUid;
		
		RequestIFun ifun = new RequestIFun ();
		
		ifun.m_objSend = sendReq;
		ifun.m_sendMsgType = Fun.MessageType.game_ReqSoulStoneUnEquip;
		
		ifun.m_recvMsgType = Fun.MessageType.game_ResSoulStoneUnEquip;
		ifun.RecvFun = recvFunc;
		
		AddSend (ifun);
	}

	//진화 재료 합성.
	public void RequestComposeEvolutionItem(int itemTid, int count, DeleFuncIFun recvFunc)
	{
		if (SessionConditionIsBad())
		{
			return;
		}
		
		// The template id goes out as tid and count as evolution_count. count is not checked for
		// zero or negative values here.
		the_nine_messages_game_item.ReqComposeEvolutionItem sendReq = new the_nine_messages_game_item.ReqComposeEvolutionItem();
		
		sendReq.tid = itemTid;
		sendReq.evolution_count = count;
		
		RequestIFun ifun = new RequestIFun();
		
		ifun.m_objSend = sendReq;
		// Although the message comes from the item namespace, this request uses game_ message
		// types rather than game_item_ ones.
		ifun.m_sendMsgType = Fun.MessageType.game_ReqComposeEvolutionItem;
		
		ifun.m_recvMsgType = Fun.MessageType.game_ResComposeEvolutionItem;
		ifun.RecvFun = recvFunc;
		
		AddSend(ifun);
	}
	
	#endregion Item Request & Receive Function
	
	//계정 내 가방 정보
	public void RequestAccountInven (DeleFuncIFun recvFunc)
	{
		if (SessionConditionIsBad ()) {
			return;
		}

		FunDebug.Log ("RequestAccountInven");
		
		// The inventory request has no fields; the bag contents arrive in the response passed to
		// recvFunc.
		the_nine_messages_game.ReqAccountInven sendReq = new the_nine_messages_game.ReqAccountInven ();
		
		RequestIFun ifun = new RequestIFun ();
		
		ifun.m_objSend = sendReq;
		ifun.m_sendMsgType = Fun.MessageType.game_ReqAccountInven;
		
		ifun.m_recvMsgType = Fun.MessageType.game_ResAccountInven;
		ifun.RecvFun = recvFunc;
		
		AddSend (ifun);
	}
	
	//상점 아이템 구매
	public void RequestBuyShopItem (int shopTid, the_nine_define.E_SHOP_TAB shopTab, DeleFuncIFun recvFunc)
	{
		if (SessionConditionIsBad ()) {
			return;
		}

		FunDebug.Log ("RequestBuyShopItem");
		
		// Sends one shop template id together with the shop tab it was chosen from.
		the_nine_messages_game.ReqBuyShopItem buyItem = new the_nine_messages_game.ReqBuyShopItem ();
		
		buyItem.buy_tid = shopTid;
		buyItem.shop_tab = shopTab;
		
		RequestIFun sendReq = new RequestIFun ();
		
		sendReq.m_objSend = buyItem;
		sendReq.m_sendMsgType = Fun.MessageType.game_ReqBuyShopItem;
		
		sendReq.m_recvMsgType = Fun.MessageType.game_ResBuyShopItem;
		sendReq.RecvFun = recvFunc;
		
		// Passes false to AddSend, as the multi-item purchase, mail list, claim-all mail and
		// new-mail requests also do.
		AddSend (sendReq, false);
	}

	//상점 아이템 구매(여러개)
	public void RequestBuyShopItems(List<int> buy_tids, the_nine_define.E_SHOP_TAB shopTab, DeleFuncIFun recvFunc)
	{
		if (SessionConditionIsBad())
		{
			return;
		}
		
		FunDebug.Log("RequestBuyShopItem");
		
		the_nine_messages_game.ReqBuyShopItems buyItems = new the_nine_messages_game.ReqBuyShopItems();
		
		// buy_tid is filled by appending the caller's ids, so repeated ids are kept and sent
		// again. An empty list sends a purchase with no ids.
		buyItems.buy_tid.AddRange(buy_tids);
		buyItems.shop_tab = shopTab;
		
		RequestIFun sendReq = new RequestIFun();
		
		sendReq.m_objSend = buyItems;
		sendReq.m_sendMsgType = Fun.MessageType.game_ReqBuyShopItems;
		
		sendReq.m_recvMsgType = Fun.MessageType.game_ResBuyShopItems;
		sendReq.RecvFun = recvFunc;
		
		AddSend(sendReq, false);
	}

	//클라이언트 버전 체크.
	public void RequestVerifyVersion (DeleFuncIFun recvFunc)
	{
		if (SessionConditionIsBad ()) {
			return;
		}

		the_nine_messages_game.ReqVerifyVersion verifyVersion = new the_nine_messages_game.ReqVerifyVersion ();
		// current_version is always kClientProtocolVersion. The version checked is the client's
		// built-in constant, not anything the caller supplies.
		verifyVersion.current_version = kClientProtocolVersion;
		
		RequestIFun verifyReq = new RequestIFun ();
		
		verifyReq.m_objSend = verifyVersion;
		verifyReq.m_sendMsgType = Fun.MessageType.game_ReqVerifyVersion;
		
		verifyReq.m_recvMsgType = Fun.MessageType.game_ResVerifyVersion;
		verifyReq.RecvFun = recvFunc;
		
		AddSend (verifyReq, false);
	}
	
	#region - MSG_ROOM_GAME_REQ_LOGIN/Logout
	
	// 게임 접속(계정을 생성하지 않음)
	public void SendLoginMessage (string userId, DeleFuncIFun recvFunc)
	{
		if (SessionConditionIsBad ()) {
			return;
		}

		the_nine_messages_game.ReqLogin login = new the_nine_messages_game.ReqLogin ();
		
		// Only the name field is set, from userId.
		login.name = userId;
		
		RequestIFun reqLogin = new RequestIFun ();
		
		reqLogin.m_objSend = login;
		reqLogin.m_sendMsgType = Fun.MessageType.game_ReqLogin;
		
		reqLogin.m_recvMsgType = Fun.MessageType.game_ResLogin;
		reqLogin.RecvFun = recvFunc;
		
		// Passes true as the second AddSend argument, as the platform login, account creation and
		// market reward requests also do.
		AddSend (reqLogin, true);
	}
	
	/// <summary>
	/// Only logs when IsLogin is false; otherwise it reads the user uid from MainGameManager and
	/// sends it. recvFunc is never called on either early exit.
	/// </summary>
	public void SendLogoutMessage (DeleFuncIFun recvFunc)
	{
		if (SessionConditionIsBad ()) {
			return;
		}

		if (IsLogin == false) {
			FunDebug.Log ("You should Login first.");
		} else {
			// Without a loaded User there is no uid to send, so the method stops here rather than
			// dereferencing null.
			if (MainGameManager.GetClass ().NetUserInfoMine.User == null) {
				FunDebug.Log ("Invalid User Info!!.");
				return;
			}
			
			the_nine_messages_game.ReqLogout logout = new the_nine_messages_game.ReqLogout ();
			
			logout.uid = MainGameManager.GetClass ().NetUserInfoMine.User.uid;

			RequestIFun reqLogout = new RequestIFun ();
			
			reqLogout.m_objSend = logout;
			reqLogout.m_sendMsgType = Fun.MessageType.game_ReqLogout;
			
			reqLogout.m_recvMsgType = Fun.MessageType.game_ResLogout;
			reqLogout.RecvFun = recvFunc;
			
			// This method does not change IsLogin itself; the flag is left as it was when the
			// logout is queued.
			AddSend (reqLogout);

			FunDebug.Log ("SendMessage. ReqLogout");
		}
	}
	#endregion
	
	/// <summary>
	/// Requires IsLogin. When it is false, only a log line is written and recvFunc is never called.
	/// </summary>
	public void RequestSetNickname (string nickname, DeleFuncIFun recvFunc)
	{
		if (SessionConditionIsBad ()) {
			return;
		}

		if (IsLogin == false) {
			FunDebug.Log ("You should Login first.");
		} else {
			FunDebug.Log ("RequestSetNickname : " + nickname);
			the_nine_messages_game.ReqSetNickname setNickname = new the_nine_messages_game.ReqSetNickname ();
			setNickname.nickname = nickname;
			RequestIFun sendReq = new RequestIFun ();
			
			sendReq.m_objSend = setNickname;
			sendReq.m_sendMsgType = Fun.MessageType.game_ReqSetNickname;
			sendReq.m_recvMsgType = Fun.MessageType.game_ResSetNickname;
			sendReq.RecvFun = recvFunc;
			
			AddSend (sendReq);
		}
	}
	
	/// <summary>
	/// Handles a forced kickout. It disconnects and clears IsLogin, then either records the event
	/// or shows an exit popup, and finally closes any waiting popup.
	/// </summary>
	private void OnNotifyKickoutUser (string msg_type, object body)
	{
		FunDebug.Assert (body is FunMessage);
		FunMessage recv_msg = body as FunMessage;
		
		object notifyKickoutUser = FunapiMessage.GetMessage (recv_msg, Fun.MessageType.game_NotifyKickoutUser); // 156
		
		if (notifyKickoutUser == null)
			return;
		
		the_nine_messages_game.NotifyKickoutUser kokoutmsg = notifyKickoutUser as the_nine_messages_game.NotifyKickoutUser;
		
		FunDebug.Log (string.Format ("########### OnNotifyKickoutUser !!! reason:{0}", kokoutmsg.reason_code));
		
		// 접속 종료
		RunDisconnect ();

		// IsLogin is cleared after the disconnect, so later logout and nickname requests stop at
		// their login check.
		IsLogin = false;

		// During the loading scene the kickout is saved as a system event, with the reason code
		// cast to int, instead of being shown as a popup.
		if (MainGameManager.GetClass().InLoadingScene())
		{
			MainGameManager.GetClass()
						.SaveSystemEvent(MainGameManager.SystemEvent_Type.KickOut, 
										(int)kokoutmsg.reason_code);			
		}
		else
		{
			string strMessageBody = string.Empty;
			// Every reason ends in the same action, RunGameExit, when the popup closes; only the
			// message text differs between reasons.
			System.Action popupAction = MainGameManager.GetClass().RunGameExit;
			
			// A reason code not listed here leaves strMessageBody empty, so the popup still shows
			// its title but no body text.
			switch( kokoutmsg.reason_code )
			{
			case the_nine_define.E_USER_KICKOUT_REASON_TYPE.E_USER_KICKOUT_UPDATE:
				strMessageBody = GameDataManager.GetClass().GetText(29342);
				break;
			case the_nine_define.E_USER_KICKOUT_REASON_TYPE.E_USER_KICKOUT_BLOCK:
				strMessageBody = GameDataManager.GetClass().GetText(29107);
				break;
			case the_nine_define.E_USER_KICKOUT_REASON_TYPE.E_USER_KICKOUT_DUPLICATE:
				strMessageBody = GameDataManager.GetClass().GetText(29343);
				break;
			case the_nine_define.E_USER_KICKOUT_REASON_TYPE.E_USER_KICKOUT_MAINTANENCE:
				strMessageBody = GameDataManager.GetClass().GetText(29344);
				break;
			case the_nine_define.E_USER_KICKOUT_REASON_TYPE.E_USER_KICKOUT_ONESTORE_COUPON_PACKAGE_PAYMENT_FAIL:				
				strMessageBody = GameDataManager.GetClass().GetText(29853);
				break;
			}

			Singleton<TutorialManager>.Instance.ForceHideTutorial();

			OKPopup popup = SystemCommonPopupManager.Instance.GetPopup<OKPopup> ();
			
			// If no OKPopup is available nothing is shown, and RunGameExit is never invoked from
			// this path.
			if (popup != null) {
				// The bool handed to the callback is ignored; any close of the popup runs
				// popupAction.
				popup.Show ((bool b) => {
					popupAction.Invoke ();
				}, GameDataManager.GetClass ().GetText (29004),
				        strMessageBody, 
				        string.Empty);
			}			
		}
		
		//서버 응답 대기 팝업이 열려 있다면, 팝업을 닫아준다.
		if (SystemCommonPopupManager.Instance.HasCacheObject<WaitSeverRealTimeResponse> ())
			SystemCommonPopupManager.Instance.GetPopup<WaitSeverRealTimeResponse> ().Hide ();
	}

	//시스템 공지가 올 때.
	private void OnNotifySystemNotice (string msg_type, object body)
	{
		FunDebug.Assert (body is FunMessage);
		FunMessage recv_msg = body as FunMessage;
		
		object SystemNoticeMessage = FunapiMessage.GetMessage (recv_msg, Fun.MessageType.game_NotifySystemNotice);
		
		// A null payload means there is no notice, so nothing is added to chat.
		if (SystemNoticeMessage == null)
			return;
		
		the_nine_messages_game.NotifySystemNotice SystemNoticemsg = SystemNoticeMessage as the_nine_messages_game.NotifySystemNotice;
		
		FunDebug.Log (string.Format ("########### NotifySystemNotice !!! msg:{0}", SystemNoticemsg.notice_msg));
		
		// Each notice gets a fresh Guid string as its id, so two identical notices still become
		// separate chat entries. The fixed system_notice strings fill the first two arguments.
		Singleton<ChatManager>.Instance.AddMessage ("system_notice",
		                                            "system_notice",
		                                            string.Empty,
		                                            System.Guid.NewGuid ().ToString (),
		                                            SystemNoticemsg.notice_msg,
		                                            eChat_Message_Type.System_Noti);
	}
	#region plaform Login & Logout & Create User

	public void RequestPlatformLogin (string strKey, string strName, DeleFuncIFun recvFunc)
	{
		if (SessionConditionIsBad ()) {
			return;
		}

		FunDebug.Log ("[RequestPlatformLogin] name : " + strName);
		the_nine_messages_game.ReqPlatformLogin login = new the_nine_messages_game.ReqPlatformLogin ();

		// Note the field mapping: strName is sent as user_key and strKey as access_token.
		login.user_key = strName;
		login.access_token = strKey;
		
		RequestIFun reqLogin = new RequestIFun ();
		
		reqLogin.m_objSend = login;
		reqLogin.m_sendMsgType = Fun.MessageType.game_ReqPlatformLogin;
		
		reqLogin.m_recvMsgType = Fun.MessageType.game_ResPlatformLogin;
		reqLogin.RecvFun = recvFunc;
		
		AddSend (reqLogin, true);
	}

	public void RequestPlatformCreateUser (string strKey, string strName, string strNickName, DeleFuncIFun recvFunc)
	{
		if (SessionConditionIsBad ()) {
			return;
		}

		FunDebug.Log ("[RequestPlatformLogin] name : " + strName);

		the_nine_messages_game.ReqPlatformCreateUser _req = new the_nine_messages_game.ReqPlatformCreateUser ();
		
		// Maps strKey and strName the same way as platform login and adds strNickName as
		// nick_name.
		_req.access_token = strKey;
		_req.user_key = strName;
		_req.nick_name = strNickName;
		
		RequestIFun reqCreateUser = new RequestIFun ();
		
		reqCreateUser.m_objSend = _req;
		reqCreateUser.m_sendMsgType = Fun.MessageType.game_ReqPlatformCreateUser;
		
		reqCreateUser.m_recvMsgType = Fun.MessageType.game_ResPlatformCreateUser;
		reqCreateUser.RecvFun = recvFunc;
		
		AddSend (reqCreateUser, true);
	}

	/// <summary>
	/// Takes no callback; the response is always routed to OnRecvWithdrawMemberShip.
	/// NetUserInfoMine.User.uid is read twice, once for the log and once for account_uid.
	/// </summary>
	public void RequestWithdrawMemberShip ()
	{
		if (SessionConditionIsBad ()) {
			return;
		}

		FunDebug.Log ("[ReqWithdrawMembership] CharUid : " + MainGameManager.GetClass ().NetUserInfoMine.User.uid);
		
		the_nine_messages_game.ReqWithdrawMembership _withdraw = new the_nine_messages_game.ReqWithdrawMembership ();
		
		_withdraw.account_uid = MainGameManager.GetClass ().NetUserInfoMine.User.uid;
		RequestIFun reqIFun = new RequestIFun ();
		reqIFun.m_objSend = _withdraw;
		reqIFun.m_sendMsgType = Fun.MessageType.game_ReqWithdrawMembership;
		reqIFun.m_recvMsgType = Fun.MessageType.game_ResWithdrawMembership;
		reqIFun.RecvFun = OnRecvWithdrawMemberShip;
		AddSend (reqIFun);
	}
	
	/// <summary>
	/// Returns early when no response object was set. Otherwise it goes to the title via
	/// GoTitleForLogoutAndUnregisterAccount before looking at the result, so that happens whether
	/// or not the withdrawal succeeded.
	/// </summary>
	void OnRecvWithdrawMemberShip (RequestIFun reqIFun)
	{
		if (reqIFun.m_objRecv == null) {
			return;
		}
		
		NativePlatformManager.GetClass ().GoTitleForLogoutAndUnregisterAccount ();
		
		the_nine_messages_game.ResWithdrawMembership _resWithdrawMembership = reqIFun.m_objRecv as the_nine_messages_game.ResWithdrawMembership;
		FunDebug.Log ("Received an echo message: {0}", _resWithdrawMembership.result);
		
		// The withdrawal toast is shown only when the result equals E_PROTO_RESULT_SUCCESS; any
		// other result produces no toast.
		if (_resWithdrawMembership.result == the_nine_messages_result.E_PROTO_RESULT.E_PROTO_RESULT_SUCCESS) {
			
			NativePlatformManager.GetClass ().ToastWithdraw ();
		}
		
	}

	public void RequestGetMailList (DeleFuncIFun recvFunc)
	{
		if (SessionConditionIsBad ()) {
			return;
		}

		FunDebug.Log ("RequestGetMailList");
		
		// The mail list request carries no fields.
		the_nine_messages_game_mail.ReqGetMailList getMailist = new the_nine_messages_game_mail.ReqGetMailList ();
		
		RequestIFun sendReq = new RequestIFun ();
		
		sendReq.m_objSend = getMailist;
		sendReq.m_sendMsgType = Fun.MessageType.game_mail_ReqGetMailList;
		
		sendReq.m_recvMsgType = Fun.MessageType.game_mail_ResGetMailList;
		sendReq.RecvFun = recvFunc;
		
		AddSend (sendReq, false);
	}

	public void RequestGetMailAttachItem (string mailUid, DeleFuncIFun recvFunc)
	{
		if (SessionConditionIsBad ()) {
			return;
		}

		FunDebug.Log ("RequestGetMailAttachItem");
		
		the_nine_messages_game_mail.ReqGetMailAttachItem getMailAttachItem = new the_nine_messages_game_mail.ReqGetMailAttachItem ();
		
		// Claims the attachments of a single mail, identified by mailUid. It uses the one-argument
		// AddSend form, unlike the list and claim-all requests.
		getMailAttachItem.mail_uid = mailUid;
		
		RequestIFun sendReq = new RequestIFun ();
		
		sendReq.m_objSend = getMailAttachItem;
		sendReq.m_sendMsgType = Fun.MessageType.game_mail_ReqGetMailAttachItem;
		
		sendReq.m_recvMsgType = Fun.MessageType.game_mail_ResGetMailAttachItem;
		sendReq.RecvFun = recvFunc;
		
		AddSend (sendReq);
	}

	public void RequestGetAllMailAttachItems (DeleFuncIFun recvFunc)
	{
		if (SessionConditionIsBad ()) {
			return;
		}

		FunDebug.Log ("RequestGetAllMailAttachItems");
		
		// Claims the attachments of all mails in one request that has no fields set.
		the_nine_messages_game_mail.ReqGetAllMailAttachItems getAllMailAttachItems = new the_nine_messages_game_mail.ReqGetAllMailAttachItems ();
		
		RequestIFun sendReq = new RequestIFun ();
		
		sendReq.m_objSend = getAllMailAttachItems;
		sendReq.m_sendMsgType = Fun.MessageType.game_mail_ReqGetAllMailAttachItems;
		
		sendReq.m_recvMsgType = Fun.MessageType.game_mail_ResGetAllMailAttachItems;
		sendReq.RecvFun = recvFunc;
		
		AddSend (sendReq, false);
	}

	public void RequestNewMail (DeleFuncIFun recvFunc)
	{
		if (SessionConditionIsBad ()) {
			return;
		}

		FunDebug.Log ("RequestNewMail");
		
		// Asks whether new mail exists through ReqIsNewMail; the answer arrives in the response
		// given to recvFunc.
		the_nine_messages_game_mail.ReqIsNewMail req = new the_nine_messages_game_mail.ReqIsNewMail ();
		
		RequestIFun sendReq = new RequestIFun ();
		
		sendReq.m_objSend = req;
		sendReq.m_sendMsgType = Fun.MessageType.game_mail_ReqIsNewMail;
		
		sendReq.m_recvMsgType = Fun.MessageType.game_mail_ResIsNewMail;
		sendReq.RecvFun = recvFunc;
		
		AddSend (sendReq, false);
	}
	#endregion plaform Login , Logout & Create User

	# region 황금의 절벽 Network Function Area

	/// <summary>
	/// Requests the market goodslist.
	/// 황금의 절벽 상품 List 정보를 가져온다.
	/// </summary>
	/// <param name="recvFunc">Recv func.</param>
	public void RequestMarketGoodslist(DeleFuncIFun recvFunc)
	{
		if (SessionConditionIsBad())
		{
			return;
		}
		
		// The goods list request carries no fields; the list comes back in the paired response.
		the_nine_messages_game_market.ReqMarketGoodsList reqMarketGoodsList = new the_nine_messages_game_market.ReqMarketGoodsList();
		
		RequestIFun iReqifun = new RequestIFun();
		
		iReqifun.m_objSend = reqMarketGoodsList;
		iReqifun.m_sendMsgType = Fun.MessageType.game_market_ReqMarketGoodsList; // 8201
		
		iReqifun.m_recvMsgType = Fun.MessageType.game_market_ResMarketGoodsList; // 8202
		iReqifun.RecvFun = recvFunc;
		
		AddSend(iReqifun);
	}

	/// <summary>
	/// Requests the market goods reward.
	/// 황금의 절벽 보상 요청.
	/// </summary>
	/// <param name="goods_uuid">Goods_uuid.</param>
	/// <param name="goods_tid">Goods_tid.</param>
	/// <param name="condition">Condition.</param>
	/// <param name="recvFunc">Recv func.</param>
	public void RequestMarketGoodsReward(string goods_uuid, int goods_tid, int condition, DeleFuncIFun recvFunc)
	{
		if (SessionConditionIsBad())
		{
			return;
		}
		
		the_nine_messages_game_market.ReqMarketGoodsReward reqMarketGoodsReward = new the_nine_messages_game_market.ReqMarketGoodsReward();
		
		// goods_uuid, goods_tid and condition are copied as given, with no validation here.
		reqMarketGoodsReward.goods_uuid = goods_uuid;
		reqMarketGoodsReward.goods_tid = goods_tid;
		reqMarketGoodsReward.condition = condition;
		
		RequestIFun iReqifun = new RequestIFun();
		
		iReqifun.m_objSend = reqMarketGoodsReward;
		iReqifun.m_sendMsgType = Fun.MessageType.game_market_ReqMarketGoodsReward; // 8203
		
		iReqifun.m_recvMsgType = Fun.MessageType.game_market_ResMarketGoodsReward; // 8204
		iReqifun.RecvFun = recvFunc;
		
		AddSend(iReqifun, true);
	}
	#endregion
}
