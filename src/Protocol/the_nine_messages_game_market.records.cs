/*
 * Protobuf-net records for bought goods. Each MapMarketGoodsEntry pairs an int key with a
 * PbufMarketGoods. That record holds the buy count, a 64-bit expiry value and a list of
 * conditions, each with its own complete and reward-received flags.
 */
using ProtoBuf;
using System.Collections.Generic;

namespace the_nine_messages_game_market
{
	/// <summary>
	/// A package the user bought: the goods tid and its state.
	/// </summary>
	[ProtoContract]
	public class MapMarketGoodsEntry : Extensible
	{
		[ProtoMember(1)] public int key { get; set; }
		[ProtoMember(2)] public PbufMarketGoods value { get; set; }
	}

	[ProtoContract]
	public class PbufMakretCondition : Extensible
	{
		[ProtoMember(1)] public int condition { get; set; }
		[ProtoMember(2)] public bool complete { get; set; }
		[ProtoMember(3)] public bool receive_reward { get; set; }
	}

	[ProtoContract]
	public class PbufMarketGoods : Extensible
	{
		[ProtoMember(1)] public int goods_buy_count { get; set; }
		[ProtoMember(2)] public long expire_at { get; set; }
		[ProtoMember(3)] public List<PbufMakretCondition> market_condition { get; } = new List<PbufMakretCondition>();
	}
}
