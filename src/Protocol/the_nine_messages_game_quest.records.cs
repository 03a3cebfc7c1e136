using ProtoBuf;
using System.Collections.Generic;

namespace the_nine_messages_game_quest
{
	[ProtoContract]
	public class PbufQuest : IExtensible
	{
		[ProtoMember(1)] public int quest_tid { get; set; }

		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
}
