/*
 * Contracts for guild creation, settings changes, membership, master hand-over and attendance. A
 * Req targets a guild by its uuid string or a member by an account uid. Each Res returns a result
 * code at tag 1. Where an action spends or grants currency, the Res adds a PbufMoney. Lookups add
 * lists of PbufGuild or PbufGuildMember. Notify messages have no result code and only describe a
 * change to the player's guild.
 */
using ProtoBuf;
using System.Collections.Generic;

namespace the_nine_messages_game_guild
{
	[ProtoContract]
	public class NotifyChangeGuildPoint : Extensible
	{
		/// <summary>
		/// The guild point balance arrives as PbufMoney, the same record the money fields of the
		/// responses use.
		/// </summary>
		[ProtoMember(1)] public the_nine_messages_game_account.PbufMoney point { get; set; }
	}

	/// <summary>
	/// NotifyGuildBanish declares no fields, so the message type alone is the notice.
	/// </summary>
	[ProtoContract]
	public class NotifyGuildBanish : Extensible
	{
	}

	[ProtoContract]
	public class NotifyGuildMasterHandOver : Extensible
	{
		/// <summary>
		/// master is a bare string, and its content is not constrained by this type.
		/// </summary>
		[ProtoMember(1)] public string master { get; set; }
	}

	[ProtoContract]
	public class NotifyJoinGuild : Extensible
	{
		[ProtoMember(1)] public PbufGuild guild { get; set; }
		/// <summary>
		/// The same guild and my_info pair appears in ResGuildInfo, at tags 2 and 3 because the
		/// result takes tag 1 there.
		/// </summary>
		[ProtoMember(2)] public PbufGuildMember my_info { get; set; }
	}

	[ProtoContract]
	public class ReqApproveJoinGuild : Extensible
	{
		[ProtoMember(1)] public string account_uid { get; set; }
	}

	[ProtoContract]
	public class ReqCancelJoinGuild : Extensible
	{
		/// <summary>
		/// Cancel, attendance, withdraw and join all target a guild through a field named uuid, the
		/// same name PbufGuildInfo uses.
		/// </summary>
		[ProtoMember(1)] public string uuid { get; set; }
	}

	[ProtoContract]
	public class ReqChangeGuildEmblem : Extensible
	{
		/// <summary>
		/// The emblem is an int, as in ReqCreateGuild.emblem. ResChangeGuildEmblem answers with a
		/// PbufMoney balance.
		/// </summary>
		[ProtoMember(1)] public int emblem_value { get; set; }
	}

	[ProtoContract]
	public class ReqChangeGuildJoinType : Extensible
	{
		[ProtoMember(1)] public the_nine_define.E_GUILD_JOIN_TYPE join_type { get; set; }
	}

	[ProtoContract]
	public class ReqChangeGuildName : Extensible
	{
		[ProtoMember(1)] public string change_name { get; set; }
	}

	[ProtoContract]
	public class ReqChangeGuildNotice : Extensible
	{
		[ProtoMember(1)] public string change_notice { get; set; }
	}

	[ProtoContract]
	public class ReqChangeGuildOpen : Extensible
	{
		/// <summary>
		/// open is a bool kept separate from join_type, so the two settings are changed by
		/// different requests.
		/// </summary>
		[ProtoMember(1)] public bool open { get; set; }
	}

	[ProtoContract]
	public class ReqCreateGuild : Extensible
	{
		/// <summary>
		/// Creation sends name, notice, emblem and join_type together at tags 1 to 4.
		/// </summary>
		[ProtoMember(1)] public string name { get; set; }
		[ProtoMember(2)] public string notice { get; set; }
		[ProtoMember(3)] public int emblem { get; set; }
		[ProtoMember(4)] public the_nine_define.E_GUILD_JOIN_TYPE join_type { get; set; }
	}

	[ProtoContract]
	public class ReqGuildAttendance : Extensible
	{
		[ProtoMember(1)] public string uuid { get; set; }
	}

	[ProtoContract]
	public class ReqGuildAttendanceReward : Extensible
	{
		[ProtoMember(1)] public string uuid { get; set; }
		/// <summary>
		/// reward_step is an int chosen by the sender. The reply, ResGuildAttendanceReward, returns
		/// a PbufMoney.
		/// </summary>
		[ProtoMember(2)] public int reward_step { get; set; }
	}

	[ProtoContract]
	public class ReqGuildAwaiterList : Extensible
	{
	}

	[ProtoContract]
	public class ReqGuildBanish : Extensible
	{
		/// <summary>
		/// Member-targeted requests name the member by account_uid, except banish, whose field is
		/// member_uid.
		/// </summary>
		[ProtoMember(1)] public string member_uid { get; set; }
	}

	[ProtoContract]
	public class ReqGuildDisband : Extensible
	{
	}

	[ProtoContract]
	public class ReqGuildInfo : Extensible
	{
	}

	[ProtoContract]
	public class ReqGuildMasterHandOver : Extensible
	{
		[ProtoMember(1)] public string account_uid { get; set; }
	}

	[ProtoContract]
	public class ReqGuildMemberInfo : Extensible
	{
		[ProtoMember(1)] public string account_uid { get; set; }
	}

	[ProtoContract]
	public class ReqGuildMemberList : Extensible
	{
	}

	[ProtoContract]
	public class ReqGuildWithdraw : Extensible
	{
		[ProtoMember(1)] public string uuid { get; set; }
	}

	[ProtoContract]
	public class ReqJoinGuild : Extensible
	{
		[ProtoMember(1)] public string uuid { get; set; }
	}

	[ProtoContract]
	public class ReqRecommendGuild : Extensible
	{
	}

	[ProtoContract]
	public class ReqRefuseJoinGuild : Extensible
	{
		[ProtoMember(1)] public string account_uid { get; set; }
	}

	[ProtoContract]
	public class ReqSearchGuild : Extensible
	{
		[ProtoMember(1)] public string name { get; set; }
	}

	[ProtoContract]
	public class ReqWaitForJoinGuildInfo : Extensible
	{
	}

	[ProtoContract]
	public class ResApproveJoinGuild : Extensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		/// <summary>
		/// Many guild responses hold only the result code. They report success or failure but
		/// return none of the changed data.
		/// </summary>
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }
	}

	[ProtoContract]
	public class ResCancelJoinGuild : Extensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }
	}

	[ProtoContract]
	public class ResChangeGuildEmblem : Extensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }
		/// <summary>
		/// Renaming, emblem changes, creation and attendance rewards are the responses that return
		/// a PbufMoney at tag 2.
		/// </summary>
		[ProtoMember(2)] public the_nine_messages_game_account.PbufMoney money { get; set; }
	}

	[ProtoContract]
	public class ResChangeGuildName : Extensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }
		[ProtoMember(2)] public the_nine_messages_game_account.PbufMoney money { get; set; }
	}

	[ProtoContract]
	public class ResChangeGuildNotice : Extensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }
	}

	[ProtoContract]
	public class ResCreateGuild : Extensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }
		[ProtoMember(2)] public the_nine_messages_game_account.PbufMoney money { get; set; }
	}

	[ProtoContract]
	public class ResGuildAttendance : Extensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }
	}

	[ProtoContract]
	public class ResGuildAttendanceReward : Extensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }
		[ProtoMember(2)] public the_nine_messages_game_account.PbufMoney money { get; set; }
	}

	[ProtoContract]
	public class ResGuildAwaiterList : Extensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }
		/// <summary>
		/// awaiters is get-only and created empty; decoding appends PbufGuildMember records to it.
		/// </summary>
		[ProtoMember(2)] public List<PbufGuildMember> awaiters { get; } = new List<PbufGuildMember>();
	}

	[ProtoContract]
	public class ResGuildBanish : Extensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }
	}

	[ProtoContract]
	public class ResGuildInfo : Extensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }
		[ProtoMember(2)] public PbufGuild guild { get; set; }
		[ProtoMember(3)] public PbufGuildMember my_info { get; set; }
	}

	[ProtoContract]
	public class ResGuildMasterHandOver : Extensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }
	}

	[ProtoContract]
	public class ResGuildMemberInfo : Extensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }
		/// <summary>
		/// Member detail uses the broader PbufOtherCharacterInfo rather than PbufGuildMember.
		/// </summary>
		[ProtoMember(2)] public the_nine_messages_game.PbufOtherCharacterInfo member_info { get; set; }
	}

	[ProtoContract]
	public class ResGuildMemberList : Extensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }
		[ProtoMember(2)] public List<PbufGuildMember> members { get; } = new List<PbufGuildMember>();
	}

	[ProtoContract]
	public class ResGuildWithdraw : Extensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }
	}

	[ProtoContract]
	public class ResJoinGuild : Extensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }
	}

	[ProtoContract]
	public class ResRecommendGuild : Extensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }
		/// <summary>
		/// Recommend, search and wait-for-join responses all return a PbufGuild list named
		/// guild_list at tag 2.
		/// </summary>
		[ProtoMember(2)] public List<PbufGuild> guild_list { get; } = new List<PbufGuild>();
	}

	[ProtoContract]
	public class ResRefuseJoinGuild : Extensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }
	}

	[ProtoContract]
	public class ResSearchGuild : Extensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }
		[ProtoMember(2)] public List<PbufGuild> guild_list { get; } = new List<PbufGuild>();
	}

	[ProtoContract]
	public class ResWaitForJoinGuildInfo : Extensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }
		[ProtoMember(2)] public List<PbufGuild> guild_list { get; } = new List<PbufGuild>();
	}
}
