using ProtoBuf;
using System.Collections.Generic;

namespace the_nine_messages_game_world_boss
{
	[ProtoContract]
	public class ResWorldBossInfo : IExtensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }
		[ProtoMember(2)] public List<PbufWorldBossRank> ranks { get; } = new List<PbufWorldBossRank>();

		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
}
