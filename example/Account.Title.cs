// The title's part of the account: the accounts by user ID (the one signed in last is the one
// served), the list's second server (a new one, where the platform's guest has no nickname yet),
// the user made from a user ID or a nickname, a session the server has closed, and the GM commands
// of the cheat console.
using System;
using System.Collections.Generic;
using the_nine_define;
using the_nine_messages_game;
using the_nine_messages_game_account;
using the_nine_messages_game_cheat;
using the_nine_messages_game_item;
using the_nine_messages_game_skill;
using the_nine_messages_game_skillbook;
using the_nine_messages_result;

namespace Example
{
	public static partial class Account
	{
		/// <summary>The accounts by user ID, each with its inventory.</summary>
		static readonly Dictionary<string, KeyValuePair<PbufUser, PbufAccountInven>> s_accounts = new Dictionary<string, KeyValuePair<PbufUser, PbufAccountInven>>();
		/// <summary>The platform guest's account on the new server.</summary>
		static PbufUser s_guest;
		static int s_nextTitleUid;

		static partial void ServeTitle(GameServer.Server server)
		{
			s_accounts.Clear();
			s_guest = null;
			s_nextTitleUid = 0;
			server.Handle("game_ReqLogin", r => LoginByID((ReqLogin)r.Message, (ResLogin)r.Reply));
			server.Handle("REQ_CREATE_USER", r => CreateUser((ReqCreateUser)r.Message, (ResCreateUser)r.Reply));
			server.Handle("game_ReqPlatformCreateUser", r =>
			{
				ResPlatformCreateUser reply = (ResPlatformCreateUser)r.Reply;
				Accounts();
				User.nickname = ((ReqPlatformCreateUser)r.Message).nick_name;
				foreach (PbufCharacter character in User.characters) character.name = User.nickname;
				reply.user = User;
				reply.server_time = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
			});
			server.Handle("REQ_GM_COMMAND", r => GMCommand(r, true));
			server.ClosedHandler = r =>
			{
				if (r.Message is ReqGMCommand) GMCommand(r, false);
				Result(r.Reply, E_PROTO_RESULT.E_PROTO_RESULT_SESSION_CLOSED);
			};
		}

		/// <summary>The list's second server: the same account, except that the platform's guest
		/// signs in to an account of its own, made without a nickname.</summary>
		public static void ServeNewServer(GameServer.Server server)
		{
			Serve(server);
			server.Handle("game_ReqPlatformLogin", r =>
			{
				ResPlatformLogin reply = (ResPlatformLogin)r.Reply;
				Accounts();
				if (s_guest == null) s_guest = MakeAccount(((ReqPlatformLogin)r.Message).user_key, string.Empty);
				Use(s_guest.name);
				reply.user = User;
				reply.server_time = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
			});
		}

		/// <summary>Makes the first account if there is none yet, and keeps it by its user ID.</summary>
		static void Accounts()
		{
			if (User == null) Create();
			if (!s_accounts.ContainsKey(User.name)) s_accounts[User.name] = new KeyValuePair<PbufUser, PbufAccountInven>(User, Inven);
		}

		/// <summary>A new player's account (CreateNew), signed in.</summary>
		static PbufUser MakeAccount(string name, string nickname)
		{
			CreateNew();
			User.uid = "new-" + (++s_nextTitleUid);
			User.name = name;
			User.nickname = nickname;
			s_accounts[name] = new KeyValuePair<PbufUser, PbufAccountInven>(User, Inven);
			return User;
		}

		static void Use(string name)
		{
			User = s_accounts[name].Key;
			Inven = s_accounts[name].Value;
		}

		static void LoginByID(ReqLogin req, ResLogin reply)
		{
			Accounts();
			if (req.name == null || !s_accounts.ContainsKey(req.name))
			{
				reply.result = E_PROTO_RESULT.PROTO_RESULT_ACCESS_FAIL_NO_GAME_ACCOUNT;
				return;
			}
			Use(req.name);
			reply.user = User;
			reply.server_time = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		}

		static void CreateUser(ReqCreateUser req, ResCreateUser reply)
		{
			Accounts();
			if (req.name == null || s_accounts.ContainsKey(req.name))
			{
				reply.result = E_PROTO_RESULT.PROTO_RESULT_ALREADY_EXIST_USERNAME;
				return;
			}
			reply.user = MakeAccount(req.name, req.nick_name);
			reply.server_time = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		}

		/// <summary>Sets a reply's result, whatever its class.</summary>
		static void Result(object reply, E_PROTO_RESULT result)
		{
			if (reply != null) reply.GetType().GetProperty("result").SetValue(reply, result);
		}

		// ---- GM commands ------------------------------------------------------------------------

		/// <summary>The cheat console's command families: the first two words of a command (case
		/// ignored), the reply type the client waits for, and what the command does to the account
		/// (null: the command does not fit, and is refused).</summary>
		static readonly Dictionary<string, KeyValuePair<string, Func<int[], object>>> s_gmCommands = new Dictionary<string, KeyValuePair<string, Func<int[], object>>>(StringComparer.OrdinalIgnoreCase)
		{
			{ "Gold add", Gm("RES_CHANGE_MONEY", a => AddMoney(E_MONEY_TYPE.GOLD, a)) },
			{ "Crystal add", Gm("RES_CHANGE_MONEY", a => AddMoney(E_MONEY_TYPE.MONEY, a)) },
			{ "Friendship add", Gm("RES_CHANGE_MONEY", a => AddMoney(E_MONEY_TYPE.EMT_FRIENDCASH, a)) },
			{ "Guildcoin add", Gm("RES_CHANGE_MONEY", a => null) },
			{ "REBIRTHSTONE add", Gm("RES_CHANGE_MONEY", a => null) },
			{ "Consumeitem add", Gm("RES_CHANGE_CONSUME_ITEM", AddConsumeItem) },
			{ "Equipitem add", Gm("RES_CHANGE_EQUIP_ITEM", AddEquipItem) },
			{ "Jewelitem add", Gm("RES_CHANGE_JEWEL_ITEM", AddJewelItem) },
			{ "Skillbook add", Gm("RES_CHANGE_SKILLBOOK", AddSkillbook) },
			{ "Shoes add", Gm("RES_CHANGE_TICKET", a => AddTicket(E_TICKET_TYPE.STAGE, a)) },
			{ "Challenge add", Gm("RES_CHANGE_TICKET", a => AddTicket(E_TICKET_TYPE.FIELD_BATTLE, a)) },
			{ "Ticket add", Gm("RES_CHANGE_TICKET", a => AddTicket(E_TICKET_TYPE.AI_PARTY_RAID_TICKET, a)) },
			{ "Character Levelup", Gm("RES_CHANGE_CHARACTER_LEVELUP", SetLevel) },
			{ "Character FreeStage", Gm("RES_CHANGE_CHARACTER_FREESTAGE", a => new ResGMCommandCharacterFreeStageResult()) },
			{ "Character ContentOpen", Gm("RES_CHANGE_CONTENT_OPEN", OpenContents) },
			{ "SoulStone Levelup", Gm("RES_CHANGE_SOULSTONE_LEVELUP", SetSoulStone) },
			{ "Skill add", Gm("RES_CHANGE_SKILL", LearnSkill) },
			{ "Skill cost", Gm("RES_CHANGE_SKILL", SetSkillCost) },
			{ "Tutorial step", Gm("RES_CHANGE_TUTORIAL", SetTutorial) },
			{ "Mail Ticket", Gm("RES_CHANGE_MAIL", a => new ResGMCommandMailResult()) },
			{ "Mail Money", Gm("RES_CHANGE_MAIL", a => new ResGMCommandMailResult()) },
			{ "Mail Item", Gm("RES_CHANGE_MAIL", a => new ResGMCommandMailResult()) },
			{ "Quest Init", Gm("RES_CHANGE_QUEST", a => new ResGMCommandQuestResult()) },
			{ "Quest State", Gm("RES_CHANGE_QUEST", a => new ResGMCommandQuestResult()) },
			{ "Quest Accept", Gm("RES_CHANGE_QUEST", a => new ResGMCommandQuestResult()) },
			{ "Quest Count", Gm("RES_CHANGE_QUEST", a => new ResGMCommandQuestResult()) },
			{ "market buy", Gm("RES_CHANGE_TEST_MARKET", a => new ResGMCommandMarketResult()) },
			{ "Worldboss Init", Gm("RES_REFRESH_WORLDRAID", a => new ResGMCommandWorldBossResult()) },
		};

		static KeyValuePair<string, Func<int[], object>> Gm(string replyType, Func<int[], object> apply)
		{
			return new KeyValuePair<string, Func<int[], object>>(replyType, apply);
		}

		/// <summary>A command of a known family is answered with its family's reply: the account's
		/// changed data, or, when its numbers do not fit (not numbers, missing, not in the tables),
		/// the reply refusing it (ERROR_INVALID_ARG) with the account unchanged. Unless apply, the
		/// reply is left blank and the account unchanged.</summary>
		static void GMCommand(GameServer.Request r, bool apply)
		{
			Accounts();
			string[] words = (((ReqGMCommand)r.Message).command ?? "").Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			KeyValuePair<string, Func<int[], object>> family;
			if (words.Length < 2 || !s_gmCommands.TryGetValue(words[0] + " " + words[1], out family)) return;
			r.ReplyType = family.Key;
			int[] args = new int[words.Length - 2];
			bool numbers = true;
			for (int i = 0; i < args.Length; i++) numbers &= int.TryParse(words[i + 2], out args[i]);
			object reply = numbers && apply ? family.Value(args) : null;
			if (!apply)
				reply = Activator.CreateInstance(s_gmReplies[family.Key]);
			else if (reply == null)
			{
				reply = Activator.CreateInstance(s_gmReplies[family.Key]);
				Result(reply, E_PROTO_RESULT.E_PROTO_RESULT_ERROR_INVALID_ARG);
			}
			r.Reply = reply;
		}

		static readonly Dictionary<string, Type> s_gmReplies = new Dictionary<string, Type>
		{
			{ "RES_CHANGE_MONEY", typeof(ResGMCommandMoneyResult) },
			{ "RES_CHANGE_CONSUME_ITEM", typeof(ResGMCommandConsumeItemResult) },
			{ "RES_CHANGE_EQUIP_ITEM", typeof(ResGMCommandEquipItemResult) },
			{ "RES_CHANGE_JEWEL_ITEM", typeof(ResGMCommandJewelItemResult) },
			{ "RES_CHANGE_SKILLBOOK", typeof(ResGMCommandSkillbookResult) },
			{ "RES_CHANGE_TICKET", typeof(ResGMCommandTicketResult) },
			{ "RES_CHANGE_CHARACTER_LEVELUP", typeof(ResGMCommandCharacterLevelupResult) },
			{ "RES_CHANGE_CHARACTER_FREESTAGE", typeof(ResGMCommandCharacterFreeStageResult) },
			{ "RES_CHANGE_CONTENT_OPEN", typeof(ResGMCommandCharacterContentOpenResult) },
			{ "RES_CHANGE_SOULSTONE_LEVELUP", typeof(ResGMCommandSoulstoneLevelupResult) },
			{ "RES_CHANGE_SKILL", typeof(ResGMCommandSkillResult) },
			{ "RES_CHANGE_TUTORIAL", typeof(ResGMCommandTutorialResult) },
			{ "RES_CHANGE_MAIL", typeof(ResGMCommandMailResult) },
			{ "RES_CHANGE_QUEST", typeof(ResGMCommandQuestResult) },
			{ "RES_CHANGE_TEST_MARKET", typeof(ResGMCommandMarketResult) },
			{ "RES_REFRESH_WORLDRAID", typeof(ResGMCommandWorldBossResult) },
		};

		/// <summary>The one number a command takes (0 or more: a count), or null.</summary>
		static int? Count(int[] a, int index = 0)
		{
			return a.Length > index && a[index] >= 0 ? a[index] : (int?)null;
		}

		static object AddMoney(E_MONEY_TYPE type, int[] a)
		{
			if (Count(a) == null) return null;
			PbufMoney money = Money(type);
			money.count += a[0];
			return new ResGMCommandMoneyResult { money = money };
		}

		static object AddTicket(E_TICKET_TYPE type, int[] a)
		{
			if (Count(a) == null) return null;
			return new ResGMCommandTicketResult { ticket = Ticket(type, a[0]) };
		}

		/// <summary>"Consumeitem Add tid count": the count more of that item.</summary>
		static object AddConsumeItem(int[] a)
		{
			if (a.Length != 2 || Count(a, 1) == null || GameDataManager.GetClass().GetDTConsumeItemInfo(a[0]) == null) return null;
			return new ResGMCommandConsumeItemResult { change_consume = Consume(a[0], a[1]) };
		}

		static string NewItemUid() { return "gm-" + (++s_nextTitleUid); }

		/// <summary>"Equipitem Add tid": a new item of that tid, level 1.</summary>
		static object AddEquipItem(int[] a)
		{
			if (a.Length != 1 || GameDataManager.GetClass().GetDTEquipItemInfo(a[0]) == null) return null;
			PbufEquipItem item = new PbufEquipItem { uid = NewItemUid(), tid = a[0], level = 1 };
			Inven.inven_equip.Add(item);
			return new ResGMCommandEquipItemResult { change_equip = item };
		}

		/// <summary>"Jewelitem Add tid count": one jewel of that tid (the reply carries one).</summary>
		static object AddJewelItem(int[] a)
		{
			if (a.Length < 1 || GameDataManager.GetClass().GetDTJewelInfo(a[0]) == null) return null;
			PbufJewelItem item = new PbufJewelItem { uid = NewItemUid(), tid = a[0], equip_uid = string.Empty };
			Inven.inven_jewel.Add(item);
			return new ResGMCommandJewelItemResult { change_jewel = item };
		}

		static object AddSkillbook(int[] a)
		{
			if (a.Length != 1 || GameDataManager.GetClass().GetDTSkillBookInfo(a[0]) == null) return null;
			PbufSkillbook book = new PbufSkillbook { uid = NewItemUid(), tid = a[0] };
			Inven.inven_skillbook.Add(book);
			return new ResGMCommandSkillbookResult { change_skillbook = book };
		}

		/// <summary>"Character Levelup n": the selected character at level n, with that level's exp
		/// (a level the exp table does not hold is refused).</summary>
		static object SetLevel(int[] a)
		{
			DTCharacterExpInfo exp = a.Length == 1 ? GameDataManager.GetClass().GetDTCharacterExpInfo(a[0]) : null;
			if (exp == null) return null;
			PbufCharacter character = User.GetSelectedCharacter();
			character.level = a[0];
			character.max_level = Math.Max(character.max_level, a[0]);
			character.exp = exp.m_lExp;
			return new ResGMCommandCharacterLevelupResult { level = character.level, exp = character.exp };
		}

		static object OpenContents(int[] a)
		{
			foreach (E_CONTENT_TYPE type in Enum.GetValues(typeof(E_CONTENT_TYPE))) User.GetSelectedCharacter().open_contents |= (int)type;
			return new ResGMCommandCharacterContentOpenResult();
		}

		/// <summary>"SoulStone Levelup type n": that soul stone of the selected character at level n.</summary>
		static object SetSoulStone(int[] a)
		{
			if (a.Length != 2 || !Enum.IsDefined(typeof(E_SOULSTONE_TYPE), a[0]) || Count(a, 1) == null) return null;
			E_SOULSTONE_TYPE type = (E_SOULSTONE_TYPE)a[0];
			PbufSoulStone stone = User.GetSelectedCharacter().soulstones.Find(s => s.type == type);
			if (stone == null) User.GetSelectedCharacter().soulstones.Add(stone = new PbufSoulStone { type = type });
			stone.level = a[1];
			stone.exp = 0;
			return new ResGMCommandSoulstoneLevelupResult { type = type, soulstone_level = stone.level, exp = stone.exp };
		}

		/// <summary>"Skill Add tid": the selected character learns that skill of the skill table.</summary>
		static object LearnSkill(int[] a)
		{
			DTSkillInfo info = a.Length == 1 ? GameDataManager.GetClass().GetDTSkillInfo(a[0]) : null;
			if (info == null) return null;
			PbufCharacter character = User.GetSelectedCharacter();
			PbufSkill skill = new PbufSkill { tid = a[0], type = E_SKILL_TYPE.Active };
			character.skills.RemoveAll(s => s.tid == skill.tid);
			character.skills.Add(skill);
			return new ResGMCommandSkillResult { learn_skill = skill, skill_cost = character.skill_cost };
		}

		static object SetSkillCost(int[] a)
		{
			if (a.Length != 1 || Count(a) == null) return null;
			User.GetSelectedCharacter().skill_cost = a[0];
			return new ResGMCommandSkillResult { skill_cost = a[0] };
		}

		static object SetTutorial(int[] a)
		{
			if (a.Length != 1 || Count(a) == null) return null;
			User.tutorial_step = a[0];
			return new ResGMCommandTutorialResult { tutorial_step = a[0] };
		}
	}
}
