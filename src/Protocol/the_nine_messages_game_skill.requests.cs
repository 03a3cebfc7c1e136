using ProtoBuf;
using System.Collections.Generic;

namespace the_nine_messages_game_skill
{
	/// <summary>
	/// Lets the server fill a skill preset's slots; the reply is ResAutoEquipSkill.
	/// </summary>
	[ProtoContract]
	public class ReqAutoEquipSkill : IExtensible
	{
		[ProtoMember(1)] public the_nine_define.E_SKILL_PRESET_TYPE preset_type { get; set; }

		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// The skill preset entries that changed; the reply is ResSaveSkillPreset.
	/// </summary>
	[ProtoContract]
	public class ReqSaveSkillPreset : IExtensible
	{
		[ProtoMember(1)] public List<MapSkillPresetEntry> map_skill_preset { get; } = new List<MapSkillPresetEntry>();

		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// Takes a skill book out of a skill's slot; the reply is ResUnEquipSkillbook.
	/// </summary>
	[ProtoContract]
	public class ReqUnEquipSkillbook : IExtensible
	{
		[ProtoMember(1)] public int skill_tid { get; set; }
		[ProtoMember(2)] public string skillbook_uid { get; set; }
		[ProtoMember(3)] public int slot_index { get; set; }

		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// Upgrades a skill book with the material books; the reply is ResUpgradeSkillBook.
	/// </summary>
	[ProtoContract]
	public class ReqUpgradeSkillBook : IExtensible
	{
		[ProtoMember(1)] public List<string> material_skillbook_uid { get; } = new List<string>();
		[ProtoMember(2)] public string skillbook_uid { get; set; }

		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
}
