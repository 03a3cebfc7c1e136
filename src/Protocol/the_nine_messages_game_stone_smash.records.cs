/*
 * Protobuf-net records for the stone smash ranking. Each rank unit names a user by uid, nickname
 * and char_id, and gives the rank, total damage as a 64-bit value and a float percentage.
 */
using ProtoBuf;
using System.Collections.Generic;

namespace the_nine_messages_game_stone_smash
{
	/// <summary>
	/// The rank list with the player's own total damage and reward state.
	/// </summary>
	[ProtoContract]
	public class PbufStoneSmashRankList : Extensible
	{
		[ProtoMember(1)] public List<PbufStoneSmashRankListUnit> rank_list { get; } = new List<PbufStoneSmashRankListUnit>();
		[ProtoMember(2)] public long total_damage { get; set; }
		[ProtoMember(3)] public bool is_get_reward { get; set; }
	}

	[ProtoContract]
	public class PbufStoneSmashRankListUnit : Extensible
	{
		[ProtoMember(1)] public string user_uid { get; set; }
		[ProtoMember(2)] public string nickname { get; set; }
		[ProtoMember(3)] public int char_id { get; set; }
		[ProtoMember(4)] public int rank { get; set; }
		[ProtoMember(5)] public long total_damage { get; set; }
		[ProtoMember(6)] public float percentage { get; set; }
	}
}
