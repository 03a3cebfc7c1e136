using ProtoBuf;
using System.Collections.Generic;

namespace the_nine_messages_game_event
{
	/// <summary>
	/// The user's progress in one event: the event's uuid and its conditions.
	/// </summary>
	[ProtoContract]
	public class MapEventEntry : IExtensible
	{
		[ProtoMember(1)] public string key { get; set; }
		[ProtoMember(2)] public PbufEvent value { get; set; }

		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// The user's progress in every running event; read by the event manager.
	/// </summary>
	[ProtoContract]
	public class ResGetEventList : IExtensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }
		[ProtoMember(2)] public List<MapEventEntry> event_list { get; } = new List<MapEventEntry>();

		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
}
