using ProtoBuf;

namespace the_nine_messages_game_sync_pvp
{
	/// <summary>
	/// A second of the count before the battle of the room (0: the battle starts).
	/// </summary>
	[ProtoContract]
	public class NotifySyncPvpCountDown : Extensible
	{
		[ProtoMember(1)] public int countdown { get; set; }
	}

	/// <summary>
	/// An opponent is found: the room and its two fighters.
	/// </summary>
	[ProtoContract]
	public class NotifySyncPvpEnterRoom : Extensible
	{
		[ProtoMember(1)] public string room_id { get; set; }
		[ProtoMember(2)] public System.Collections.Generic.List<PbufSyncPvpUser> users { get; } = new System.Collections.Generic.List<PbufSyncPvpUser>();
	}

	/// <summary>
	/// The match of the room is over (after ReqSyncPvpEnd): its winner (empty: a draw), the
	/// player's record, the reward it gave (the amounts given) and the money held after it.
	/// </summary>
	[ProtoContract]
	public class NotifySyncPvpEnd : Extensible
	{
		[ProtoMember(1)] public string room_id { get; set; }
		[ProtoMember(2)] public string win_uid { get; set; }
		[ProtoMember(3)] public PbufSyncPVPRank rank { get; set; }
		[ProtoMember(4)] public System.Collections.Generic.List<the_nine_messages_game_account.PbufMoney> rewards { get; } = new System.Collections.Generic.List<the_nine_messages_game_account.PbufMoney>();
		[ProtoMember(5)] public System.Collections.Generic.List<the_nine_messages_game_account.PbufMoney> moneys { get; } = new System.Collections.Generic.List<the_nine_messages_game_account.PbufMoney>();
	}

	/// <summary>
	/// The wait for a match ended without one (after ReqSyncPvpMatchCancel).
	/// </summary>
	[ProtoContract]
	public class NotifySyncPvpMatchCancel : Extensible
	{
	}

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
	/// The real-time PVP match is over (uid: its winner); the server tells the room
	/// NotifySyncPvpEnd.
	/// </summary>
	[ProtoContract]
	public class ReqSyncPvpEnd : Extensible
	{
		[ProtoMember(1)] public string room_id { get; set; }
		[ProtoMember(2)] public string uid { get; set; }
	}

	/// <summary>
	/// Waits for a real-time PVP match; nothing is answered: the server tells NotifySyncPvpEnterRoom
	/// when it has paired the player.
	/// </summary>
	[ProtoContract]
	public class ReqSyncPvpMatch : Extensible
	{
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
