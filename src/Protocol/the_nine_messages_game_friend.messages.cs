/*
 * Request and response pairs for friends, friend points and the party raid that brings friends
 * along. A Req names a friend by uid, or sends nothing for the list calls. The matching Res
 * returns a result code at tag 1 and, where there is one, the affected friend record or list.
 * Several responses echo the uid from the request. Tag numbers are the wire identity of each
 * field: renaming a property is harmless, but changing or reusing a number breaks decoding against
 * the other side.
 */
using ProtoBuf;
using System.Collections.Generic;

namespace the_nine_messages_game_friend
{
	[ProtoContract]
	public class ReqAcceptAcceptFriend : Extensible
	{
		/// <summary>
		/// accept_friend_uid has the same name and tag here, in ReqRefuseAcceptFriend and in both
		/// matching responses, so accepting and refusing send the same shape.
		/// </summary>
		[ProtoMember(1)] public string accept_friend_uid { get; set; }
	}

	[ProtoContract]
	public class ReqAcceptFriendList : Extensible
	{
	}

	[ProtoContract]
	public class ReqCancelRequestFriend : Extensible
	{
		[ProtoMember(1)] public string request_friend_uid { get; set; }
	}

	[ProtoContract]
	public class ReqClearPartyRaidStage : Extensible
	{
		[ProtoMember(1)] public bool IsClear { get; set; }
	}

	[ProtoContract]
	public class ReqEnterPartyRaidStage : Extensible
	{
		/// <summary>
		/// Friends are named as a list of uid strings rather than one, so several can go in one
		/// request. The list starts empty and decoding appends to it.
		/// </summary>
		[ProtoMember(1)] public List<string> friend_uid { get; } = new List<string>();
		[ProtoMember(2)] public int stage_type { get; set; }
		/// <summary>
		/// stage_level is typed by the enum in the_nine_define, while stage_type and stage_id are
		/// plain ints.
		/// </summary>
		[ProtoMember(3)] public the_nine_define.E_PARTY_RAID_LEVEL stage_level { get; set; }
		[ProtoMember(4)] public int stage_id { get; set; }
	}

	[ProtoContract]
	public class ReqFindFriend : Extensible
	{
		[ProtoMember(1)] public string friend_name { get; set; }
	}

	[ProtoContract]
	public class ReqFriendInfo : Extensible
	{
		[ProtoMember(1)] public string friend_uid { get; set; }
	}

	[ProtoContract]
	public class ReqFriendList : Extensible
	{
	}

	[ProtoContract]
	public class ReqReceiveAllFriendPoint : Extensible
	{
	}

	[ProtoContract]
	public class ReqReceiveFriendPoint : Extensible
	{
		[ProtoMember(1)] public string friend_uid { get; set; }
	}

	[ProtoContract]
	public class ReqRecommendFriendList : Extensible
	{
	}

	[ProtoContract]
	public class ReqRefuseAcceptFriend : Extensible
	{
		[ProtoMember(1)] public string accept_friend_uid { get; set; }
	}

	[ProtoContract]
	public class ReqRemoveFriend : Extensible
	{
		[ProtoMember(1)] public string friend_uid { get; set; }
	}

	[ProtoContract]
	public class ReqRequestFriend : Extensible
	{
		[ProtoMember(1)] public string friend_uid { get; set; }
	}

	[ProtoContract]
	public class ReqRequestFriendList : Extensible
	{
	}

	[ProtoContract]
	public class ReqSendAllFriendPoint : Extensible
	{
	}

	[ProtoContract]
	public class ReqSendFriendPoint : Extensible
	{
		[ProtoMember(1)] public string friend_uid { get; set; }
	}

	[ProtoContract]
	public class ResAcceptAcceptFriend : Extensible
	{
		/// <summary>
		/// This backing-field form behaves like an auto-property. Every response in this file keeps
		/// its result code at tag 1.
		/// </summary>
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }
		[ProtoMember(2)] public string accept_friend_uid { get; set; }
		/// <summary>
		/// The accepted friend comes back as a full PbufFriend, which wraps the PbufFriendInfo
		/// profile together with the point flags and assist time.
		/// </summary>
		[ProtoMember(3)] public PbufFriend friend { get; set; }
	}

	[ProtoContract]
	public class ResAcceptFriendList : Extensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }
		[ProtoMember(2)] public List<PbufFriendInfo> friend_list { get; } = new List<PbufFriendInfo>();
	}

	[ProtoContract]
	public class ResCancelRequestFriend : Extensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }
		[ProtoMember(2)] public string request_friend_uid { get; set; }
	}

	[ProtoContract]
	public class ResClearPartyRaidStage : Extensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }
		/// <summary>
		/// The clear reward is typed by PbufJewelItem from the item namespace, so this message
		/// depends on that contract.
		/// </summary>
		[ProtoMember(2)] public the_nine_messages_game_item.PbufJewelItem reward { get; set; }
	}

	[ProtoContract]
	public class ResEnterPartyRaidStage : Extensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }
		/// <summary>
		/// Entering returns a PbufTicket plus a list of PbufOtherCharacterInfo records, whereas the
		/// request sent only uid strings.
		/// </summary>
		[ProtoMember(2)] public the_nine_messages_game_account.PbufTicket ticket { get; set; }
		[ProtoMember(3)] public List<the_nine_messages_game.PbufOtherCharacterInfo> friend { get; } = new List<the_nine_messages_game.PbufOtherCharacterInfo>();
	}

	[ProtoContract]
	public class ResFindFriend : Extensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }
		/// <summary>
		/// Find returns a single PbufFriendInfo rather than a list, so one name search maps to at
		/// most one profile.
		/// </summary>
		[ProtoMember(2)] public PbufFriendInfo friend { get; set; }
	}

	[ProtoContract]
	public class ResFriendInfo : Extensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }
		/// <summary>
		/// Friend detail uses the broader PbufOtherCharacterInfo record, not PbufFriendInfo.
		/// </summary>
		[ProtoMember(2)] public the_nine_messages_game.PbufOtherCharacterInfo friend_info { get; set; }
	}

	[ProtoContract]
	public class ResFriendList : Extensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }
		/// <summary>
		/// The list is wrapped in PbufFriendList so the removal count travels with it.
		/// </summary>
		[ProtoMember(2)] public PbufFriendList list { get; set; }
	}

	[ProtoContract]
	public class ResReceiveAllFriendPoint : Extensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }
		/// <summary>
		/// The claim-all reply carries the point balance as PbufMoney plus a list of PbufFriend
		/// records, which starts empty.
		/// </summary>
		[ProtoMember(2)] public the_nine_messages_game_account.PbufMoney friend_point { get; set; }
		[ProtoMember(3)] public List<PbufFriend> friend_list { get; } = new List<PbufFriend>();
	}

	[ProtoContract]
	public class ResReceiveFriendPoint : Extensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }
		/// <summary>
		/// This mirrors ResReceiveAllFriendPoint at the same tags 2 and 3, with one PbufFriend in
		/// place of the list.
		/// </summary>
		[ProtoMember(2)] public the_nine_messages_game_account.PbufMoney friend_point { get; set; }
		[ProtoMember(3)] public PbufFriend friend { get; set; }
	}

	[ProtoContract]
	public class ResRecommendFriendList : Extensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }
		[ProtoMember(2)] public List<PbufFriendInfo> friend_list { get; } = new List<PbufFriendInfo>();
	}

	[ProtoContract]
	public class ResRefuseAcceptFriend : Extensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }
		[ProtoMember(2)] public string accept_friend_uid { get; set; }
	}

	[ProtoContract]
	public class ResRemoveFriend : Extensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }
		[ProtoMember(2)] public string friend_uid { get; set; }
		/// <summary>
		/// remove_count is a plain int at tag 3 and shares its name with
		/// PbufFriendList.remove_count.
		/// </summary>
		[ProtoMember(3)] public int remove_count { get; set; }
	}

	[ProtoContract]
	public class ResRequestFriend : Extensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }
		[ProtoMember(2)] public PbufFriend request_friend { get; set; }
	}

	[ProtoContract]
	public class ResRequestFriendList : Extensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }
		[ProtoMember(2)] public List<PbufFriendInfo> friend_list { get; } = new List<PbufFriendInfo>();
	}

	[ProtoContract]
	public class ResSendAllFriendPoint : Extensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }
		/// <summary>
		/// Unlike the receive-all reply, send-all returns no money field, only the friend records.
		/// </summary>
		[ProtoMember(2)] public List<PbufFriend> friend_list { get; } = new List<PbufFriend>();
	}

	[ProtoContract]
	public class ResSendFriendPoint : Extensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }
		[ProtoMember(2)] public PbufFriend friend { get; set; }
	}
}
