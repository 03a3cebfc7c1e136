using ProtoBuf;
using System.Collections.Generic;

namespace the_nine_messages_game_skill
{
	[ProtoContract]
	public class ResAutoEquipSkill : IExtensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }
		[ProtoMember(2)] public List<MapSkillPresetEntry> map_skill_preset { get; } = new List<MapSkillPresetEntry>();

		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[ProtoContract]
	public class ResSaveSkillPreset : IExtensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }
		[ProtoMember(2)] public List<PbufSkill> change_skill_list { get; } = new List<PbufSkill>();
		[ProtoMember(3)] public List<MapSkillPresetEntry> map_skill_preset { get; } = new List<MapSkillPresetEntry>();

		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[ProtoContract]
	public class ResUnEquipSkillbook : IExtensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }
		[ProtoMember(2)] public PbufSkill skill { get; set; }
		[ProtoMember(3)] public the_nine_messages_game_skillbook.PbufSkillbook skillbook { get; set; }
		[ProtoMember(4)] public the_nine_messages_game_account.PbufMoney money { get; set; }

		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[ProtoContract]
	public class ResUpgradeSkillBook : IExtensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }
		[ProtoMember(2)] public List<string> change_skillbook_uid { get; } = new List<string>();
		[ProtoMember(3)] public the_nine_messages_game_skillbook.PbufSkillbook skillbook { get; set; }
		[ProtoMember(4)] public the_nine_messages_game_account.PbufMoney money { get; set; }
		[ProtoMember(5)] public PbufSkill skill { get; set; }

		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
}
