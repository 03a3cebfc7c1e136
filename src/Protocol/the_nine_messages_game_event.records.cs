using ProtoBuf;
using System.Collections.Generic;

namespace the_nine_messages_game_event
{
	/// <summary>
	/// The user's progress in one event: the event's uuid and its conditions.
	/// </summary>
	[ProtoContract]
	public class MapEventEntry : Extensible
	{
		[ProtoMember(1)] public string key { get; set; }
		[ProtoMember(2)] public PbufEvent value { get; set; }
	}

	[ProtoContract]
	public class PbufCondition : Extensible
	{
		[ProtoMember(1)] public int condition { get; set; }
		[ProtoMember(2)] public bool complete { get; set; }
		[ProtoMember(3)] public bool receive_reward { get; set; }
	}

	[ProtoContract]
	public class PbufEvent : Extensible
	{
		[ProtoMember(1)] public List<PbufCondition> event_condition { get; } = new List<PbufCondition>();
	}
}
