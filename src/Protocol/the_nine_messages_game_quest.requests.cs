using ProtoBuf;
using System.Collections.Generic;

namespace the_nine_messages_game_quest
{
	/// <summary>
	/// A monster was killed (for hunting quests); nothing is answered.
	/// </summary>
	[ProtoContract]
	public class ReqKillMonster : IExtensible
	{
		[ProtoMember(1)] public int monster_tid { get; set; }

		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// Accepts a quest from an NPC; the reply is ResQuestAccept.
	/// </summary>
	[ProtoContract]
	public class ReqQuestAccept : IExtensible
	{
		[ProtoMember(1)] public the_nine_define.E_QUEST_TYPE quest_type { get; set; }
		[ProtoMember(2)] public int quest_tid { get; set; }
		[ProtoMember(3)] public int npc_tid { get; set; }

		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// Takes a finished quest's reward; the reply is ResQuestCompleted.
	/// </summary>
	[ProtoContract]
	public class ReqQuestCompleted : IExtensible
	{
		[ProtoMember(1)] public the_nine_define.E_QUEST_TYPE quest_type { get; set; }
		[ProtoMember(2)] public int quest_tid { get; set; }

		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
}
