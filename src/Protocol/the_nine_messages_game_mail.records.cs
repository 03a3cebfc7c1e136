/*
 * Protobuf-net record of one mail: its uid and the category of its attachment.
 */
using ProtoBuf;

namespace the_nine_messages_game_mail
{
	[ProtoContract]
	public class PbufMail : Extensible
	{
		[ProtoMember(1)] public the_nine_define.E_CATEGORY_TYPE attach_category { get; set; }
		[ProtoMember(2)] public string uid { get; set; }
	}
}
