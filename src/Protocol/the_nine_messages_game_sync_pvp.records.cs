using ProtoBuf;
using System.Collections.Generic;

namespace the_nine_messages_game_sync_pvp
{
	[ProtoContract]
	public class PbufSyncPVPRank : IExtensible
	{
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
}
