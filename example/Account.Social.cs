// The account's social part: the other players it knows (friends, recommendations, friend requests
// each way), the guild it may make with the players who ask to join it, the other players' guilds
// it may find and ask to join, and its mail with their attachments. The handlers answer the friend,
// guild, mail and whisper requests from these lists and apply each request to them as far as its
// reply needs.
using System.Collections.Generic;
using the_nine_define;
using the_nine_messages_game;
using the_nine_messages_game_account;
using the_nine_messages_game_friend;
using the_nine_messages_game_guild;
using the_nine_messages_game_item;
using the_nine_messages_game_mail;
using the_nine_messages_result;

namespace Example
{
	public static partial class Account
	{
		/// <summary>The friend points a friend's sent point is worth.</summary>
		const int FriendPoint = 10;

		/// <summary>
		/// Every other player the account knows, built once in CreateSocial; the friend, request
		/// and guild lists below hold these same objects, so the instance Player(uid) returns is
		/// one that Remove and Contains on those lists find.
		/// </summary>
		static List<PbufFriendInfo> s_players;
		static List<PbufFriend> s_friends;
		/// <summary>
		/// s_recommended are offered as new friends, s_asked asked the account (answered by accept
		/// or refuse) and s_asking were asked by it; GetRange gives each its own list over shared
		/// entries, so removing from one leaves s_players whole.
		/// </summary>
		static List<PbufFriendInfo> s_recommended, s_asked, s_asking;
		/// <summary>
		/// Counts friend removals since CreateSocial and is sent back both with each removal and in
		/// the friend list.
		/// </summary>
		static int s_removeCount;

		/// <summary>
		/// Null while the account has no guild; create, join and withdraw keep User.guild_uuid and
		/// User.guild in step with it.
		/// </summary>
		static PbufGuild s_guild;
		/// <summary>
		/// s_members is the account's guild roster, and after a join it is the very list held in
		/// s_guildMembers; s_awaiters are players waiting for approval, filled at creation even
		/// before any guild exists.
		/// </summary>
		static List<PbufGuildMember> s_members, s_awaiters;
		// The other players' guilds, their members by guild uuid, and those the account asked to join.
		static List<PbufGuild> s_guilds, s_joins;
		/// <summary>
		/// Keyed by guild uuid, the g2 to g4 of CreateSocial; each list starts with the master and
		/// one normal member.
		/// </summary>
		static Dictionary<string, List<PbufGuildMember>> s_guildMembers;

		/// <summary>A mail and what it holds: money, a ticket, a consume, equip or jewel item.</summary>
		class Mail
		{
			/// <summary>
			/// Only some fields matter for each attach_category: money for GOLD, ticket for BLESS,
			/// tid for consume, equip and jewel; count is the amount of money, tickets or consume
			/// items.
			/// </summary>
			public PbufMail mail;
			public E_MONEY_TYPE money;
			public E_TICKET_TYPE ticket;
			public int tid, count;
		}
		/// <summary>
		/// The mailbox in order of arrival; taking a mail's attachment removes the mail.
		/// </summary>
		static List<Mail> s_mails;
		/// <summary>
		/// Numbers the reward mails, so MailReward gives them uids r1, r2 and on, apart from the m1
		/// to m5 of CreateSocial.
		/// </summary>
		static int s_rewardMails;
		/// <summary>The guild attendance reward steps taken.</summary>
		static HashSet<int> s_guildRewardSteps;

		/// <summary>
		/// Resets every social list and counter to the same starting data, so calling it again
		/// drops all friend, guild and mail changes; the handlers need it to have run first.
		/// </summary>
		static partial void CreateSocial()
		{
			// The empty string is the no-guild value, the same one withdraw writes back.
			User.guild_uuid = User.guild = "";
			// The crystals the guild's creation, name and emblem changes are paid in.
			Money(E_MONEY_TYPE.MONEY).count += 1000;

			s_players = new List<PbufFriendInfo>();
			string[] names = { "Aria", "Borin", "Cleo", "Dax", "Eve", "Finn", "Gale", "Hana", "Hugo", "Ivy", "Kai", "Lia", "Mo" };
			// Player i gets uid 101+i, job tid 1 to 4 in turn, level 5+3i and combat power
			// 1200+350i; even i have last_logout 0, which the guild join reads as online, odd i
			// logged out i+1 hours ago. For i = 3: uid 104, tid 4, level 14, power 2250, logged
			// out four hours ago.
			for (int i = 0; i < names.Length; i++)
				s_players.Add(new PbufFriendInfo { account_uid = (101 + i).ToString(), name = names[i], tid = 1 + i % 4, level = 5 + 3 * i, rebirth_count = i % 3, combat_power = 1200 + 350 * i, guild = "", last_logout = i % 2 == 0 ? 0 : System.DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 3600 * (i + 1) });

			s_friends = new List<PbufFriend>();
			// The first three players start as friends: the account can still send a point to
			// players 0 and 1, and has a point waiting from players 1 and 2.
			for (int i = 0; i < 3; i++)
				s_friends.Add(new PbufFriend { uid = s_players[i].account_uid, info = s_players[i], send_point = i < 2, receive_point = i > 0 });
			// Players 3 and 4 are recommended, 5 to 7 have asked the account and 8 was asked by
			// it.
			s_recommended = s_players.GetRange(3, 2);
			s_asked = s_players.GetRange(5, 3);
			s_asking = s_players.GetRange(8, 1);
			s_removeCount = 0;

			s_guild = null;
			s_members = new List<PbufGuildMember>();
			s_awaiters = new List<PbufGuildMember>();
			// Players 10 to 12 start as requests to join the account's own guild, graded WAITING
			// until approved.
			for (int i = 10; i < 13; i++)
				s_awaiters.Add(Member(s_players[i], (int)E_GUILD_POSITION.WAITING));

			// Each guild's master and one member; Cleo, Storm's master, is online.
			s_guilds = new List<PbufGuild>();
			s_joins = new List<PbufGuild>();
			s_guildMembers = new Dictionary<string, List<PbufGuildMember>>();
			string[] guilds = { "Dawn", "Storm", "Tide" };
			// Guild i gets uuid g(2+i), player 1+i as master and player 4+i as member, so players
			// 1 to 3 lead the guilds and players 4 to 6 belong to them; g1 stays free for the
			// account's own guild.
			for (int i = 0; i < guilds.Length; i++)
			{
				PbufGuild guild = new PbufGuild { info = new PbufGuildInfo { uuid = "g" + (2 + i), name = guilds[i] }, master_name = s_players[1 + i].name };
				s_guilds.Add(guild);
				s_guildMembers[guild.info.uuid] = new List<PbufGuildMember> { Member(s_players[1 + i], (int)E_GUILD_POSITION.MASTER), Member(s_players[4 + i], (int)E_GUILD_POSITION.NORMAL) };
			}

			// Mail uids are m1 to m5; the equip mail m4 is the one the take-all request leaves
			// behind.
			s_mails = new List<Mail>
			{
				new Mail { mail = new PbufMail { uid = "m1", attach_category = E_CATEGORY_TYPE.GOLD }, money = E_MONEY_TYPE.GOLD, count = 1000 },
				new Mail { mail = new PbufMail { uid = "m2", attach_category = E_CATEGORY_TYPE.CONSUMEITEM }, tid = 20001, count = 3 },
				new Mail { mail = new PbufMail { uid = "m3", attach_category = E_CATEGORY_TYPE.BLESS }, ticket = E_TICKET_TYPE.STAGE, count = 2 },
				new Mail { mail = new PbufMail { uid = "m4", attach_category = E_CATEGORY_TYPE.EQUIP }, tid = 10001, count = 1 },
				new Mail { mail = new PbufMail { uid = "m5", attach_category = E_CATEGORY_TYPE.CONSUMEITEM }, tid = 20002, count = 2 },
			};
			// Reward mail numbering and the taken attendance steps both start over on each
			// CreateSocial.
			s_rewardMails = 0;
			s_guildRewardSteps = new HashSet<int>();
		}

		/// <summary>
		/// Copies a player into a guild member; point is combat power over ten with integer
		/// division, so 1550 gives 155, and last_login takes last_logout, so a 0 still means
		/// online.
		/// </summary>
		static PbufGuildMember Member(PbufFriendInfo player, int grade)
		{
			return new PbufGuildMember { account_uid = player.account_uid, nickname = player.name, grade = grade, level = player.level, point = player.combat_power / 10, last_login = player.last_logout };
		}

		/// <summary>A player the account knows, or the account's own player.</summary>
		static PbufFriendInfo Player(string uid)
		{
			// The account's own player is not in s_players: it is built anew on each call from
			// User and its first character, so it never equals an entry of the lists and carries
			// no combat power or logout time.
			if (uid == User.uid)
			{
				PbufCharacter mine = User.characters[0];
				return new PbufFriendInfo { account_uid = User.uid, name = User.nickname, tid = mine.char_id, level = mine.level, guild = User.guild };
			}
			// Null for a uid the account does not know; the whisper handler relies on that to
			// refuse.
			return s_players.Find(p => p.account_uid == uid);
		}

		/// <summary>The uid of the other player of that name that the account knows; null if none.</summary>
		public static string Uid(string name)
		{
			// Also null before CreateSocial has built s_players; with duplicate names the first
			// match wins.
			PbufFriendInfo player = s_players == null ? null : s_players.Find(p => p.name == name);
			return player == null ? null : player.account_uid;
		}

		/// <summary>A player's character as others see it: its job's character with its base weapon and armour.</summary>
		static PbufOtherCharacterInfo Character(PbufFriendInfo player)
		{
			// The player's tid serves as the character table id, and that row's base weapon and
			// armour tids become the two equipped items.
			DTCharacterInfo info = GameDataManager.GetClass().GetDTCharacterInfo(player.tid);
			PbufOtherCharacterInfo character = new PbufOtherCharacterInfo { account_uuid = player.account_uid, nickname = player.name, char_id = player.tid, level = player.level };
			// Item uids are the account uid plus _w or _a, for example 101_w, and equipped holds
			// the character tid that wears them.
			character.equip_item.Add(new PbufEquipItem { uid = player.account_uid + "_w", tid = info.nBaseItemWeaponTid, level = 1, equipped = player.tid });
			character.equip_item.Add(new PbufEquipItem { uid = player.account_uid + "_a", tid = info.nBaseItemArmourTid, level = 1, equipped = player.tid });
			return character;
		}

		/// <summary>
		/// Registers the friend, guild and mail handlers and then the whisper handler on the
		/// server.
		/// </summary>
		static partial void ServeSocial(GameServer.Server server)
		{
			ServeFriends(server);
			ServeGuild(server);
			ServeMail(server);
			// A whisper to a player the account knows is taken; one to a uid it does not know, refused.
			server.Handle("game_ReqDirectChatMessage", r => { if (Player(((ReqDirectChatMessage)r.Message).receiver_uid) == null) ((ResDirectChatMessage)r.Reply).result = E_PROTO_RESULT.E_PROTO_RESULT_ERROR_INVALID_ARG; });
		}

		static void ServeFriends(GameServer.Server server)
		{
			// A new PbufFriendList is built on each request, carrying remove_count and the current
			// friends.
			server.Handle("FRIEND_ReqFriendList", r => ((ResFriendList)r.Reply).list = FriendList());
			// AddRange copies the list's entries into the reply, so later changes to the list do
			// not change an earlier reply's length.
			server.Handle("FRIEND_ReqRecommendFriendList", r => ((ResRecommendFriendList)r.Reply).friend_list.AddRange(s_recommended));
			server.Handle("FRIEND_ReqAcceptFriendList", r => ((ResAcceptFriendList)r.Reply).friend_list.AddRange(s_asked));
			server.Handle("FRIEND_ReqRequestFriendList", r => ((ResRequestFriendList)r.Reply).friend_list.AddRange(s_asking));
			// Asking a player takes them off the recommendations and adds them to s_asking once,
			// however often it is sent; the reply's PbufFriend is new and is not put in s_friends.
			server.Handle("FRIEND_ReqRequestFriend", r =>
			{
				PbufFriendInfo player = Player(((ReqRequestFriend)r.Message).friend_uid);
				s_recommended.Remove(player);
				if (!s_asking.Contains(player)) s_asking.Add(player);
				((ResRequestFriend)r.Reply).request_friend = new PbufFriend { uid = player.account_uid, info = player };
			});
			// A uid not in s_asking changes nothing, and a cancelled player does not return to the
			// recommendations.
			server.Handle("FRIEND_ReqCancelRequestFriend", r => s_asking.RemoveAll(p => p.account_uid == ((ReqCancelRequestFriend)r.Message).request_friend_uid));
			// Accepting moves the asker from s_asked to s_friends as a new PbufFriend; neither
			// send_point nor receive_point is set here.
			server.Handle("FRIEND_ReqAcceptAcceptFriend", r =>
			{
				PbufFriendInfo player = Player(((ReqAcceptAcceptFriend)r.Message).accept_friend_uid);
				s_asked.Remove(player);
				PbufFriend friend = new PbufFriend { uid = player.account_uid, info = player };
				s_friends.Add(friend);
				((ResAcceptAcceptFriend)r.Reply).friend = friend;
			});
			// Refusing only drops the asker from s_asked; a uid that is not there changes nothing.
			server.Handle("FRIEND_ReqRefuseAcceptFriend", r => s_asked.RemoveAll(p => p.account_uid == ((ReqRefuseAcceptFriend)r.Message).accept_friend_uid));
			// The counter rises on every removal request, whether or not a friend matched: two
			// removals reply 1 then 2.
			server.Handle("FRIEND_ReqRemoveFriend", r =>
			{
				s_friends.RemoveAll(f => f.uid == ((ReqRemoveFriend)r.Message).friend_uid);
				((ResRemoveFriend)r.Reply).remove_count = ++s_removeCount;
			});
			server.Handle("FRIEND_ReqFindFriend", r =>
			{
				ResFindFriend reply = (ResFindFriend)r.Reply;
				string name = ((ReqFindFriend)r.Message).friend_name;
				// The account's own nickname finds its own player info; any other name takes the
				// first exact match in s_players.
				reply.friend = name == User.nickname ? Player(User.uid) : s_players.Find(p => p.name == name);
				// A name that matches no one leaves friend null and sets the result to
				// INVALID_ARG.
				if (reply.friend == null) reply.result = E_PROTO_RESULT.E_PROTO_RESULT_ERROR_INVALID_ARG;
			});
			// Works for any known uid or the account's own, not only for friends.
			server.Handle("FRIEND_ReqFriendInfo", r => ((ResFriendInfo)r.Reply).friend_info = Character(Player(((ReqFriendInfo)r.Message).friend_uid)));
			// Sending only clears the friend's send_point; nothing is paid to the account.
			server.Handle("FRIEND_ReqSendFriendPoint", r => ((ResSendFriendPoint)r.Reply).friend = SendPoint(((ReqSendFriendPoint)r.Message).friend_uid));
			server.Handle("FRIEND_ReqSendAllFriendPoint", r =>
			{
				// FindAll takes a snapshot of the friends who can still be sent a point, so
				// SendPoint clearing the flag does not disturb the loop; with the starting data
				// this sends to players 0 and 1.
				foreach (PbufFriend friend in s_friends.FindAll(f => f.send_point))
					((ResSendAllFriendPoint)r.Reply).friend_list.Add(SendPoint(friend.uid));
			});
			server.Handle("FRIEND_ReqReceiveFriendPoint", r =>
			{
				ResReceiveFriendPoint reply = (ResReceiveFriendPoint)r.Reply;
				// The point is received before friend_point is read, so the reply shows the total
				// after adding.
				reply.friend = ReceivePoint(((ReqReceiveFriendPoint)r.Message).friend_uid);
				reply.friend_point = Money(E_MONEY_TYPE.EMT_FRIENDCASH);
			});
			server.Handle("FRIEND_ReqReceiveAllFriendPoint", r =>
			{
				ResReceiveAllFriendPoint reply = (ResReceiveAllFriendPoint)r.Reply;
				// With the starting data players 1 and 2 have points waiting, so this adds 2 × 10
				// = 20 friend points.
				foreach (PbufFriend friend in s_friends.FindAll(f => f.receive_point))
					reply.friend_list.Add(ReceivePoint(friend.uid));
				reply.friend_point = Money(E_MONEY_TYPE.EMT_FRIENDCASH);
			});
		}

		static PbufFriendList FriendList()
		{
			PbufFriendList list = new PbufFriendList { remove_count = s_removeCount };
			list.friend_list.AddRange(s_friends);
			return list;
		}

		static PbufFriend SendPoint(string uid)
		{
			// Returns the same object held in s_friends, so the cleared flag shows in later friend
			// lists.
			PbufFriend friend = s_friends.Find(f => f.uid == uid);
			friend.send_point = false;
			return friend;
		}

		static PbufFriend ReceivePoint(string uid)
		{
			PbufFriend friend = s_friends.Find(f => f.uid == uid);
			// Pays FriendPoint only while the flag is set and then clears it: receiving from the
			// same friend twice adds 10, then 0.
			if (friend.receive_point) Money(E_MONEY_TYPE.EMT_FRIENDCASH).count += FriendPoint;
			friend.receive_point = false;
			return friend;
		}

		static void ServeGuild(GameServer.Server server)
		{
			server.Handle("GUILD_ReqCreateGuild", r =>
			{
				ReqCreateGuild req = (ReqCreateGuild)r.Message;
				// Grade 1 of the clan grade table sets the creation cost; when CanPay refuses, the
				// handler returns before anything changes.
				DTClanGrade grade = GameDataManager.GetClass().GetDTClanGrade(1);
				if (!CanPay(r.Reply, grade.m_nMoneyType01, grade.nCostValue01)) return;
				// Unlike the name change, the cost is taken off the Money entry here by hand, and
				// that entry goes in the reply.
				PbufMoney money = Money(grade.m_nMoneyType01);
				money.count -= grade.nCostValue01;
				((ResCreateGuild)r.Reply).money = money;

				// The account's own guild is always g1, apart from the other guilds' g2 to g4;
				// creating again replaces it.
				s_guild = new PbufGuild { info = new PbufGuildInfo { uuid = "g1", name = req.name }, master_name = User.nickname };
				User.guild_uuid = s_guild.info.uuid;
				User.guild = req.name;
				// The roster is cleared and holds only the account as master at level 1; the join
				// requests in s_awaiters are kept.
				s_members.Clear();
				s_members.Add(new PbufGuildMember { account_uid = User.uid, nickname = User.nickname, grade = (int)E_GUILD_POSITION.MASTER, level = 1 });
				// The join notice goes out after the state is set, so it carries the new guild and
				// the account's member entry.
				server.Notify("GUILD_NotifyJoinGuild", new NotifyJoinGuild { guild = s_guild, my_info = s_members[0] });
			});
			// guild is null when there is no guild, and my_info is null when the account is not in
			// s_members.
			server.Handle("game_guild_ReqGuildInfo", r =>
			{
				((ResGuildInfo)r.Reply).guild = s_guild;
				((ResGuildInfo)r.Reply).my_info = s_members.Find(m => m.account_uid == User.uid);
			});
			server.Handle("GUILD_ReqGuildMemberList", r => ((ResGuildMemberList)r.Reply).members.AddRange(s_members));
			server.Handle("game_guild_ReqGuildAwaiterList", r => ((ResGuildAwaiterList)r.Reply).awaiters.AddRange(s_awaiters));
			// Approving moves the same member object from s_awaiters to the roster and raises it
			// from WAITING to NORMAL.
			server.Handle("GUILD_ReqApproveJoinGuild", r =>
			{
				PbufGuildMember awaiter = s_awaiters.Find(m => m.account_uid == ((ReqApproveJoinGuild)r.Message).account_uid);
				s_awaiters.Remove(awaiter);
				awaiter.grade = (int)E_GUILD_POSITION.NORMAL;
				s_members.Add(awaiter);
			});
			// Refusing drops the request by uid; an unknown uid changes nothing.
			server.Handle("GUILD_ReqRefuseJoinGuild", r => s_awaiters.RemoveAll(m => m.account_uid == ((ReqRefuseJoinGuild)r.Message).account_uid));
			// Member info is the same other-player view as friend info, built by Character from
			// Player.
			server.Handle("GUILD_ReqGuildMemberInfo", r => ((ResGuildMemberInfo)r.Reply).member_info = Character(Player(((ReqGuildMemberInfo)r.Message).account_uid)));
			server.Handle("GUILD_ReqGuildBanish", r =>
			{
				// The master cannot banish himself: he hands the guild over first.
				string uid = ((ReqGuildBanish)r.Message).member_uid;
				// Any other uid is removed by RemoveAll, and one not in the roster changes
				// nothing.
				if (uid == User.uid) ((ResGuildBanish)r.Reply).result = E_PROTO_RESULT.E_PROTO_INVALID_STATE;
				else s_members.RemoveAll(m => m.account_uid == uid);
			});
			server.Handle("GUILD_ReqGuildMasterHandover", r =>
			{
				// The new master is found before the account is demoted, so handing the guild to
				// the account itself leaves it master: it is set to NORMAL, then back to MASTER.
				PbufGuildMember master = s_members.Find(m => m.account_uid == ((ReqGuildMasterHandOver)r.Message).account_uid);
				s_members.Find(m => m.account_uid == User.uid).grade = (int)E_GUILD_POSITION.NORMAL;
				master.grade = (int)E_GUILD_POSITION.MASTER;
				// master_name follows the new master; afterwards the account is NORMAL, which is
				// what lets it withdraw.
				s_guild.master_name = master.nickname;
				server.Notify("GUILD_NotifyGuildMasterHandover", new NotifyGuildMasterHandOver { master = master.nickname });
			});
			server.Handle("game_guild_ReqChangeGuildName", r =>
			{
				DTFixValue fix = GameDataManager.GetClass().m_dtFixValue;
				// CanPay is checked before anything changes, so a refused payment keeps the old
				// name and the money.
				if (!CanPay(r.Reply, fix.m_nChangeClanNameMoneyType, fix.nChangeClanNameValue)) return;
				// The new name goes both to the guild and to User.guild, which the account's own
				// player info reads.
				s_guild.info.name = User.guild = ((ReqChangeGuildName)r.Message).change_name;
				((ResChangeGuildName)r.Reply).money = Pay(fix.m_nChangeClanNameMoneyType, fix.nChangeClanNameValue);
			});
			server.Handle("GUILD_ReqChangeGuildEmblem", r =>
			{
				DTFixValue fix = GameDataManager.GetClass().m_dtFixValue;
				// Same order as the name change: CanPay first, then Pay, whose result goes in the
				// reply.
				if (!CanPay(r.Reply, fix.m_nChangeClanMarkMoneyType, fix.nChangeClanMarkValue)) return;
				((ResChangeGuildEmblem)r.Reply).money = Pay(fix.m_nChangeClanMarkMoneyType, fix.nChangeClanMarkValue);
			});
			ServeJoinGuild(server);
			// Attendance stamps the account's member entry with the current Unix time in seconds.
			server.Handle("GUILD_ReqGuildAttendance", r => s_members.Find(m => m.account_uid == User.uid).last_login = System.DateTimeOffset.UtcNow.ToUnixTimeSeconds());
			server.Handle("GUILD_ReqGuildAttendanceReward", r =>
			{
				int step = ((ReqGuildAttendanceReward)r.Message).reward_step;
				// HashSet.Add returns false for a step already in the set, so each step's reward
				// is taken once; a repeat reaches CanTake as false and the handler returns.
				if (!CanTake(r.Reply, s_guildRewardSteps.Add(step))) return;
				DTClanConnectReward reward = GameDataManager.GetClass().GetDTClanConnectReward(step);
				PbufMoney money = Money(reward.m_moneyType);
				// The table row gives the money type and amount; the reply carries that Money
				// entry after adding.
				money.count += reward.nValue;
				((ResGuildAttendanceReward)r.Reply).money = money;
			});
		}

		/// <summary>The other guilds: recommended, searched by name, asked to join (a master online
		/// approves at once, the others leave the request waiting) and the request cancelled; and the
		/// account's leaving of its guild, which a master cannot do.</summary>
		static void ServeJoinGuild(GameServer.Server server)
		{
			// Every other guild is recommended; joining does not remove a guild from s_guilds, so
			// the joined one still appears.
			server.Handle("GUILD_ReqRecommendGuild", r => ((ResRecommendGuild)r.Reply).guild_list.AddRange(s_guilds));
			server.Handle("GUILD_ReqSearchGuild", r =>
			{
				ResSearchGuild reply = (ResSearchGuild)r.Reply;
				// Names match whole and case-sensitively; no match leaves the list empty and sets
				// the result to INVALID_ARG.
				reply.guild_list.AddRange(s_guilds.FindAll(g => g.info.name == ((ReqSearchGuild)r.Message).name));
				if (reply.guild_list.Count == 0) reply.result = E_PROTO_RESULT.E_PROTO_RESULT_ERROR_INVALID_ARG;
			});
			server.Handle("GUILD_ReqWaitforJoinGuildInfo", r => ((ResWaitForJoinGuildInfo)r.Reply).guild_list.AddRange(s_joins));
			// Cancelling a request not in s_joins changes nothing.
			server.Handle("GUILD_ReqCancelJoinGuild", r => s_joins.RemoveAll(g => g.info.uuid == ((ReqCancelJoinGuild)r.Message).uuid));
			server.Handle("GUILD_ReqJoinGuild", r =>
			{
				PbufGuild guild = s_guilds.Find(g => g.info.uuid == ((ReqJoinGuild)r.Message).uuid);
				List<PbufGuildMember> members = s_guildMembers[guild.info.uuid];
				// The request is recorded once even when sent again, and it stays waiting while
				// the guild master's last_login is not 0.
				if (!s_joins.Contains(guild)) s_joins.Add(guild);
				// With the starting data only g3, whose master has last_login 0, approves at once;
				// g2 and g4 keep the request waiting.
				if (members.Find(m => m.grade == (int)E_GUILD_POSITION.MASTER).last_login != 0) return;

				// Approved: the account's other requests go.
				s_joins.Clear();
				s_guild = guild;
				// s_members becomes that guild's list in s_guildMembers itself, so adding the
				// account here adds it there too.
				s_members = members;
				// The account's member entry is built from its own player info, so its point and
				// last_login are 0.
				PbufGuildMember me = Member(Player(User.uid), (int)E_GUILD_POSITION.NORMAL);
				s_members.Add(me);
				User.guild_uuid = guild.info.uuid;
				User.guild = guild.info.name;
				server.Notify("GUILD_NotifyJoinGuild", new NotifyJoinGuild { guild = s_guild, my_info = me });
			});
			server.Handle("GUILD_ReqGuildWithdraw", r =>
			{
				// Only a member below master may leave; a master gets INVALID_STATE and keeps
				// everything.
				PbufGuildMember me = s_members.Find(m => m.account_uid == User.uid);
				if (me.grade == (int)E_GUILD_POSITION.MASTER)
				{
					((ResGuildWithdraw)r.Reply).result = E_PROTO_RESULT.E_PROTO_INVALID_STATE;
					return;
				}
				// The account is removed from the roster before s_members is replaced, so a joined
				// guild's list in s_guildMembers loses it too.
				s_members.Remove(me);
				s_guild = null;
				// A new empty roster, not a cleared one, so the list of the guild that was left is
				// not emptied.
				s_members = new List<PbufGuildMember>();
				// Clearing the User fields returns the account to the no-guild state of
				// CreateSocial.
				User.guild_uuid = User.guild = "";
			});
		}

		static void ServeMail(GameServer.Server server)
		{
			// Only the PbufMail part of each mail is sent; the attachment fields stay here.
			server.Handle("game_mail_ReqGetMailList", r => ((ResGetMailList)r.Reply).mail_list.AddRange(s_mails.ConvertAll(m => m.mail)));
			server.Handle("game_mail_ReqGetMailAttachItem", r =>
			{
				Mail mail = s_mails.Find(m => m.mail.uid == ((ReqGetMailAttachItem)r.Message).mail_uid);
				// The mail is removed before its attachment is applied, whatever its category; a
				// category with no case below is removed with nothing given.
				s_mails.Remove(mail);
				ResGetMailAttachItem reply = (ResGetMailAttachItem)r.Reply;
				switch (mail.mail.attach_category)
				{
					// The money comes back as a copy holding the new total.
					case E_CATEGORY_TYPE.GOLD: reply.money = Take(mail); break;
					case E_CATEGORY_TYPE.BLESS: reply.ticket = Ticket(mail.ticket, mail.count); break;
					case E_CATEGORY_TYPE.CONSUMEITEM: reply.consume_item = Consume(mail.tid, mail.count); break;
					case E_CATEGORY_TYPE.EQUIP:
						// Equip and jewel items get the uid mail_ plus the mail uid, for example
						// mail_m4, and go to the inventory as well as to the reply.
						reply.equip_item = new PbufEquipItem { uid = "mail_" + mail.mail.uid, tid = mail.tid, level = 1 };
						Inven.inven_equip.Add(reply.equip_item);
						break;
					case E_CATEGORY_TYPE.JEWEL:
						// Whatever Jewel returns goes both to the reply and to the jewel
						// inventory.
						reply.jewel_item = Jewel(new PbufJewelItem { uid = "mail_" + mail.mail.uid, equip_uid = "" }, mail.tid);
						Inven.inven_jewel.Add(reply.jewel_item);
						break;
				}
			});
			// All takes what the mailbox's accept-all takes: money, tickets and consume items.
			server.Handle("game_mail_ReqGetAllMailAttachItems", r =>
			{
				ResGetAllMailAttachItems reply = (ResGetAllMailAttachItems)r.Reply;
				// ToArray gives a copy to loop over, since taken mails are removed from s_mails
				// inside the loop.
				foreach (Mail mail in s_mails.ToArray())
				{
					// Equip and jewel mails reach continue and stay in the mailbox; with the
					// starting data m1, m2, m3 and m5 are taken and m4 is left.
					if (mail.mail.attach_category == E_CATEGORY_TYPE.GOLD) reply.money.Add(Take(mail));
					else if (mail.mail.attach_category == E_CATEGORY_TYPE.BLESS) reply.ticket.Add(Ticket(mail.ticket, mail.count));
					else if (mail.mail.attach_category == E_CATEGORY_TYPE.CONSUMEITEM) reply.consume_item.Add(Consume(mail.tid, mail.count));
					else continue;
					s_mails.Remove(mail);
				}
			});
		}

		/// <summary>A reward of the event reward table sent to the account's mail: its item and count.</summary>
		static void MailReward(int rewardTid)
		{
			// An unknown reward tid sends no mail.
			DTEventRewardInfo info = GameDataManager.GetClass().GetDTEventRewardInfo(rewardTid);
			if (info == null) return;
			// Reward mails get uids r1, r2 and on from s_rewardMails; tid and count come from the
			// table row for every category.
			Mail mail = new Mail { mail = new PbufMail { uid = "r" + (++s_rewardMails), attach_category = info.m_eCategoryType }, tid = info.nItemTid, count = info.nCount };
			// For GOLD the item tid is taken as the money type; for BLESS the ticket table row of
			// that tid gives the ticket type.
			if (info.m_eCategoryType == E_CATEGORY_TYPE.GOLD) mail.money = (E_MONEY_TYPE)info.nItemTid;
			if (info.m_eCategoryType == E_CATEGORY_TYPE.BLESS) mail.ticket = GameDataManager.GetClass().GetDTTicketInfo(info.nItemTid).m_ticketType;
			s_mails.Add(mail);
		}

		static PbufMoney Take(Mail mail)
		{
			// The count is added to the account's entry of the mail's money type, and the reply
			// gets a new PbufMoney with the type and total, so later changes to that entry do not
			// show in it: holding 500, a 1000 mail gives 1500 in both.
			PbufMoney money = Money(mail.money);
			money.count += mail.count;
			return new PbufMoney { type = money.type, count = money.count };
		}

	}
}
