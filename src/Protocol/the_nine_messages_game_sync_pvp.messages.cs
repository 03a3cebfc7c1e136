using ProtoBuf;

namespace the_nine_messages_game_sync_pvp
{
	/// <summary>
	/// A real-time PVP message of the room, the sender's own ones too.
	/// </summary>
	[ProtoContract]
	public class NotifySyncPvpMessage : Extensible
	{
		[ProtoMember(1)] public string sender_uid { get; set; }
		[ProtoMember(2)] public string message { get; set; }
	}

	/// <summary>
	/// The real-time PVP match is over; nothing is answered.
	/// </summary>
	[ProtoContract]
	public class ReqSyncPvpEnd : Extensible
	{
		[ProtoMember(1)] public string room_id { get; set; }
		[ProtoMember(2)] public string uid { get; set; }
	}

	/// <summary>
	/// Stops waiting for a real-time PVP match; nothing is answered.
	/// </summary>
	[ProtoContract]
	public class ReqSyncPvpMatchCancel : Extensible
	{
	}

	/// <summary>
	/// A real-time PVP message for the room (JSON text); the server hands it to the room's members as NotifySyncPvpMessage.
	/// </summary>
	[ProtoContract]
	public class ReqSyncPvpMessage : Extensible
	{
		[ProtoMember(1)] public string room_id { get; set; }
		[ProtoMember(2)] public string message { get; set; }
	}

	/// <summary>
	/// Joins the real-time PVP room again after the connection came back; nothing is answered.
	/// </summary>
	[ProtoContract]
	public class ReqSyncPvpReconnect : Extensible
	{
		[ProtoMember(1)] public string room_id { get; set; }
	}
}
