using ProtoBuf;

namespace the_nine_messages_game_sync_pvp
{
	/// <summary>
	/// The player's real-time PVP record after a match: its rank, wins and losses.
	/// </summary>
	[ProtoContract]
	public class PbufSyncPVPRank : Extensible
	{
		[ProtoMember(1)] public int rank { get; set; }
		[ProtoMember(2)] public int win_count { get; set; }
		[ProtoMember(3)] public int lose_count { get; set; }
	}

	/// <summary>
	/// A fighter of the room: the user with the character it fights with, its items, and whether
	/// it is the room's master.
	/// </summary>
	[ProtoContract]
	public class PbufSyncPvpUser : Extensible
	{
		[ProtoMember(1)] public the_nine_messages_game.PbufUser user { get; set; }
		[ProtoMember(2)] public the_nine_messages_game.PbufAccountInven inven { get; set; }
		[ProtoMember(3)] public bool master { get; set; }
	}
}
