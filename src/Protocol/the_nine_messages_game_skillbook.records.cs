/*
 * Protobuf-net record of one skillbook: uid, tid, exp and whether it is equipped, held as a bool
 * here rather than the int used by PbufEquipItem.
 */
using ProtoBuf;

namespace the_nine_messages_game_skillbook
{
	[ProtoContract]
	public class PbufSkillbook : Extensible
	{
		[ProtoMember(1)] public string uid { get; set; }
		[ProtoMember(2)] public int tid { get; set; }
		[ProtoMember(3)] public int exp { get; set; }
		[ProtoMember(4)] public bool equipped { get; set; }
	}
}
