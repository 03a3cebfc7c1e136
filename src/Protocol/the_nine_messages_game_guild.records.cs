/*
 * Guild records. PbufGuild wraps the guild's uuid and name in PbufGuildInfo and adds the master's
 * name. PbufGuildMember holds one member's grade, level, points, last login, account uid and
 * nickname.
 */
using ProtoBuf;

namespace the_nine_messages_game_guild
{
	[ProtoContract]
	public class PbufGuild : Extensible
	{
		[ProtoMember(1)] public PbufGuildInfo info { get; set; }
		[ProtoMember(2)] public string master_name { get; set; }
	}

	[ProtoContract]
	public class PbufGuildInfo : Extensible
	{
		[ProtoMember(1)] public string uuid { get; set; }
		[ProtoMember(2)] public string name { get; set; }
	}

	[ProtoContract]
	public class PbufGuildMember : Extensible
	{
		[ProtoMember(1)] public int grade { get; set; }
		[ProtoMember(2)] public int level { get; set; }
		[ProtoMember(3)] public int point { get; set; }
		[ProtoMember(4)] public long last_login { get; set; }
		[ProtoMember(5)] public string account_uid { get; set; }
		[ProtoMember(6)] public string nickname { get; set; }
	}
}
