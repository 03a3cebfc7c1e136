/*
 * Contracts for async PVP: start requests, the end-of-match report with its outcome, a reward
 * request, and the replies and notices around them.
 */
using ProtoBuf;

namespace the_nine_messages_game_async_pvp
{
	[ProtoContract]
	public class NotifyChallengeFixReward : Extensible
	{
		[ProtoMember(1)] public int win_count { get; set; }
	}

	[ProtoContract]
	public class ReqEndAsyncPVP : Extensible
	{
		[ProtoMember(1)] public the_nine_define.E_PVP_RESULT result { get; set; }
	}

	[ProtoContract]
	public class ReqGetAsyncPVPReward : Extensible
	{
	}

	[ProtoContract]
	public class ReqStartAsyncPVP : Extensible
	{
		/// <summary>
		/// ReqStartAsyncPVPContinue has the same single string at tag 1, so equal values give
		/// identical bytes.
		/// </summary>
		[ProtoMember(1)] public string except_name { get; set; }
	}

	[ProtoContract]
	public class ReqStartAsyncPVPContinue : Extensible
	{
		[ProtoMember(1)] public string except_name { get; set; }
	}

	[ProtoContract]
	public class ResEndAsyncPVP : Extensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }
		/// <summary>
		/// win_count and total_reward are plain ints; NotifyChallengeFixReward also carries a
		/// win_count.
		/// </summary>
		[ProtoMember(2)] public int win_count { get; set; }
		[ProtoMember(3)] public int total_reward { get; set; }
	}
}
