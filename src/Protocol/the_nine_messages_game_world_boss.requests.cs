using ProtoBuf;
using System.Collections.Generic;

namespace the_nine_messages_game_world_boss
{
	/// <summary>
	/// Leaves the world boss raid; the reply is ResLeaveWorldBoss.
	/// </summary>
	[ProtoContract]
	public class ReqLeaveWorldBoss : IExtensible
	{

		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// The raid is left; the client goes back to its town.
	/// </summary>
	[ProtoContract]
	public class ResLeaveWorldBoss : IExtensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }

		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// Asks for a world boss stage's ranking; the reply is ResWorldBossInfo.
	/// </summary>
	[ProtoContract]
	public class ReqWorldBossInfo : IExtensible
	{
		[ProtoMember(1)] public int stage_tid { get; set; }

		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
}
