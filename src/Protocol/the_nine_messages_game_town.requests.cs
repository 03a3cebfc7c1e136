using ProtoBuf;
using System.Collections.Generic;

namespace the_nine_messages_game_town
{
	/// <summary>
	/// Enters an open field group of the current town; the reply is ResEnterOpenField.
	/// </summary>
	[ProtoContract]
	public class ReqEnterOpenField : IExtensible
	{
		[ProtoMember(1)] public int open_field_group_tid { get; set; }

		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// The open field is entered.
	/// </summary>
	[ProtoContract]
	public class ResEnterOpenField : IExtensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }
		[ProtoMember(2)] public int open_field_group_tid { get; set; }

		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// Enters a town; the reply is ResEnterTown.
	/// </summary>
	[ProtoContract]
	public class ReqEnterTown : IExtensible
	{
		[ProtoMember(1)] public int town_tid { get; set; }

		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// The town entered.
	/// </summary>
	[ProtoContract]
	public class ResEnterTown : IExtensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }
		[ProtoMember(2)] public PbufTown town { get; set; }

		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// Enters a town and one of its open field groups at once; the reply is ResEnterTownAndEnterOpenField.
	/// </summary>
	[ProtoContract]
	public class ReqEnterTownAndEnterOpenField : IExtensible
	{
		[ProtoMember(1)] public int town_tid { get; set; }
		[ProtoMember(2)] public int open_field_group_tid { get; set; }

		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// The town and its open field are entered.
	/// </summary>
	[ProtoContract]
	public class ResEnterTownAndEnterOpenField : IExtensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }
		[ProtoMember(2)] public PbufTown town { get; set; }
		[ProtoMember(3)] public int open_field_group_tid { get; set; }

		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// Leaves the open field; the reply is ResLeaveOpenField.
	/// </summary>
	[ProtoContract]
	public class ReqLeaveOpenField : IExtensible
	{

		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// The open field is left; the client goes back to its town.
	/// </summary>
	[ProtoContract]
	public class ResLeaveOpenField : IExtensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }

		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// The character's position in the open field; nothing is answered.
	/// </summary>
	[ProtoContract]
	public class ReqOpenFieldMove : IExtensible
	{
		[ProtoMember(1)] public float x { get; set; }
		[ProtoMember(2)] public float y { get; set; }
		[ProtoMember(3)] public float z { get; set; }

		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// Opens a town's treasure box; the reply is ResOpenTreasureBox.
	/// </summary>
	[ProtoContract]
	public class ReqOpenTreasureBox : IExtensible
	{
		[ProtoMember(1)] public int town_tid { get; set; }
		[ProtoMember(2)] public int key { get; set; }
		[ProtoMember(3)] public int box_tid { get; set; }

		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// The character's position in the town; nothing is answered.
	/// </summary>
	[ProtoContract]
	public class ReqTownMove : IExtensible
	{
		[ProtoMember(1)] public float x { get; set; }
		[ProtoMember(2)] public float y { get; set; }
		[ProtoMember(3)] public float z { get; set; }

		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
}
