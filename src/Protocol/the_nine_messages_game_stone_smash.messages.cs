using ProtoBuf;

namespace the_nine_messages_game_stone_smash
{
	/// <summary>
	/// Ends the stone smash; the reply is ResEndStoneSmash.
	/// </summary>
	[ProtoContract]
	public class ReqEndStoneSmash : Extensible
	{
	}

	/// <summary>
	/// Asks for the stone smash ranking; the reply is ResGetStoneSmashRankList.
	/// </summary>
	[ProtoContract]
	public class ReqGetStoneSmashRankList : Extensible
	{
	}

	/// <summary>
	/// Takes the reward of the player's rank; the reply is ResGetStoneSmashReward.
	/// </summary>
	[ProtoContract]
	public class ReqGetStoneSmashReward : Extensible
	{
	}

	/// <summary>
	/// One turn's damage to the stone; the reply is ResSendStoneSmashDamage.
	/// </summary>
	[ProtoContract]
	public class ReqSendStoneSmashDamage : Extensible
	{
		[ProtoMember(1)] public long damage { get; set; }
		[ProtoMember(2)] public bool is_exit { get; set; }
	}

	/// <summary>
	/// Starts a stone smash; the reply is ResStartStoneSmash.
	/// </summary>
	[ProtoContract]
	public class ReqStartStoneSmash : Extensible
	{
	}

	[ProtoContract]
	public class ResEndStoneSmash : Extensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }
	}

	[ProtoContract]
	public class ResGetStoneSmashRankList : Extensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }
		[ProtoMember(2)] public PbufStoneSmashRankList rank_list { get; set; }
	}

	[ProtoContract]
	public class ResGetStoneSmashReward : Extensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }
		[ProtoMember(2)] public the_nine_messages_game.PbufStageReward reward { get; set; }
	}

	[ProtoContract]
	public class ResSendStoneSmashDamage : Extensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }
		[ProtoMember(2)] public the_nine_messages_game_account.PbufTicket ticket { get; set; }
	}

	[ProtoContract]
	public class ResStartStoneSmash : Extensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }
	}
}
