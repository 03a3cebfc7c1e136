using ProtoBuf;
using System.Collections.Generic;

namespace the_nine_messages_game
{
	/// <summary>
	/// Reports the end of the stage entered with ReqEnterStage; the reply is ResClearStage.
	/// </summary>
	[ProtoContract]
	public class ReqClearStage : IExtensible
	{
		[ProtoMember(1)] public bool is_clear { get; set; }
		[ProtoMember(2)] public int star_count { get; set; }

		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// Reports the end of a soul stone (sinsu) stage; the reply is ResClearWeaponBlessingStage.
	/// </summary>
	[ProtoContract]
	public class ReqClearWeaponBlessingStage : IExtensible
	{
		[ProtoMember(1)] public the_nine_define.E_SOULSTONE_TYPE soulstone_type { get; set; }
		[ProtoMember(2)] public int stage_tid { get; set; }
		[ProtoMember(3)] public bool is_clear { get; set; }

		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// A chat message to one user (a whisper); the server hands it on as NotifyDirectChatMessage.
	/// </summary>
	[ProtoContract]
	public class ReqDirectChatMessage : IExtensible
	{
		[ProtoMember(1)] public string receiver_uid { get; set; }
		[ProtoMember(2)] public string receiver_nickname { get; set; }
		[ProtoMember(3)] public string message_id { get; set; }
		[ProtoMember(4)] public string message { get; set; }
		[ProtoMember(5)] public int type { get; set; }

		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// Tells the sender whether the whisper was handed on.
	/// </summary>
	[ProtoContract]
	public class ResDirectChatMessage : IExtensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }
		[ProtoMember(2)] public string receiver_uid { get; set; }
		[ProtoMember(3)] public string receiver_nickname { get; set; }
		[ProtoMember(4)] public string message_id { get; set; }
		[ProtoMember(5)] public string message { get; set; }
		[ProtoMember(6)] public int type { get; set; }

		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// A whisper from another user.
	/// </summary>
	[ProtoContract]
	public class NotifyDirectChatMessage : IExtensible
	{
		[ProtoMember(1)] public string sender_uid { get; set; }
		[ProtoMember(2)] public string sender_nickname { get; set; }
		[ProtoMember(3)] public string message_id { get; set; }
		[ProtoMember(4)] public string message { get; set; }
		[ProtoMember(5)] public int type { get; set; }

		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// Enters a stage of a chapter; the reply is ResEnterStage.
	/// </summary>
	[ProtoContract]
	public class ReqEnterStage : IExtensible
	{
		[ProtoMember(1)] public the_nine_define.E_CHAPTER_LEVEL chapter_level { get; set; }
		[ProtoMember(2)] public int chapter_num { get; set; }
		[ProtoMember(3)] public int stage_tid { get; set; }

		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// A store receipt to be credited; the reply is ResInAppPurchase.
	/// </summary>
	[ProtoContract]
	public class ReqInAppPurchase : IExtensible
	{
		[ProtoMember(1)] public string payment_seq { get; set; }
		[ProtoMember(2)] public long item_seq { get; set; }
		[ProtoMember(3)] public string purchase_token { get; set; }
		[ProtoMember(4)] public int store_code { get; set; }

		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// The receipt that was credited; item_seq is the purchased product.
	/// </summary>
	[ProtoContract]
	public class ResInAppPurchase : IExtensible
	{
		the_nine_messages_result.E_PROTO_RESULT _result;
		[ProtoMember(1)] public the_nine_messages_result.E_PROTO_RESULT result { get { return _result; } set { _result = value; } }
		[ProtoMember(2)] public string payment_seq { get; set; }
		[ProtoMember(3)] public long item_seq { get; set; }

		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// Buys a revival in the content being played; the reply is ResRevival.
	/// </summary>
	[ProtoContract]
	public class ReqRevival : IExtensible
	{
		[ProtoMember(1)] public the_nine_define.E_CONTENT_TYPE content_type { get; set; }

		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// Starts the selected character's training; the reply is ResTrainingStart.
	/// </summary>
	[ProtoContract]
	public class ReqTrainingStart : IExtensible
	{

		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
}
