/*
 * Contracts for equipment and jewel items: equipping, unequipping, upgrading, reinforcing,
 * composing and selling. Requests name items by uid strings, except evolution composing, which
 * sends a tid and a count. Equipment responses return the result with the changed items, uid
 * strings and a money balance. The jewel responses carry only the result code.
 */
using ProtoBuf;
using System.Collections.Generic;

namespace the_nine_messages_game_item
{
	[ProtoContract]
	public class ReqComposeEquipItem : Extensible
	{
		/// <summary>
		/// Composition takes a list of uids; it starts empty, and the contract sets no count.
		/// </summary>
		[ProtoMember(1)] public List<string> equip_item_uid { get; } = new List<string>();
	}

	[ProtoContract]
	public class ReqComposeEvolutionItem : Extensible
	{
		[ProtoMember(1)] public int tid { get; set; }
		[ProtoMember(2)] public int evolution_count { get; set; }
	}

	[ProtoContract]
	public class ReqComposeJewelItem : Extensible
	{
		[ProtoMember(1)] public List<string> material_item_uid { get; } = new List<string>();
	}

	[ProtoContract]
	public class ReqEquipItem : Extensible
	{
		[ProtoMember(1)] public string equip_item_uid { get; set; }
	}

	[ProtoContract]
	public class ReqEquipJewelItem : Extensible
	{
		[ProtoMember(1)] public string equip_item_uid { get; set; }
		/// <summary>
		/// The slot is an int index. ReqUnEquipJewelItem uses the same two fields with their tags
		/// reversed, slot at 1 and uid at 2, so match fields by name, not by position, when editing
		/// either.
		/// </summary>
		[ProtoMember(2)] public int equip_item_slot { get; set; }
		[ProtoMember(3)] public string jewel_item_uid { get; set; }
	}

	[ProtoContract]
	public class ReqReinforceEquipItem : Extensible
	{
		[ProtoMember(1)] public string reinforce_item_uid { get; set; }
		[ProtoMember(2)] public List<string> material_item_uid { get; } = new List<string>();
	}

	[ProtoContract]
	public class ReqSellConsumeItem : Extensible
	{
		/// <summary>
		/// Consume items are sold as whole PbufConsumeItem records, while equip and jewel sales
		/// send only uid strings.
		/// </summary>
		[ProtoMember(1)] public List<PbufConsumeItem> sell_item { get; } = new List<PbufConsumeItem>();
	}

	[ProtoContract]
	public class ReqSellEquipItem : Extensible
	{
		[ProtoMember(1)] public List<string> sell_item_uid { get; } = new List<string>();
	}

	[ProtoContract]
	public class ReqSellJewelItem : Extensible
	{
		[ProtoMember(1)] public List<string> sell_item_uid { get; } = new List<string>();
	}

	[ProtoContract]
	public class ReqUnEquipItem : Extensible
	{
		[ProtoMember(1)] public string equip_item_uid { get; set; }
	}

	[ProtoContract]
	public class ReqUnEquipJewelItem : Extensible
	{
		[ProtoMember(1)] public int equip_item_slot { get; set; }
		[ProtoMember(2)] public string equip_item_uid { get; set; }
	}

	[ProtoContract]
	public class ReqUpgradeEquipItem : Extensible
	{
		[ProtoMember(1)] public string equip_item_uid { get; set; }
	}

	[ProtoContract]
	public class ReqUpgradeJewelItem : Extensible
	{
		[ProtoMember(1)] public string jewel_item_uid { get; set; }
	}

	[ProtoContract]
	public class ResComposeEquipItem : Extensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }
		/// <summary>
		/// Compose, reinforce and upgrade responses share this pattern: a jewel list, the resulting
		/// equip item, uid strings and money. ResUpgradeEquipItem puts them at different tags.
		/// </summary>
		[ProtoMember(2)] public List<PbufJewelItem> change_jewel_items { get; } = new List<PbufJewelItem>();
		[ProtoMember(3)] public PbufEquipItem compose_item { get; set; }
		[ProtoMember(4)] public List<string> equip_item_uid { get; } = new List<string>();
		[ProtoMember(5)] public the_nine_messages_game_account.PbufMoney money { get; set; }
	}

	[ProtoContract]
	public class ResEquipItem : Extensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }
		/// <summary>
		/// Equipping returns a list of PbufEquipItem, although the request names only one uid.
		/// </summary>
		[ProtoMember(2)] public List<PbufEquipItem> equip_item { get; } = new List<PbufEquipItem>();
	}

	[ProtoContract]
	public class ResComposeEvolutionItem : Extensible
	{
		/// <summary>
		/// This auto-property without a backing field is the same tag-1 result on the wire as the
		/// backed form used elsewhere.
		/// </summary>
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get; set; }
	}

	[ProtoContract]
	public class ResComposeJewelItem : Extensible
	{
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get; set; }
	}

	[ProtoContract]
	public class ResEquipJewelItem : Extensible
	{
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get; set; }
	}

	[ProtoContract]
	public class ResSellJewelItem : Extensible
	{
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get; set; }
	}

	[ProtoContract]
	public class ResUnEquipJewelItem : Extensible
	{
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get; set; }
	}

	[ProtoContract]
	public class ResUpgradeJewelItem : Extensible
	{
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get; set; }
	}

	[ProtoContract]
	public class ResReinforceEquipItem : Extensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }
		[ProtoMember(2)] public List<PbufJewelItem> change_jewel_items { get; } = new List<PbufJewelItem>();
		[ProtoMember(3)] public PbufEquipItem reinforce_item { get; set; }
		[ProtoMember(4)] public List<string> material_item_uid { get; } = new List<string>();
		[ProtoMember(5)] public the_nine_messages_game_account.PbufMoney money { get; set; }
	}

	[ProtoContract]
	public class ResSellEquipItem : Extensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }
		[ProtoMember(2)] public List<string> sell_item_uid { get; } = new List<string>();
		/// <summary>
		/// Selling returns the sold uid strings and a PbufMoney balance.
		/// </summary>
		[ProtoMember(3)] public the_nine_messages_game_account.PbufMoney money { get; set; }
	}

	[ProtoContract]
	public class ResUnEquipItem : Extensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }
		[ProtoMember(2)] public PbufEquipItem unequip_item { get; set; }
	}

	[ProtoContract]
	public class ResUpgradeEquipItem : Extensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }
		[ProtoMember(2)] public string equip_item_uid { get; set; }
		[ProtoMember(3)] public List<PbufJewelItem> change_jewel_items { get; } = new List<PbufJewelItem>();
		[ProtoMember(4)] public PbufEquipItem upgrade_item { get; set; }
		/// <summary>
		/// Upgrade is the only response here that also returns a PbufConsumeItem, at tag 5, beside
		/// the money at tag 6.
		/// </summary>
		[ProtoMember(5)] public PbufConsumeItem evolution_item { get; set; }
		[ProtoMember(6)] public the_nine_messages_game_account.PbufMoney money { get; set; }
	}
}
