/*
 * Protobuf-net contracts for item records: consume items as tid and count, equip items with level,
 * exp and jewel sockets, and jewels with one main option and a list of random options. Each
 * Map…Entry class puts key in field 1 and value in field 2. That is the layout protobuf uses for
 * one entry of a map, so a list of them carries a whole map on the wire.
 */
using ProtoBuf;
using System.Collections.Generic;

namespace the_nine_messages_game_item
{
	[ProtoContract]
	public class MapEquipEntry : Extensible
	{
		[ProtoMember(1)] public int key { get; set; }
		[ProtoMember(2)] public string value { get; set; }
	}

	/// <summary>
	/// A jewel socket of an equip item: socket index and the jewel item uid.
	/// </summary>
	[ProtoContract]
	public class MapEquipJewelEntry : Extensible
	{
		[ProtoMember(1)] public int key { get; set; }
		[ProtoMember(2)] public string value { get; set; }
	}

	[ProtoContract]
	public class MapEquipSlotEntry : Extensible
	{
		/// <summary>
		/// The key is an enum from the_nine_define, and protobuf-net writes it as its integer
		/// value, so renumbering that enum changes what old data decodes to.
		/// </summary>
		[ProtoMember(1)] public the_nine_define.E_SKILL_PRESET_TYPE key { get; set; }
		[ProtoMember(2)] public int value { get; set; }
	}

	[ProtoContract]
	public class PbufConsumeItem : Extensible
	{
		[ProtoMember(1)] public int tid { get; set; }
		[ProtoMember(2)] public int num { get; set; }
	}

	[ProtoContract]
	public class PbufEquipItem : Extensible
	{
		[ProtoMember(1)] public string uid { get; set; }
		[ProtoMember(2)] public int tid { get; set; }
		[ProtoMember(3)] public int level { get; set; }
		[ProtoMember(4)] public int exp { get; set; }
		[ProtoMember(5)] public int equipped { get; set; }
		/// <summary>
		/// This list is get-only and created empty, so protobuf-net adds decoded entries into it.
		/// It is never null, even when no socket was sent.
		/// </summary>
		[ProtoMember(6)] public List<MapEquipJewelEntry> map_jewel_socket { get; } = new List<MapEquipJewelEntry>();
	}

	[ProtoContract]
	public class PbufItemOpt : Extensible
	{
		[ProtoMember(1)] public int option_type { get; set; }
		[ProtoMember(2)] public int option_type_value { get; set; }
		[ProtoMember(3)] public int option_active_type { get; set; }
		[ProtoMember(4)] public float option_ablility_value { get; set; }
	}

	[ProtoContract]
	public class PbufJewelItem : Extensible
	{
		[ProtoMember(1)] public string uid { get; set; }
		[ProtoMember(2)] public int tid { get; set; }
		[ProtoMember(3)] public string equip_uid { get; set; }
		[ProtoMember(4)] public PbufItemOpt main_option { get; set; }
		[ProtoMember(5)] public List<PbufItemOpt> random_option { get; } = new List<PbufItemOpt>();
	}
}
