using ProtoBuf;
using System.Collections.Generic;

namespace the_nine_messages_game_async_pvp
{
	[ProtoContract]
	public class NotifyChallengeFixReward : IExtensible
	{
		[ProtoMember(1)] public int win_count { get; set; }

		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[ProtoContract]
	public class ReqEndAsyncPVP : IExtensible
	{
		[ProtoMember(1)] public the_nine_define.E_PVP_RESULT result { get; set; }

		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[ProtoContract]
	public class ReqGetAsyncPVPReward : IExtensible
	{
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[ProtoContract]
	public class ReqStartAsyncPVP : IExtensible
	{
		[ProtoMember(1)] public string except_name { get; set; }

		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[ProtoContract]
	public class ReqStartAsyncPVPContinue : IExtensible
	{
		[ProtoMember(1)] public string except_name { get; set; }

		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[ProtoContract]
	public class ResEndAsyncPVP : IExtensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }
		[ProtoMember(2)] public int win_count { get; set; }
		[ProtoMember(3)] public int total_reward { get; set; }

		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
}
