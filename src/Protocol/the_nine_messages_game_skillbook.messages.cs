/*
 * Response to selling a skillbook; it carries only the result code, as field 1.
 */
using ProtoBuf;

namespace the_nine_messages_game_skillbook
{
	[ProtoContract]
	public class ResSellSkillbook : Extensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }
	}
}
