using ProtoBuf;
using System.Collections.Generic;

namespace the_nine_messages_game_skill
{
	/// <summary>
	/// Lets the server fill a skill preset's slots; the reply is ResAutoEquipSkill.
	/// </summary>
	[ProtoContract]
	public class ReqAutoEquipSkill : Extensible
	{
		[ProtoMember(1)] public the_nine_define.E_SKILL_PRESET_TYPE preset_type { get; set; }
	}

	/// <summary>
	/// The skill preset entries that changed; the reply is ResSaveSkillPreset.
	/// </summary>
	[ProtoContract]
	public class ReqSaveSkillPreset : Extensible
	{
		[ProtoMember(1)] public List<MapSkillPresetEntry> map_skill_preset { get; } = new List<MapSkillPresetEntry>();
	}

	/// <summary>
	/// Fits a skill book into a skill's slot (the skill is learned with its first book); the reply
	/// is ResEquipSkillbook.
	/// </summary>
	[ProtoContract]
	public class ReqEquipSkillbook : Extensible
	{
		[ProtoMember(1)] public int skill_tid { get; set; }
		[ProtoMember(2)] public string skillbook_uid { get; set; }
		[ProtoMember(3)] public int slot_index { get; set; }
	}

	/// <summary>
	/// Takes a skill book out of a skill's slot; the reply is ResUnEquipSkillbook.
	/// </summary>
	[ProtoContract]
	public class ReqUnEquipSkillbook : Extensible
	{
		[ProtoMember(1)] public int skill_tid { get; set; }
		[ProtoMember(2)] public string skillbook_uid { get; set; }
		[ProtoMember(3)] public int slot_index { get; set; }
	}

	/// <summary>
	/// Upgrades a skill book with the material books; the reply is ResUpgradeSkillBook.
	/// </summary>
	[ProtoContract]
	public class ReqUpgradeSkillBook : Extensible
	{
		[ProtoMember(1)] public List<string> material_skillbook_uid { get; } = new List<string>();
		[ProtoMember(2)] public string skillbook_uid { get; set; }
	}

	[ProtoContract]
	public class ResAutoEquipSkill : Extensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }
		[ProtoMember(2)] public List<MapSkillPresetEntry> map_skill_preset { get; } = new List<MapSkillPresetEntry>();
	}

	[ProtoContract]
	public class ResSaveSkillPreset : Extensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }
		[ProtoMember(2)] public List<PbufSkill> change_skill_list { get; } = new List<PbufSkill>();
		[ProtoMember(3)] public List<MapSkillPresetEntry> map_skill_preset { get; } = new List<MapSkillPresetEntry>();
	}

	/// <summary>
	/// The skill with its book, the book fitted and the one it replaced (none for an empty slot).
	/// </summary>
	[ProtoContract]
	public class ResEquipSkillbook : Extensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }
		[ProtoMember(2)] public PbufSkill skill { get; set; }
		[ProtoMember(3)] public the_nine_messages_game_skillbook.PbufSkillbook skillbook { get; set; }
		[ProtoMember(4)] public the_nine_messages_game_skillbook.PbufSkillbook release_skillbook { get; set; }
	}

	[ProtoContract]
	public class ResUnEquipSkillbook : Extensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }
		[ProtoMember(2)] public PbufSkill skill { get; set; }
		[ProtoMember(3)] public the_nine_messages_game_skillbook.PbufSkillbook skillbook { get; set; }
		[ProtoMember(4)] public the_nine_messages_game_account.PbufMoney money { get; set; }
	}

	[ProtoContract]
	public class ResUpgradeSkillBook : Extensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }
		[ProtoMember(2)] public List<string> change_skillbook_uid { get; } = new List<string>();
		[ProtoMember(3)] public the_nine_messages_game_skillbook.PbufSkillbook skillbook { get; set; }
		[ProtoMember(4)] public the_nine_messages_game_account.PbufMoney money { get; set; }
		[ProtoMember(5)] public PbufSkill skill { get; set; }
	}
}
