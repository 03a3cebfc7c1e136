using ProtoBuf;

namespace the_nine_messages_game_world_boss
{
	/// <summary>
	/// One row of the world boss damage ranking.
	/// </summary>
	[ProtoContract]
	public class PbufWorldBossRank : Extensible
	{
		[ProtoMember(1)] public string nickname { get; set; }
		[ProtoMember(2)] public int rank { get; set; }
		[ProtoMember(3)] public long total_damage { get; set; }
	}
}
