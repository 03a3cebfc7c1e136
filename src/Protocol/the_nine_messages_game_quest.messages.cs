using ProtoBuf;
using System.Collections.Generic;

namespace the_nine_messages_game_quest
{
	[ProtoContract]
	public class ResQuestAccept : IExtensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }
		[ProtoMember(2)] public PbufQuest quest { get; set; }

		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[ProtoContract]
	public class ResQuestCompleted : IExtensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }
		[ProtoMember(2)] public List<the_nine_messages_game_account.PbufMoney> money { get; } = new List<the_nine_messages_game_account.PbufMoney>();
		[ProtoMember(3)] public the_nine_messages_game.PbufStageReward reward { get; set; }
		[ProtoMember(4)] public PbufQuest quest { get; set; }
		[ProtoMember(5)] public PbufQuest connection_quest { get; set; }

		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
}
