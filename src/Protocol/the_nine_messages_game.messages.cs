using ProtoBuf;
using System.Collections.Generic;

namespace the_nine_messages_game
{
	[ProtoContract]
	public class NotifyKickoutUser : IExtensible
	{
		[ProtoMember(1)] public the_nine_define.E_USER_KICKOUT_REASON_TYPE reason_code { get; set; }

		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[ProtoContract]
	public class NotifySystemDateTime : IExtensible
	{
		[ProtoMember(1)] public long server_time { get; set; }

		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[ProtoContract]
	public class NotifySystemNotice : IExtensible
	{
		[ProtoMember(1)] public string notice_msg { get; set; }

		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[ProtoContract]
	public class ReqAccountInven : IExtensible
	{
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[ProtoContract]
	public class ReqBuyShopItem : IExtensible
	{
		[ProtoMember(1)] public int buy_tid { get; set; }
		[ProtoMember(2)] public the_nine_define.E_SHOP_TAB shop_tab { get; set; }

		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[ProtoContract]
	public class ReqBuyShopItems : IExtensible
	{
		[ProtoMember(1)] public List<int> buy_tid { get; } = new List<int>();
		[ProtoMember(2)] public the_nine_define.E_SHOP_TAB shop_tab { get; set; }

		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[ProtoContract]
	public class ReqChangeCharacter : IExtensible
	{
		[ProtoMember(1)] public int char_idx { get; set; }

		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[ProtoContract]
	public class ReqCreateUser : IExtensible
	{
		[ProtoMember(1)] public string name { get; set; }
		[ProtoMember(2)] public string nick_name { get; set; }

		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[ProtoContract]
	public class ReqLogin : IExtensible
	{
		[ProtoMember(1)] public string name { get; set; }

		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[ProtoContract]
	public class ReqLogout : IExtensible
	{
		[ProtoMember(1)] public string uid { get; set; }

		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[ProtoContract]
	public class ReqPlatformCreateUser : IExtensible
	{
		[ProtoMember(1)] public string access_token { get; set; }
		[ProtoMember(2)] public string user_key { get; set; }
		[ProtoMember(3)] public string nick_name { get; set; }

		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[ProtoContract]
	public class ReqPlatformLogin : IExtensible
	{
		[ProtoMember(1)] public string user_key { get; set; }
		[ProtoMember(2)] public string access_token { get; set; }

		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[ProtoContract]
	public class ReqSetNickname : IExtensible
	{
		[ProtoMember(1)] public string nickname { get; set; }

		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[ProtoContract]
	public class ReqSoulStoneEquip : IExtensible
	{
		[ProtoMember(1)] public the_nine_define.E_SOULSTONE_TYPE type { get; set; }
		[ProtoMember(2)] public string equip_item_uid { get; set; }

		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[ProtoContract]
	public class ReqSoulStoneUnEquip : IExtensible
	{
		[ProtoMember(1)] public the_nine_define.E_SOULSTONE_TYPE type { get; set; }
		[ProtoMember(2)] public string equip_item_uid { get; set; }

		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[ProtoContract]
	public class ReqUseCoupon : IExtensible
	{
		[ProtoMember(1)] public string coupon_key { get; set; }

		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[ProtoContract]
	public class ReqVerifyVersion : IExtensible
	{
		[ProtoMember(1)] public string current_version { get; set; }

		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[ProtoContract]
	public class ReqWithdrawMembership : IExtensible
	{
		[ProtoMember(1)] public string account_uid { get; set; }

		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[ProtoContract]
	public class ResAccountInven : IExtensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }
		[ProtoMember(2)] public PbufAccountInven inven { get; set; }

		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[ProtoContract]
	public class ResBuyShopItems : IExtensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }
		[ProtoMember(2)] public List<the_nine_messages_game_account.PbufMoney> money { get; } = new List<the_nine_messages_game_account.PbufMoney>();
		[ProtoMember(3)] public List<the_nine_messages_game_account.PbufMoney> buy_moneys { get; } = new List<the_nine_messages_game_account.PbufMoney>();
		[ProtoMember(4)] public List<the_nine_messages_game_account.PbufTicket> tickets { get; } = new List<the_nine_messages_game_account.PbufTicket>();
		[ProtoMember(5)] public List<the_nine_messages_game_item.PbufConsumeItem> consumes { get; } = new List<the_nine_messages_game_item.PbufConsumeItem>();
		[ProtoMember(6)] public List<the_nine_messages_game_item.PbufEquipItem> equips { get; } = new List<the_nine_messages_game_item.PbufEquipItem>();
		[ProtoMember(7)] public List<the_nine_messages_game_item.PbufJewelItem> jewels { get; } = new List<the_nine_messages_game_item.PbufJewelItem>();

		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[ProtoContract]
	public class ResClearStage : IExtensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }
		[ProtoMember(2)] public int total_star_count { get; set; }
		[ProtoMember(3)] public PbufStage stage { get; set; }

		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[ProtoContract]
	public class ResClearWeaponBlessingStage : IExtensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }
		[ProtoMember(2)] public the_nine_messages_game_account.PbufSoulStone soulstone { get; set; }
		[ProtoMember(3)] public bool soulstone_levelup { get; set; }

		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[ProtoContract]
	public class ResCreateUser : IExtensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }
		[ProtoMember(2)] public PbufUser user { get; set; }
		[ProtoMember(3)] public long server_time { get; set; }

		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[ProtoContract]
	public class ResEncounterMasterResult : IExtensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }
		[ProtoMember(2)] public PbufChanceResult chance_result { get; set; }

		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[ProtoContract]
	public class ResEnterStage : IExtensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }

		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[ProtoContract]
	public class ResLogin : IExtensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }
		[ProtoMember(2)] public PbufUser user { get; set; }
		[ProtoMember(3)] public long server_time { get; set; }

		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[ProtoContract]
	public class ResLogout : IExtensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }

		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[ProtoContract]
	public class ResPlatformCreateUser : IExtensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }
		[ProtoMember(2)] public PbufUser user { get; set; }
		[ProtoMember(3)] public long server_time { get; set; }

		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[ProtoContract]
	public class ResPlatformLogin : IExtensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }
		[ProtoMember(2)] public PbufUser user { get; set; }
		[ProtoMember(3)] public long server_time { get; set; }

		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[ProtoContract]
	public class ResRevival : IExtensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }
		[ProtoMember(2)] public the_nine_messages_game_account.PbufMoney money { get; set; }

		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[ProtoContract]
	public class ResSetNickname : IExtensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }
		[ProtoMember(2)] public string nickname { get; set; }

		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[ProtoContract]
	public class ResTrainingStart : IExtensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }
		[ProtoMember(2)] public long training_start_time { get; set; }

		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[ProtoContract]
	public class ResVerifyVersion : IExtensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }

		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[ProtoContract]
	public class ResWithdrawMembership : IExtensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }

		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
}
