using ProtoBuf;
using System.Collections.Generic;

namespace the_nine_messages_game_event
{
	[ProtoContract]
	public class NotifyChangeGameDataKey : IExtensible
	{
		[ProtoMember(1)] public string Type { get; set; }
		[ProtoMember(2)] public string Value { get; set; }

		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[ProtoContract]
	public class NotifyEventCompleted : IExtensible
	{
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[ProtoContract]
	public class ReqEventKey : IExtensible
	{
		[ProtoMember(1)] public string event_key { get; set; }

		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[ProtoContract]
	public class ReqGameDataKey : IExtensible
	{
		[ProtoMember(1)] public string key_name { get; set; }

		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[ProtoContract]
	public class ReqGetEventList : IExtensible
	{
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[ProtoContract]
	public class ReqGetEventReward : IExtensible
	{
		[ProtoMember(1)] public string event_uuid { get; set; }
		[ProtoMember(2)] public int event_tid { get; set; }
		[ProtoMember(3)] public long condition { get; set; }

		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
}
