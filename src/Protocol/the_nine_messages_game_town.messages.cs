using ProtoBuf;
using System.Collections.Generic;

namespace the_nine_messages_game_town
{
	[ProtoContract]
	public class ReqClearDefenseStage : Extensible
	{
		[ProtoMember(1)] public bool isclear { get; set; }
	}

	[ProtoContract]
	public class ReqEnterDefenseStage : Extensible
	{
		[ProtoMember(1)] public List<int> player_tid { get; } = new List<int>();
		[ProtoMember(2)] public the_nine_define.E_DEFENSE_STAGE_LEVEL stage_level { get; set; }
	}

	/// <summary>
	/// Enters an open field group of the current town; the reply is ResEnterOpenField.
	/// </summary>
	[ProtoContract]
	public class ReqEnterOpenField : Extensible
	{
		[ProtoMember(1)] public int open_field_group_tid { get; set; }
	}

	/// <summary>
	/// Enters a town; the reply is ResEnterTown.
	/// </summary>
	[ProtoContract]
	public class ReqEnterTown : Extensible
	{
		[ProtoMember(1)] public int town_tid { get; set; }
	}

	/// <summary>
	/// Enters a town and one of its open field groups at once; the reply is ResEnterTownAndEnterOpenField.
	/// </summary>
	[ProtoContract]
	public class ReqEnterTownAndEnterOpenField : Extensible
	{
		[ProtoMember(1)] public int town_tid { get; set; }
		[ProtoMember(2)] public int open_field_group_tid { get; set; }
	}

	/// <summary>
	/// Leaves the open field; the reply is ResLeaveOpenField.
	/// </summary>
	[ProtoContract]
	public class ReqLeaveOpenField : Extensible
	{
	}

	/// <summary>
	/// The character's position in the open field; nothing is answered.
	/// </summary>
	[ProtoContract]
	public class ReqOpenFieldMove : Extensible
	{
		[ProtoMember(1)] public float x { get; set; }
		[ProtoMember(2)] public float y { get; set; }
		[ProtoMember(3)] public float z { get; set; }
	}

	/// <summary>
	/// Opens a town's treasure box; the reply is ResOpenTreasureBox.
	/// </summary>
	[ProtoContract]
	public class ReqOpenTreasureBox : Extensible
	{
		[ProtoMember(1)] public int town_tid { get; set; }
		[ProtoMember(2)] public int key { get; set; }
		[ProtoMember(3)] public int box_tid { get; set; }
	}

	/// <summary>
	/// The character's position in the town; nothing is answered.
	/// </summary>
	[ProtoContract]
	public class ReqTownMove : Extensible
	{
		[ProtoMember(1)] public float x { get; set; }
		[ProtoMember(2)] public float y { get; set; }
		[ProtoMember(3)] public float z { get; set; }
	}

	[ProtoContract]
	public class ResClearDefenseStage : Extensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }
		[ProtoMember(2)] public the_nine_messages_game.PbufStageReward reward { get; set; }
		[ProtoMember(3)] public int defense_stage_enter_count { get; set; }
	}

	[ProtoContract]
	public class ResEnterDefenseStage : Extensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }
		[ProtoMember(2)] public the_nine_messages_game_account.PbufTicket ticket { get; set; }
	}

	/// <summary>
	/// The open field is entered.
	/// </summary>
	[ProtoContract]
	public class ResEnterOpenField : Extensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }
	}

	/// <summary>
	/// The town entered.
	/// </summary>
	[ProtoContract]
	public class ResEnterTown : Extensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }
		[ProtoMember(2)] public PbufTown town { get; set; }
	}

	/// <summary>
	/// The town and its open field are entered.
	/// </summary>
	[ProtoContract]
	public class ResEnterTownAndEnterOpenField : Extensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }
		[ProtoMember(2)] public PbufTown town { get; set; }
	}

	/// <summary>
	/// The open field is left; the client goes back to its town.
	/// </summary>
	[ProtoContract]
	public class ResLeaveOpenField : Extensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }
	}

	[ProtoContract]
	public class ResOpenTreasureBox : Extensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }
		[ProtoMember(2)] public the_nine_messages_game_account.PbufMoney money { get; set; }
		[ProtoMember(3)] public the_nine_messages_game.PbufStageReward reward { get; set; }
		[ProtoMember(4)] public List<MapTreasureBoxEntry> treasure_boxes { get; } = new List<MapTreasureBoxEntry>();
	}
}
