/*
 * Protobuf-net records for skills and skill presets. A preset type keys a PbufSkillPreset, which
 * maps an int slot key to a PbufSkillSlot holding a list of skill ints. A PbufSkill carries its
 * stats plus a map from preset type to an int, reusing MapEquipSlotEntry from the item records.
 */
using ProtoBuf;
using System.Collections.Generic;

namespace the_nine_messages_game_skill
{
	[ProtoContract]
	public class MapSkillPresetEntry : Extensible
	{
		[ProtoMember(1)] public the_nine_define.E_SKILL_PRESET_TYPE key { get; set; }
		[ProtoMember(2)] public PbufSkillPreset value { get; set; }
	}

	[ProtoContract]
	public class MapSkillSlotEntry : Extensible
	{
		[ProtoMember(1)] public int key { get; set; }
		[ProtoMember(2)] public PbufSkillSlot value { get; set; }
	}

	[ProtoContract]
	public class PbufSkill : Extensible
	{
		[ProtoMember(1)] public int tid { get; set; }
		[ProtoMember(2)] public the_nine_define.E_SKILL_TYPE type { get; set; }
		[ProtoMember(3)] public int ability_type { get; set; }
		[ProtoMember(4)] public float ability_value { get; set; }
		[ProtoMember(5)] public int cost { get; set; }
		[ProtoMember(6)] public List<the_nine_messages_game_item.MapEquipSlotEntry> map_equip_slot { get; } = new List<the_nine_messages_game_item.MapEquipSlotEntry>();
	}

	[ProtoContract]
	public class PbufSkillPreset : Extensible
	{
		[ProtoMember(1)] public List<MapSkillSlotEntry> map_skill_preset { get; } = new List<MapSkillSlotEntry>();
	}

	[ProtoContract]
	public class PbufSkillSlot : Extensible
	{
		/// <summary>
		/// This is written as a repeated int field; protobuf-net adds into this existing list,
		/// which is never null.
		/// </summary>
		[ProtoMember(1)] public List<int> skills { get; } = new List<int>();
	}
}
