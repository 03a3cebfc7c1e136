using ProtoBuf;

namespace the_nine_messages_game_sync_pvp
{
	[ProtoContract]
	public class PbufSyncPVPRank : Extensible
	{
	}
}
