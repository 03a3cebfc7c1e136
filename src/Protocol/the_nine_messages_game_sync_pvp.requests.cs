using ProtoBuf;
using System.Collections.Generic;

namespace the_nine_messages_game_sync_pvp
{
	/// <summary>
	/// A real-time PVP message of the room, the sender's own ones too.
	/// </summary>
	[ProtoContract]
	public class NotifySyncPvpMessage : IExtensible
	{
		[ProtoMember(1)] public string sender_uid { get; set; }
		[ProtoMember(2)] public string message { get; set; }

		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// The real-time PVP match is over; nothing is answered.
	/// </summary>
	[ProtoContract]
	public class ReqSyncPvpEnd : IExtensible
	{
		[ProtoMember(1)] public string room_id { get; set; }
		[ProtoMember(2)] public string uid { get; set; }

		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// Stops waiting for a real-time PVP match; nothing is answered.
	/// </summary>
	[ProtoContract]
	public class ReqSyncPvpMatchCancel : IExtensible
	{

		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// A real-time PVP message for the room (JSON text); the server hands it to the room's members as NotifySyncPvpMessage.
	/// </summary>
	[ProtoContract]
	public class ReqSyncPvpMessage : IExtensible
	{
		[ProtoMember(1)] public string room_id { get; set; }
		[ProtoMember(2)] public string message { get; set; }

		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// Joins the real-time PVP room again after the connection came back; nothing is answered.
	/// </summary>
	[ProtoContract]
	public class ReqSyncPvpReconnect : IExtensible
	{
		[ProtoMember(1)] public string room_id { get; set; }

		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
}
