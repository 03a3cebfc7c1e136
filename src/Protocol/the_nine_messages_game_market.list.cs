using ProtoBuf;
using System.Collections.Generic;

namespace the_nine_messages_game_market
{
	/// <summary>
	/// A package the user bought: the goods tid and its state.
	/// </summary>
	[ProtoContract]
	public class MapMarketGoodsEntry : IExtensible
	{
		[ProtoMember(1)] public int key { get; set; }
		[ProtoMember(2)] public PbufMarketGoods value { get; set; }

		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// The packages the user bought; read by the market manager.
	/// </summary>
	[ProtoContract]
	public class ResMarketGoodsList : IExtensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }
		[ProtoMember(2)] public List<MapMarketGoodsEntry> goods_list { get; } = new List<MapMarketGoodsEntry>();

		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
}
