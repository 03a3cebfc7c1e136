using ProtoBuf;
using System.Collections.Generic;

namespace the_nine_messages_game_stone_smash
{
	/// <summary>
	/// Ends the stone smash; the reply is ResEndStoneSmash.
	/// </summary>
	[ProtoContract]
	public class ReqEndStoneSmash : IExtensible
	{

		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// Asks for the stone smash ranking; the reply is ResGetStoneSmashRankList.
	/// </summary>
	[ProtoContract]
	public class ReqGetStoneSmashRankList : IExtensible
	{

		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// One turn's damage to the stone; the reply is ResSendStoneSmashDamage.
	/// </summary>
	[ProtoContract]
	public class ReqSendStoneSmashDamage : IExtensible
	{
		[ProtoMember(1)] public long damage { get; set; }
		[ProtoMember(2)] public bool is_exit { get; set; }

		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// Starts a stone smash; the reply is ResStartStoneSmash.
	/// </summary>
	[ProtoContract]
	public class ReqStartStoneSmash : IExtensible
	{

		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
}
