/*
 * Small account records: money and ticket balances as type/count pairs, soul stone progress, and
 * soul stone slots.
 */
using ProtoBuf;

namespace the_nine_messages_game_account
{
	[ProtoContract]
	public class PbufMoney : Extensible
	{
		[ProtoMember(1)] public the_nine_define.E_MONEY_TYPE type { get; set; }
		/// <summary>
		/// PbufMoney and PbufTicket share this layout, type at tag 1 and count at tag 2, but their
		/// type enums differ.
		/// </summary>
		[ProtoMember(2)] public int count { get; set; }
	}

	[ProtoContract]
	public class PbufSoulStone : Extensible
	{
		[ProtoMember(1)] public the_nine_define.E_SOULSTONE_TYPE type { get; set; }
		[ProtoMember(2)] public int level { get; set; }
		/// <summary>
		/// UpdateSoulStone overwrites level and exp together.
		/// </summary>
		[ProtoMember(3)] public int exp { get; set; }
	}

	[ProtoContract]
	public class PbufSoulStoneSlot : Extensible
	{
		[ProtoMember(1)] public the_nine_define.E_SOULSTONE_TYPE type { get; set; }
		[ProtoMember(2)] public string uid { get; set; }
	}

	/// <summary>
	/// A ticket balance sent with rewards; read only by the game manager.
	/// </summary>
	[ProtoContract]
	public class PbufTicket : Extensible
	{
		[ProtoMember(1)] public the_nine_define.E_TICKET_TYPE type { get; set; }
		[ProtoMember(2)] public int count { get; set; }
	}
}
