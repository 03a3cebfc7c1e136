/*
 * Friend records used by the friend messages. PbufFriendInfo holds a player's profile. PbufFriend
 * wraps that profile with per-friend point flags and an assist time. PbufFriendList bundles the
 * friends with a removal count.
 */
using ProtoBuf;
using System.Collections.Generic;

namespace the_nine_messages_game_friend
{
	[ProtoContract]
	public class PbufFriend : Extensible
	{
		/// <summary>
		/// uid sits beside info.account_uid; both are strings, and this type does not link them.
		/// </summary>
		[ProtoMember(1)] public string uid { get; set; }
		[ProtoMember(2)] public PbufFriendInfo info { get; set; }
		[ProtoMember(3)] public bool send_point { get; set; }
		[ProtoMember(4)] public bool receive_point { get; set; }
		[ProtoMember(5)] public long assist_time { get; set; }
	}

	[ProtoContract]
	public class PbufFriendInfo : Extensible
	{
		[ProtoMember(1)] public string account_uid { get; set; }
		[ProtoMember(2)] public string name { get; set; }
		[ProtoMember(3)] public int tid { get; set; }
		[ProtoMember(4)] public int level { get; set; }
		[ProtoMember(5)] public int rebirth_count { get; set; }
		[ProtoMember(6)] public int combat_power { get; set; }
		[ProtoMember(7)] public string guild { get; set; }
		[ProtoMember(8)] public long last_logout { get; set; }
	}

	/// <summary>
	/// The friend list with how many removals were used.
	/// </summary>
	[ProtoContract]
	public class PbufFriendList : Extensible
	{
		/// <summary>
		/// The list is get-only and created empty, so decoding appends friends and an absent list
		/// reads as empty, not null.
		/// </summary>
		[ProtoMember(1)] public List<PbufFriend> friend_list { get; } = new List<PbufFriend>();
		[ProtoMember(2)] public int remove_count { get; set; }
	}
}
