/*
 * Protobuf-net record that carries one quest as just its tid.
 */
using ProtoBuf;

namespace the_nine_messages_game_quest
{
	[ProtoContract]
	public class PbufQuest : Extensible
	{
		[ProtoMember(1)] public int quest_tid { get; set; }
	}
}
