using ProtoBuf;
using System.Collections.Generic;

namespace the_nine_messages_game_item
{
	[ProtoContract]
	public class ReqComposeEquipItem : IExtensible
	{
		[ProtoMember(1)] public List<string> equip_item_uid { get; } = new List<string>();

		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[ProtoContract]
	public class ReqComposeEvolutionItem : IExtensible
	{
		[ProtoMember(1)] public int tid { get; set; }
		[ProtoMember(2)] public int evolution_count { get; set; }

		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[ProtoContract]
	public class ReqComposeJewelItem : IExtensible
	{
		[ProtoMember(1)] public List<string> material_item_uid { get; } = new List<string>();

		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[ProtoContract]
	public class ReqEquipItem : IExtensible
	{
		[ProtoMember(1)] public string equip_item_uid { get; set; }

		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[ProtoContract]
	public class ReqEquipJewelItem : IExtensible
	{
		[ProtoMember(1)] public string equip_item_uid { get; set; }
		[ProtoMember(2)] public int equip_item_slot { get; set; }
		[ProtoMember(3)] public string jewel_item_uid { get; set; }

		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[ProtoContract]
	public class ReqReinforceEquipItem : IExtensible
	{
		[ProtoMember(1)] public string reinforce_item_uid { get; set; }
		[ProtoMember(2)] public List<string> material_item_uid { get; } = new List<string>();

		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[ProtoContract]
	public class ReqSellConsumeItem : IExtensible
	{
		[ProtoMember(1)] public List<PbufConsumeItem> sell_item { get; } = new List<PbufConsumeItem>();

		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[ProtoContract]
	public class ReqSellEquipItem : IExtensible
	{
		[ProtoMember(1)] public List<string> sell_item_uid { get; } = new List<string>();

		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[ProtoContract]
	public class ReqSellJewelItem : IExtensible
	{
		[ProtoMember(1)] public List<string> sell_item_uid { get; } = new List<string>();

		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[ProtoContract]
	public class ReqUnEquipItem : IExtensible
	{
		[ProtoMember(1)] public string equip_item_uid { get; set; }

		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[ProtoContract]
	public class ReqUnEquipJewelItem : IExtensible
	{
		[ProtoMember(1)] public int equip_item_slot { get; set; }
		[ProtoMember(2)] public string equip_item_uid { get; set; }

		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[ProtoContract]
	public class ReqUpgradeEquipItem : IExtensible
	{
		[ProtoMember(1)] public string equip_item_uid { get; set; }

		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[ProtoContract]
	public class ReqUpgradeJewelItem : IExtensible
	{
		[ProtoMember(1)] public string jewel_item_uid { get; set; }

		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[ProtoContract]
	public class ResComposeEquipItem : IExtensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }
		[ProtoMember(2)] public List<PbufJewelItem> change_jewel_items { get; } = new List<PbufJewelItem>();
		[ProtoMember(3)] public PbufEquipItem compose_item { get; set; }
		[ProtoMember(4)] public List<string> equip_item_uid { get; } = new List<string>();
		[ProtoMember(5)] public the_nine_messages_game_account.PbufMoney money { get; set; }

		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[ProtoContract]
	public class ResEquipItem : IExtensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }
		[ProtoMember(2)] public List<PbufEquipItem> equip_item { get; } = new List<PbufEquipItem>();

		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[ProtoContract]
	public class ResSellEquipItem : IExtensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }
		[ProtoMember(2)] public List<string> sell_item_uid { get; } = new List<string>();
		[ProtoMember(3)] public the_nine_messages_game_account.PbufMoney money { get; set; }

		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[ProtoContract]
	public class ResUnEquipItem : IExtensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }
		[ProtoMember(2)] public PbufEquipItem unequip_item { get; set; }

		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[ProtoContract]
	public class ResUpgradeEquipItem : IExtensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }
		[ProtoMember(2)] public string equip_item_uid { get; set; }
		[ProtoMember(3)] public List<PbufJewelItem> change_jewel_items { get; } = new List<PbufJewelItem>();
		[ProtoMember(4)] public PbufEquipItem upgrade_item { get; set; }
		[ProtoMember(5)] public PbufConsumeItem evolution_item { get; set; }
		[ProtoMember(6)] public the_nine_messages_game_account.PbufMoney money { get; set; }

		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
}
