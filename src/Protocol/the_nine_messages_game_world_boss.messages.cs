using ProtoBuf;
using System.Collections.Generic;

namespace the_nine_messages_game_world_boss
{
	/// <summary>
	/// Leaves the world boss raid; the reply is ResLeaveWorldBoss.
	/// </summary>
	[ProtoContract]
	public class ReqLeaveWorldBoss : Extensible
	{
	}

	/// <summary>
	/// Asks for a world boss stage's ranking; the reply is ResWorldBossInfo.
	/// </summary>
	[ProtoContract]
	public class ReqWorldBossInfo : Extensible
	{
		[ProtoMember(1)] public int stage_tid { get; set; }
	}

	/// <summary>
	/// The raid is left; the client goes back to its town.
	/// </summary>
	[ProtoContract]
	public class ResLeaveWorldBoss : Extensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }
	}

	[ProtoContract]
	public class ResWorldBossInfo : Extensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }
		[ProtoMember(2)] public List<PbufWorldBossRank> ranks { get; } = new List<PbufWorldBossRank>();
	}
}
