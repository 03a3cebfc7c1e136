using ProtoBuf;
using System.Collections.Generic;

namespace the_nine_messages_game_account
{
	[ProtoContract]
	public class PbufMoney : IExtensible
	{
		[ProtoMember(1)] public the_nine_define.E_MONEY_TYPE type { get; set; }
		[ProtoMember(2)] public int count { get; set; }

		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[ProtoContract]
	public class PbufSoulStone : IExtensible
	{
		[ProtoMember(1)] public the_nine_define.E_SOULSTONE_TYPE type { get; set; }
		[ProtoMember(2)] public int level { get; set; }
		[ProtoMember(3)] public int exp { get; set; }

		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[ProtoContract]
	public class PbufSoulStoneSlot : IExtensible
	{
		[ProtoMember(1)] public the_nine_define.E_SOULSTONE_TYPE type { get; set; }
		[ProtoMember(2)] public string uid { get; set; }

		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// A ticket balance sent with rewards; read only by the game manager.
	/// </summary>
	[ProtoContract]
	public class PbufTicket : IExtensible
	{
		[ProtoMember(1)] public the_nine_define.E_TICKET_TYPE type { get; set; }
		[ProtoMember(2)] public int count { get; set; }

		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
}
