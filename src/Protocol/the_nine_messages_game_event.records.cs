using ProtoBuf;
using System.Collections.Generic;

namespace the_nine_messages_game_event
{
	[ProtoContract]
	public class PbufCondition : IExtensible
	{
		[ProtoMember(1)] public int condition { get; set; }
		[ProtoMember(2)] public bool complete { get; set; }
		[ProtoMember(3)] public bool receive_reward { get; set; }

		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[ProtoContract]
	public class PbufEvent : IExtensible
	{
		[ProtoMember(1)] public List<PbufCondition> event_condition { get; } = new List<PbufCondition>();

		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
}
