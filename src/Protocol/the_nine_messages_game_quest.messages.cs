using ProtoBuf;
using System.Collections.Generic;

namespace the_nine_messages_game_quest
{
	/// <summary>
	/// A monster was killed (for hunting quests); nothing is answered.
	/// </summary>
	[ProtoContract]
	public class ReqKillMonster : Extensible
	{
		[ProtoMember(1)] public int monster_tid { get; set; }
	}

	/// <summary>
	/// Accepts a quest from an NPC; the reply is ResQuestAccept.
	/// </summary>
	[ProtoContract]
	public class ReqQuestAccept : Extensible
	{
		[ProtoMember(1)] public the_nine_define.E_QUEST_TYPE quest_type { get; set; }
		[ProtoMember(2)] public int quest_tid { get; set; }
		[ProtoMember(3)] public int npc_tid { get; set; }
	}

	/// <summary>
	/// Takes a finished quest's reward; the reply is ResQuestCompleted.
	/// </summary>
	[ProtoContract]
	public class ReqQuestCompleted : Extensible
	{
		[ProtoMember(1)] public the_nine_define.E_QUEST_TYPE quest_type { get; set; }
		[ProtoMember(2)] public int quest_tid { get; set; }
	}

	[ProtoContract]
	public class ResQuestAccept : Extensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }
		[ProtoMember(2)] public PbufQuest quest { get; set; }
	}

	[ProtoContract]
	public class ResQuestCompleted : Extensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }
		[ProtoMember(2)] public List<the_nine_messages_game_account.PbufMoney> money { get; } = new List<the_nine_messages_game_account.PbufMoney>();
		[ProtoMember(3)] public the_nine_messages_game.PbufStageReward reward { get; set; }
		[ProtoMember(4)] public PbufQuest quest { get; set; }
		[ProtoMember(5)] public PbufQuest connection_quest { get; set; }
	}
}
