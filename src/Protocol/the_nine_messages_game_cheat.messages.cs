using ProtoBuf;
using System.Collections.Generic;

namespace the_nine_messages_game_cheat
{
	[ProtoContract]
	public class ReqChallengeDummyData : IExtensible
	{
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[ProtoContract]
	public class ReqCreateTestUser : IExtensible
	{
		[ProtoMember(1)] public string prefix { get; set; }
		[ProtoMember(2)] public int min { get; set; }
		[ProtoMember(3)] public int max { get; set; }

		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[ProtoContract]
	public class ReqGMCommand : IExtensible
	{
		[ProtoMember(1)] public string command { get; set; }

		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[ProtoContract]
	public class ResChallengeDummyData : IExtensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }

		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[ProtoContract]
	public class ResCreateTestUser : IExtensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }

		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[ProtoContract]
	public class ResGMCommandCharacterContentOpenResult : IExtensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }

		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[ProtoContract]
	public class ResGMCommandCharacterFreeStageResult : IExtensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }

		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[ProtoContract]
	public class ResGMCommandCharacterLevelupResult : IExtensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }
		[ProtoMember(2)] public int level { get; set; }
		[ProtoMember(3)] public long exp { get; set; }

		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[ProtoContract]
	public class ResGMCommandCharacterTrainingPointResult : IExtensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }

		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[ProtoContract]
	public class ResGMCommandConsumeItemResult : IExtensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }
		[ProtoMember(2)] public the_nine_messages_game_item.PbufConsumeItem change_consume { get; set; }

		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[ProtoContract]
	public class ResGMCommandEquipItemResult : IExtensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }
		[ProtoMember(2)] public the_nine_messages_game_item.PbufEquipItem change_equip { get; set; }

		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[ProtoContract]
	public class ResGMCommandJewelItemResult : IExtensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }
		[ProtoMember(2)] public the_nine_messages_game_item.PbufJewelItem change_jewel { get; set; }

		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[ProtoContract]
	public class ResGMCommandMailResult : IExtensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }

		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[ProtoContract]
	public class ResGMCommandMarketResult : IExtensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }

		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[ProtoContract]
	public class ResGMCommandMoneyResult : IExtensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }
		[ProtoMember(2)] public the_nine_messages_game_account.PbufMoney money { get; set; }

		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[ProtoContract]
	public class ResGMCommandQuestResult : IExtensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }
		[ProtoMember(2)] public the_nine_messages_game_quest.PbufQuest quest { get; set; }

		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[ProtoContract]
	public class ResGMCommandSkillResult : IExtensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }
		[ProtoMember(2)] public the_nine_messages_game_skill.PbufSkill learn_skill { get; set; }
		[ProtoMember(3)] public int skill_cost { get; set; }

		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[ProtoContract]
	public class ResGMCommandSkillbookResult : IExtensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }
		[ProtoMember(2)] public the_nine_messages_game_skillbook.PbufSkillbook change_skillbook { get; set; }

		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[ProtoContract]
	public class ResGMCommandSoulstoneLevelupResult : IExtensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }
		[ProtoMember(2)] public the_nine_define.E_SOULSTONE_TYPE type { get; set; }
		[ProtoMember(3)] public int soulstone_level { get; set; }
		[ProtoMember(4)] public int exp { get; set; }

		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[ProtoContract]
	public class ResGMCommandTicketResult : IExtensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }
		[ProtoMember(2)] public the_nine_messages_game_account.PbufTicket ticket { get; set; }

		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[ProtoContract]
	public class ResGMCommandTutorialResult : IExtensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }
		[ProtoMember(2)] public int tutorial_step { get; set; }

		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[ProtoContract]
	public class ResGMCommandWorldBossResult : IExtensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }

		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
}
