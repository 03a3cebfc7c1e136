/*
 * Message contracts for the game protocol, serialized by protobuf-net: Req classes carry requests,
 * Res classes the matching answers and Notify classes pushed updates. Every Res class puts an
 * E_PROTO_RESULT at tag 1 and its payload at later tags. The Extensible base keeps fields a class
 * does not declare, so unknown tags survive a read and re-write. A field missing from the bytes
 * keeps its initial value: null for strings and records, zero or false for numbers, and an empty
 * list for the get-only lists, which deserialization appends to rather than replaces.
 */
using ProtoBuf;
using System.Collections.Generic;

namespace the_nine_messages_game
{
	/// <summary>
	/// A whisper from another user.
	/// </summary>
	[ProtoContract]
	public class NotifyDirectChatMessage : Extensible
	{
		/// <summary>
		/// Tags 3 to 5 match ReqDirectChatMessage (message_id, message, type); tags 1 and 2 name
		/// the sender where the request names the receiver.
		/// </summary>
		[ProtoMember(1)] public string sender_uid { get; set; }
		[ProtoMember(2)] public string sender_nickname { get; set; }
		[ProtoMember(3)] public string message_id { get; set; }
		[ProtoMember(4)] public string message { get; set; }
		[ProtoMember(5)] public int type { get; set; }
	}

	[ProtoContract]
	public class NotifyKickoutUser : Extensible
	{
		/// <summary>
		/// Carries a the_nine_define.E_USER_KICKOUT_REASON_TYPE value; when tag 1 is absent the
		/// property holds that enum's zero value.
		/// </summary>
		[ProtoMember(1)] public the_nine_define.E_USER_KICKOUT_REASON_TYPE reason_code { get; set; }
	}

	[ProtoContract]
	public class NotifySystemDateTime : Extensible
	{
		/// <summary>
		/// The same long server_time field appears at tag 3 of ResLogin, ResCreateUser and the
		/// platform login and create replies.
		/// </summary>
		[ProtoMember(1)] public long server_time { get; set; }
	}

	[ProtoContract]
	public class NotifySystemNotice : Extensible
	{
		[ProtoMember(1)] public string notice_msg { get; set; }
	}

	/// <summary>
	/// No fields: with no extension data it serializes to zero bytes, so only the message type
	/// carries meaning; ReqRebirth and ReqTrainingStart are likewise empty.
	/// </summary>
	[ProtoContract]
	public class ReqAccountInven : Extensible
	{
	}

	[ProtoContract]
	public class ReqBuyShopItem : Extensible
	{
		/// <summary>
		/// One item id per request; ReqBuyShopItems sends several under the same tag 1.
		/// </summary>
		[ProtoMember(1)] public int buy_tid { get; set; }
		[ProtoMember(2)] public the_nine_define.E_SHOP_TAB shop_tab { get; set; }
	}

	[ProtoContract]
	public class ReqBuyShopItems : Extensible
	{
		/// <summary>
		/// Each added id is written as its own entry, in list order and with duplicates included;
		/// an empty list sends no ids.
		/// </summary>
		[ProtoMember(1)] public List<int> buy_tid { get; } = new List<int>();
		[ProtoMember(2)] public the_nine_define.E_SHOP_TAB shop_tab { get; set; }
	}

	[ProtoContract]
	public class ReqChangeCharacter : Extensible
	{
		/// <summary>
		/// ResChangeCharacter returns a char_idx at the same tag and type.
		/// </summary>
		[ProtoMember(1)] public int char_idx { get; set; }
	}

	/// <summary>
	/// Reports the end of the stage entered with ReqEnterStage; the reply is ResClearStage.
	/// </summary>
	[ProtoContract]
	public class ReqClearStage : Extensible
	{
		[ProtoMember(1)] public bool is_clear { get; set; }
		/// <summary>
		/// An int sent as is, with no bound in this type; ResClearStage returns a separate
		/// total_star_count and the stage record with its own star_count.
		/// </summary>
		[ProtoMember(2)] public int star_count { get; set; }
	}

	/// <summary>
	/// Reports the end of a soul stone (sinsu) stage; the reply is ResClearWeaponBlessingStage.
	/// </summary>
	[ProtoContract]
	public class ReqClearWeaponBlessingStage : Extensible
	{
		/// <summary>
		/// Identifies the stage by soul stone type plus stage_tid; ResClearWeaponBlessingStage
		/// answers with the soul stone record, a level-up flag and a ticket.
		/// </summary>
		[ProtoMember(1)] public the_nine_define.E_SOULSTONE_TYPE soulstone_type { get; set; }
		[ProtoMember(2)] public int stage_tid { get; set; }
		[ProtoMember(3)] public bool is_clear { get; set; }
	}

	[ProtoContract]
	public class ReqCreateUser : Extensible
	{
		[ProtoMember(1)] public string name { get; set; }
		/// <summary>
		/// Spelled nick_name here and in ReqPlatformCreateUser but nickname in ReqSetNickname and
		/// PbufUser; the wire uses tags, so only C# code sees the difference.
		/// </summary>
		[ProtoMember(2)] public string nick_name { get; set; }
	}

	/// <summary>
	/// A chat message to one user (a whisper); the server hands it on as NotifyDirectChatMessage.
	/// </summary>
	[ProtoContract]
	public class ReqDirectChatMessage : Extensible
	{
		[ProtoMember(1)] public string receiver_uid { get; set; }
		[ProtoMember(2)] public string receiver_nickname { get; set; }
		[ProtoMember(3)] public string message_id { get; set; }
		[ProtoMember(4)] public string message { get; set; }
		[ProtoMember(5)] public int type { get; set; }
	}

	/// <summary>
	/// Enters a stage of a chapter; the reply is ResEnterStage.
	/// </summary>
	[ProtoContract]
	public class ReqEnterStage : Extensible
	{
		[ProtoMember(1)] public the_nine_define.E_CHAPTER_LEVEL chapter_level { get; set; }
		[ProtoMember(2)] public int chapter_num { get; set; }
		[ProtoMember(3)] public int stage_tid { get; set; }
	}

	/// <summary>
	/// A store receipt to be credited; the reply is ResInAppPurchase.
	/// </summary>
	[ProtoContract]
	public class ReqInAppPurchase : Extensible
	{
		/// <summary>
		/// payment_seq is a string while item_seq is a long; ResInAppPurchase returns item_seq at
		/// the same tag 2 and type.
		/// </summary>
		[ProtoMember(1)] public string payment_seq { get; set; }
		[ProtoMember(2)] public long item_seq { get; set; }
		[ProtoMember(3)] public string purchase_token { get; set; }
		[ProtoMember(4)] public int store_code { get; set; }
	}

	[ProtoContract]
	public class ReqLogin : Extensible
	{
		[ProtoMember(1)] public string name { get; set; }
	}

	[ProtoContract]
	public class ReqLogout : Extensible
	{
		/// <summary>
		/// Logout names the account by uid, while ReqWithdrawMembership uses account_uid; both are
		/// tag 1 strings.
		/// </summary>
		[ProtoMember(1)] public string uid { get; set; }
	}

	[ProtoContract]
	public class ReqPlatformCreateUser : Extensible
	{
		/// <summary>
		/// Tag order differs from ReqPlatformLogin, where user_key is tag 1 and access_token tag 2;
		/// set these by property name, never by position.
		/// </summary>
		[ProtoMember(1)] public string access_token { get; set; }
		[ProtoMember(2)] public string user_key { get; set; }
		[ProtoMember(3)] public string nick_name { get; set; }
	}

	[ProtoContract]
	public class ReqPlatformLogin : Extensible
	{
		[ProtoMember(1)] public string user_key { get; set; }
		[ProtoMember(2)] public string access_token { get; set; }
	}

	/// <summary>
	/// The selected character is reborn; the reply is ResRebirth.
	/// </summary>
	[ProtoContract]
	public class ReqRebirth : Extensible
	{
	}

	/// <summary>
	/// Buys a revival in the content being played; the reply is ResRevival.
	/// </summary>
	[ProtoContract]
	public class ReqRevival : Extensible
	{
		/// <summary>
		/// ResRevival returns a single PbufMoney rather than a list.
		/// </summary>
		[ProtoMember(1)] public the_nine_define.E_CONTENT_TYPE content_type { get; set; }
	}

	[ProtoContract]
	public class ReqSetNickname : Extensible
	{
		[ProtoMember(1)] public string nickname { get; set; }
	}

	[ProtoContract]
	public class ReqSoulStoneEquip : Extensible
	{
		/// <summary>
		/// ReqSoulStoneUnEquip has the same tags and types, so equal values give identical bytes;
		/// only the message type tells equip from unequip.
		/// </summary>
		[ProtoMember(1)] public the_nine_define.E_SOULSTONE_TYPE type { get; set; }
		[ProtoMember(2)] public string equip_item_uid { get; set; }
	}

	[ProtoContract]
	public class ReqSoulStoneUnEquip : Extensible
	{
		[ProtoMember(1)] public the_nine_define.E_SOULSTONE_TYPE type { get; set; }
		[ProtoMember(2)] public string equip_item_uid { get; set; }
	}

	/// <summary>
	/// Starts the selected character's training; the reply is ResTrainingStart.
	/// </summary>
	[ProtoContract]
	public class ReqTrainingStart : Extensible
	{
	}

	[ProtoContract]
	public class ReqUseCoupon : Extensible
	{
		[ProtoMember(1)] public string coupon_key { get; set; }
	}

	[ProtoContract]
	public class ReqVerifyVersion : Extensible
	{
		[ProtoMember(1)] public string current_version { get; set; }
	}

	[ProtoContract]
	public class ReqWithdrawMembership : Extensible
	{
		[ProtoMember(1)] public string account_uid { get; set; }
	}

	[ProtoContract]
	public class ResAccountInven : Extensible
	{
		/// <summary>
		/// A private backing field behind result; it behaves like an auto-property, and every Res
		/// class in this file uses the same pattern.
		/// </summary>
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }
		[ProtoMember(2)] public PbufAccountInven inven { get; set; }
	}

	[ProtoContract]
	public class ResBuyShopItems : Extensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }
		/// <summary>
		/// money and buy_moneys are separate lists of the same type, kept apart only by tags 2 and
		/// 3; mixing them up on either side swaps their meaning.
		/// </summary>
		[ProtoMember(2)] public List<the_nine_messages_game_account.PbufMoney> money { get; } = new List<the_nine_messages_game_account.PbufMoney>();
		[ProtoMember(3)] public List<the_nine_messages_game_account.PbufMoney> buy_moneys { get; } = new List<the_nine_messages_game_account.PbufMoney>();
		[ProtoMember(4)] public List<the_nine_messages_game_account.PbufTicket> tickets { get; } = new List<the_nine_messages_game_account.PbufTicket>();
		[ProtoMember(5)] public List<the_nine_messages_game_item.PbufConsumeItem> consumes { get; } = new List<the_nine_messages_game_item.PbufConsumeItem>();
		/// <summary>
		/// equips and jewels are full item records from the_nine_messages_game_item, the same types
		/// that PbufAccountInven uses.
		/// </summary>
		[ProtoMember(6)] public List<the_nine_messages_game_item.PbufEquipItem> equips { get; } = new List<the_nine_messages_game_item.PbufEquipItem>();
		[ProtoMember(7)] public List<the_nine_messages_game_item.PbufJewelItem> jewels { get; } = new List<the_nine_messages_game_item.PbufJewelItem>();
	}

	/// <summary>
	/// The character picked with ReqChangeCharacter plays from now on.
	/// </summary>
	[ProtoContract]
	public class ResChangeCharacter : Extensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }
		[ProtoMember(2)] public int char_idx { get; set; }
	}

	[ProtoContract]
	public class ResClearStage : Extensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }
		[ProtoMember(2)] public int total_star_count { get; set; }
		/// <summary>
		/// stage is null if tag 3 is absent; check it before reading stage_id or star_count.
		/// </summary>
		[ProtoMember(3)] public PbufStage stage { get; set; }
	}

	[ProtoContract]
	public class ResClearWeaponBlessingStage : Extensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }
		[ProtoMember(2)] public the_nine_messages_game_account.PbufSoulStone soulstone { get; set; }
		/// <summary>
		/// soulstone and ticket are single records, each null when its tag is missing;
		/// soulstone_levelup is a plain flag beside them.
		/// </summary>
		[ProtoMember(3)] public bool soulstone_levelup { get; set; }
		[ProtoMember(4)] public the_nine_messages_game_account.PbufTicket ticket { get; set; }
	}

	[ProtoContract]
	public class ResCreateUser : Extensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }
		/// <summary>
		/// ResLogin, ResPlatformCreateUser and ResPlatformLogin share this exact layout, so code
		/// reading user and server_time can treat all four alike.
		/// </summary>
		[ProtoMember(2)] public PbufUser user { get; set; }
		[ProtoMember(3)] public long server_time { get; set; }
	}

	/// <summary>
	/// Tells the sender whether the whisper was handed on.
	/// </summary>
	[ProtoContract]
	public class ResDirectChatMessage : Extensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }
	}

	[ProtoContract]
	public class ResEncounterMasterResult : Extensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }
		/// <summary>
		/// chance_result is null when tag 2 is missing.
		/// </summary>
		[ProtoMember(2)] public PbufChanceResult chance_result { get; set; }
	}

	[ProtoContract]
	public class ResEnterStage : Extensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		/// <summary>
		/// Only a result; no stage data comes back here.
		/// </summary>
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }
	}

	/// <summary>
	/// The receipt that was credited; item_seq is the purchased product.
	/// </summary>
	[ProtoContract]
	public class ResInAppPurchase : Extensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }
		[ProtoMember(2)] public long item_seq { get; set; }
	}

	[ProtoContract]
	public class ResLogin : Extensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }
		[ProtoMember(2)] public PbufUser user { get; set; }
		[ProtoMember(3)] public long server_time { get; set; }
	}

	[ProtoContract]
	public class ResLogout : Extensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }
	}

	[ProtoContract]
	public class ResPlatformCreateUser : Extensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }
		[ProtoMember(2)] public PbufUser user { get; set; }
		[ProtoMember(3)] public long server_time { get; set; }
	}

	[ProtoContract]
	public class ResPlatformLogin : Extensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }
		[ProtoMember(2)] public PbufUser user { get; set; }
		[ProtoMember(3)] public long server_time { get; set; }
	}

	/// <summary>
	/// The character's rebirth count after the rebirth, and the money left of the kinds it cost.
	/// </summary>
	[ProtoContract]
	public class ResRebirth : Extensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }
		[ProtoMember(2)] public int rebirth_count { get; set; }
		/// <summary>
		/// A get-only list, so a reply with no money entries leaves it empty rather than null.
		/// </summary>
		[ProtoMember(3)] public List<the_nine_messages_game_account.PbufMoney> moneys { get; } = new List<the_nine_messages_game_account.PbufMoney>();
	}

	[ProtoContract]
	public class ResRevival : Extensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }
		[ProtoMember(2)] public the_nine_messages_game_account.PbufMoney money { get; set; }
	}

	[ProtoContract]
	public class ResSetNickname : Extensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }
		/// <summary>
		/// Tag 2 echoes a nickname string; ReqSetNickname sends it at tag 1.
		/// </summary>
		[ProtoMember(2)] public string nickname { get; set; }
	}

	/// <summary>
	/// The weapon is in the soul stone's slot.
	/// </summary>
	[ProtoContract]
	public class ResSoulStoneEquip : Extensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		/// <summary>
		/// No slot data is echoed; only the result comes back.
		/// </summary>
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }
	}

	/// <summary>
	/// The soul stone's slot is empty.
	/// </summary>
	[ProtoContract]
	public class ResSoulStoneUnEquip : Extensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }
	}

	[ProtoContract]
	public class ResTrainingStart : Extensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }
		/// <summary>
		/// A long, like PbufCharacter.training_start at tag 19.
		/// </summary>
		[ProtoMember(2)] public long training_start_time { get; set; }
	}

	[ProtoContract]
	public class ResVerifyVersion : Extensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }
	}

	[ProtoContract]
	public class ResWithdrawMembership : Extensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }
	}
}
