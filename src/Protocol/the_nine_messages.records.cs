/*
 * Protobuf-net contracts for a chat record and a reward category enum; ProtoMember numbers are
 * wire tags.
 */
using ProtoBuf;

namespace the_nine_messages
{
	[ProtoContract]
	public class PbufTheNineChatMessage : Extensible
	{
		[ProtoMember(1)] public string account_uid { get; set; }
		[ProtoMember(2)] public string nickname { get; set; }
		[ProtoMember(3)] public string message_id { get; set; }
		/// <summary>
		/// Here type is tag 4 and message is tag 5, the reverse of the direct-chat messages; copy
		/// fields by name, not by tag.
		/// </summary>
		[ProtoMember(4)] public int type { get; set; }
		[ProtoMember(5)] public string message { get; set; }
		[ProtoMember(6)] public int message_variable { get; set; }
	}

	/// <summary>
	/// What kind of thing a reward is.
	/// </summary>
	public enum RewardCategoryType
	{
		DT_ITEM_CATEGORY_NONE = 0,
	}
}
