/*
 * Protocol-buffer contracts for the event feature. Requests carry an event key, a game-data key
 * name or a reward claim. Responses and notifications come back with a result code and, for the
 * list call, the per-event entries. Every class derives from Extensible, so fields it does not
 * declare are kept through a decode and re-encode.
 */
using ProtoBuf;
using System.Collections.Generic;

namespace the_nine_messages_game_event
{
	[ProtoContract]
	public class NotifyChangeGameDataKey : Extensible
	{
		/// <summary>
		/// Type and Value are both free strings; this contract does not restrict the text either
		/// can hold.
		/// </summary>
		[ProtoMember(1)] public string Type { get; set; }
		[ProtoMember(2)] public string Value { get; set; }
	}

	/// <summary>
	/// NotifyEventCompleted declares no fields, so the message type alone carries the whole notice.
	/// </summary>
	[ProtoContract]
	public class NotifyEventCompleted : Extensible
	{
	}

	[ProtoContract]
	public class ReqEventKey : Extensible
	{
		[ProtoMember(1)] public string event_key { get; set; }
	}

	[ProtoContract]
	public class ReqGameDataKey : Extensible
	{
		[ProtoMember(1)] public string key_name { get; set; }
	}

	[ProtoContract]
	public class ReqGetEventList : Extensible
	{
	}

	[ProtoContract]
	public class ReqGetEventReward : Extensible
	{
		/// <summary>
		/// A reward claim names its event twice, by the uuid string and by tid, and adds a long
		/// condition. If the sender leaves them unset, the uuid stays null and the numbers stay 0.
		/// </summary>
		[ProtoMember(1)] public string event_uuid { get; set; }
		[ProtoMember(2)] public int event_tid { get; set; }
		[ProtoMember(3)] public long condition { get; set; }
	}

	/// <summary>
	/// A day's or condition's reward was taken; read by the attendance popups.
	/// </summary>
	[ProtoContract]
	public class ResGetEventReward : Extensible
	{
		/// <summary>
		/// The private _result field only backs the result property, and the serializer reads and
		/// writes it through that property at tag 1.
		/// </summary>
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }
	}

	/// <summary>
	/// The user's progress in every running event; read by the event manager.
	/// </summary>
	[ProtoContract]
	public class ResGetEventList : Extensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }
		/// <summary>
		/// The list is get-only and created empty, so decoding appends entries to it rather than
		/// replacing it. A reply with no events leaves an empty list, never null.
		/// </summary>
		[ProtoMember(2)] public List<MapEventEntry> event_list { get; } = new List<MapEventEntry>();
	}
}
