// Stand-in for the Funapi client plugin's message envelopes (protobuf-net messages). A FunMessage
// carries one game message as a protobuf extension field numbered by its message type (see
// FunapiMessage); the type's name travels beside it, as the transport's header does. A
// FunMulticastMessage carries one channel operation of the multicast (chat) service, and a chat
// payload as the extension field numbered MulticastMessageType.chat.
using System.Collections.Generic;
using ProtoBuf;

namespace funapi.network.fun_message
{
	/// <summary>Has no fields of its own, so every field number from 1 up is free for a message type.</summary>
	[ProtoContract]
	public class FunMessage : Extensible
	{
	}
}

namespace funapi.service.multicast_message
{
	/// <summary>Extension field numbers of FunMulticastMessage's payloads.</summary>
	public enum MulticastMessageType
	{
		chat = 16,
	}

	/// <summary>
	/// One multicast operation, from a client to the server or back:
	/// - join: the sender joins the channel; the server answers every member, the joiner too, with
	///   the same message, or the joiner alone with error_code set.
	/// - leave: the sender leaves the channel; the server tells every member, the leaver too.
	/// - channel_list: a request for the channel list; the answer has it set too and fills channels.
	/// - none of these: a payload for the channel's members (the sender gets it back only if bounce).
	/// </summary>
	[ProtoContract]
	public class FunMulticastMessage : Extensible
	{
		public enum ErrorCode
		{
			kNone = 0,
			kAlreadyJoined,
			kAlreadyLeft,
		}

		[ProtoMember(1)] public string channel = string.Empty;
		[ProtoMember(2)] public bool bounce;
		[ProtoMember(3)] public string sender = string.Empty;
		[ProtoMember(4)] public bool join;
		[ProtoMember(5)] public bool leave;
		[ProtoMember(6)] public ErrorCode error_code = ErrorCode.kNone;
		[ProtoMember(7)] public bool channel_list;
		[ProtoMember(8)] public List<FunMulticastChannelListMessage> channels = new List<FunMulticastChannelListMessage>();
	}

	[ProtoContract]
	public class FunMulticastChannelListMessage
	{
		[ProtoMember(1)] public string channel_name = string.Empty;
		[ProtoMember(2)] public uint num_members;
	}
}
