/*
 * Protobuf-net requests and responses for the mailbox: listing mail, asking whether new mail
 * exists, and claiming one mail's attachment or all attachments at once. The requests carry either
 * nothing or a single mail uid. Every response except ResIsNewMail starts with an E_PROTO_RESULT
 * in field 1.
 */
using ProtoBuf;
using System.Collections.Generic;

namespace the_nine_messages_game_mail
{
	/// <summary>
	/// This message has no fields, so it encodes to zero bytes.
	/// </summary>
	[ProtoContract]
	public class ReqGetAllMailAttachItems : Extensible
	{
	}

	[ProtoContract]
	public class ReqGetMailAttachItem : Extensible
	{
		[ProtoMember(1)] public string mail_uid { get; set; }
	}

	[ProtoContract]
	public class ReqGetMailList : Extensible
	{
	}

	[ProtoContract]
	public class ReqIsNewMail : Extensible
	{
	}

	[ProtoContract]
	public class ResGetAllMailAttachItems : Extensible
	{
		/// <summary>
		/// protobuf-net by default leaves a zero-valued field off the wire, so a result equal to
		/// the enum's zero value still decodes back to that same default.
		/// </summary>
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }
		/// <summary>
		/// Money, tickets and consume items are lists, so one claim can return several entries of
		/// each kind together; each list is empty, not null, when nothing of that kind came.
		/// </summary>
		[ProtoMember(2)] public List<the_nine_messages_game_account.PbufMoney> money { get; } = new List<the_nine_messages_game_account.PbufMoney>();
		[ProtoMember(3)] public List<the_nine_messages_game_account.PbufTicket> ticket { get; } = new List<the_nine_messages_game_account.PbufTicket>();
		[ProtoMember(4)] public List<the_nine_messages_game_item.PbufConsumeItem> consume_item { get; } = new List<the_nine_messages_game_item.PbufConsumeItem>();
	}

	[ProtoContract]
	public class ResGetMailAttachItem : Extensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }
		/// <summary>
		/// Each reward kind is its own optional field. A field that was not sent stays null after
		/// decoding, so a reader must check each one before use.
		/// </summary>
		[ProtoMember(2)] public the_nine_messages_game_item.PbufConsumeItem consume_item { get; set; }
		[ProtoMember(3)] public the_nine_messages_game_item.PbufEquipItem equip_item { get; set; }
		[ProtoMember(4)] public the_nine_messages_game_item.PbufJewelItem jewel_item { get; set; }
		[ProtoMember(5)] public the_nine_messages_game_account.PbufMoney money { get; set; }
		[ProtoMember(6)] public the_nine_messages_game_skillbook.PbufSkillbook skillbook { get; set; }
		[ProtoMember(7)] public the_nine_messages_game_account.PbufTicket ticket { get; set; }
	}

	[ProtoContract]
	public class ResGetMailList : Extensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }
		[ProtoMember(2)] public List<PbufMail> mail_list { get; } = new List<PbufMail>();
	}

	[ProtoContract]
	public class ResIsNewMail : Extensible
	{
		/// <summary>
		/// Unlike the other responses here it has no result field; an absent flag decodes as false.
		/// </summary>
		[ProtoMember(1)] public bool is_new_mail { get; set; }
	}
}
