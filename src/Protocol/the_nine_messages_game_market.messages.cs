using ProtoBuf;
using System.Collections.Generic;

namespace the_nine_messages_game_market
{
	[ProtoContract]
	public class ReqMarketGoodsList : IExtensible
	{
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[ProtoContract]
	public class ReqMarketGoodsReward : IExtensible
	{
		[ProtoMember(1)] public string goods_uuid { get; set; }
		[ProtoMember(2)] public int goods_tid { get; set; }
		[ProtoMember(3)] public int condition { get; set; }

		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[ProtoContract]
	public class ResMarketGoodsReward : IExtensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }

		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
}
