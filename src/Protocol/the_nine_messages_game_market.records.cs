using ProtoBuf;
using System.Collections.Generic;

namespace the_nine_messages_game_market
{
	[ProtoContract]
	public class PbufMakretCondition : IExtensible
	{
		[ProtoMember(1)] public int condition { get; set; }
		[ProtoMember(2)] public bool complete { get; set; }
		[ProtoMember(3)] public bool receive_reward { get; set; }

		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[ProtoContract]
	public class PbufMarketGoods : IExtensible
	{
		[ProtoMember(1)] public int goods_buy_count { get; set; }
		[ProtoMember(2)] public long expire_at { get; set; }
		[ProtoMember(3)] public List<PbufMakretCondition> market_condition { get; } = new List<PbufMakretCondition>();

		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
}
