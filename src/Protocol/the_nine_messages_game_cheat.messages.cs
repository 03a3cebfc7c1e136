/*
 * Cheat-namespace contracts: a dummy-data request, a bulk test-user request and a free-text
 * command, plus one Res class per kind of command outcome. Every Res class carries E_PROTO_RESULT
 * at tag 1, and those tied to a record also return that record at later tags.
 */
using ProtoBuf;

namespace the_nine_messages_game_cheat
{
	/// <summary>
	/// No fields; the request is the message type alone.
	/// </summary>
	[ProtoContract]
	public class ReqChallengeDummyData : Extensible
	{
	}

	[ProtoContract]
	public class ReqCreateTestUser : Extensible
	{
		/// <summary>
		/// prefix is a string and min and max are ints; nothing in this type checks that min is at
		/// most max, and ResCreateTestUser returns only a result.
		/// </summary>
		[ProtoMember(1)] public string prefix { get; set; }
		[ProtoMember(2)] public int min { get; set; }
		[ProtoMember(3)] public int max { get; set; }
	}

	[ProtoContract]
	public class ReqGMCommand : Extensible
	{
		/// <summary>
		/// The whole command is one string whose syntax is not defined here; the
		/// ResGMCommand...Result types below each carry one kind of outcome.
		/// </summary>
		[ProtoMember(1)] public string command { get; set; }
	}

	[ProtoContract]
	public class ResChallengeDummyData : Extensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		/// <summary>
		/// Carries nothing beyond the result code; the content-open, free-stage, training-point,
		/// mail, market and world-boss results, as well as ResCreateTestUser, share this shape.
		/// </summary>
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }
	}

	[ProtoContract]
	public class ResCreateTestUser : Extensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }
	}

	[ProtoContract]
	public class ResGMCommandCharacterContentOpenResult : Extensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }
	}

	[ProtoContract]
	public class ResGMCommandCharacterFreeStageResult : Extensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }
	}

	[ProtoContract]
	public class ResGMCommandCharacterLevelupResult : Extensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }
		/// <summary>
		/// level is an int and exp a long, matching the types of PbufCharacter.level and exp, so
		/// they can be copied straight across.
		/// </summary>
		[ProtoMember(2)] public int level { get; set; }
		[ProtoMember(3)] public long exp { get; set; }
	}

	[ProtoContract]
	public class ResGMCommandCharacterTrainingPointResult : Extensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }
	}

	[ProtoContract]
	public class ResGMCommandConsumeItemResult : Extensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }
		/// <summary>
		/// change_consume, change_equip and change_jewel are each one item record, null when the
		/// tag is absent.
		/// </summary>
		[ProtoMember(2)] public the_nine_messages_game_item.PbufConsumeItem change_consume { get; set; }
	}

	[ProtoContract]
	public class ResGMCommandEquipItemResult : Extensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }
		[ProtoMember(2)] public the_nine_messages_game_item.PbufEquipItem change_equip { get; set; }
	}

	[ProtoContract]
	public class ResGMCommandJewelItemResult : Extensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }
		[ProtoMember(2)] public the_nine_messages_game_item.PbufJewelItem change_jewel { get; set; }
	}

	[ProtoContract]
	public class ResGMCommandMailResult : Extensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }
	}

	[ProtoContract]
	public class ResGMCommandMarketResult : Extensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }
	}

	[ProtoContract]
	public class ResGMCommandMoneyResult : Extensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }
		/// <summary>
		/// money is one type/count pair, null if tag 2 is missing.
		/// </summary>
		[ProtoMember(2)] public the_nine_messages_game_account.PbufMoney money { get; set; }
	}

	[ProtoContract]
	public class ResGMCommandQuestResult : Extensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }
		/// <summary>
		/// quest is a the_nine_messages_game_quest.PbufQuest, null when absent.
		/// </summary>
		[ProtoMember(2)] public the_nine_messages_game_quest.PbufQuest quest { get; set; }
	}

	[ProtoContract]
	public class ResGMCommandSkillResult : Extensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }
		/// <summary>
		/// learn_skill is one PbufSkill; skill_cost is an int, like PbufCharacter.skill_cost at tag
		/// 14.
		/// </summary>
		[ProtoMember(2)] public the_nine_messages_game_skill.PbufSkill learn_skill { get; set; }
		[ProtoMember(3)] public int skill_cost { get; set; }
	}

	[ProtoContract]
	public class ResGMCommandSkillbookResult : Extensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }
		/// <summary>
		/// change_skillbook is null when tag 2 is absent.
		/// </summary>
		[ProtoMember(2)] public the_nine_messages_game_skillbook.PbufSkillbook change_skillbook { get; set; }
	}

	[ProtoContract]
	public class ResGMCommandSoulstoneLevelupResult : Extensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }
		[ProtoMember(2)] public the_nine_define.E_SOULSTONE_TYPE type { get; set; }
		/// <summary>
		/// soulstone_level and exp are ints, the pair UpdateSoulStone takes, and type names the
		/// soul stone they belong to.
		/// </summary>
		[ProtoMember(3)] public int soulstone_level { get; set; }
		[ProtoMember(4)] public int exp { get; set; }
	}

	[ProtoContract]
	public class ResGMCommandTicketResult : Extensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }
		/// <summary>
		/// ticket is one PbufTicket, a type plus a count.
		/// </summary>
		[ProtoMember(2)] public the_nine_messages_game_account.PbufTicket ticket { get; set; }
	}

	[ProtoContract]
	public class ResGMCommandTutorialResult : Extensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }
		/// <summary>
		/// An int, like PbufUser.tutorial_step.
		/// </summary>
		[ProtoMember(2)] public int tutorial_step { get; set; }
	}

	[ProtoContract]
	public class ResGMCommandWorldBossResult : Extensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }
	}
}
