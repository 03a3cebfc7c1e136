/*
 * Protobuf-net messages for the market: one asks for the goods list, the other claims a reward for
 * one goods and condition. The list reply returns goods as MapMarketGoodsEntry pairs, while the
 * reward reply carries only a result code.
 */
using ProtoBuf;
using System.Collections.Generic;

namespace the_nine_messages_game_market
{
	[ProtoContract]
	public class ReqMarketGoodsList : Extensible
	{
	}

	[ProtoContract]
	public class ReqMarketGoodsReward : Extensible
	{
		[ProtoMember(1)] public string goods_uuid { get; set; }
		[ProtoMember(2)] public int goods_tid { get; set; }
		[ProtoMember(3)] public int condition { get; set; }
	}

	/// <summary>
	/// The packages the user bought; read by the market manager.
	/// </summary>
	[ProtoContract]
	public class ResMarketGoodsList : Extensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }
		/// <summary>
		/// This list is get-only and filled by protobuf-net; it is empty, not null, when no goods
		/// were sent.
		/// </summary>
		[ProtoMember(2)] public List<MapMarketGoodsEntry> goods_list { get; } = new List<MapMarketGoodsEntry>();
	}

	[ProtoContract]
	public class ResMarketGoodsReward : Extensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }
	}
}
