// The game server stand-in's account: one player that whoever signs in plays. The stand-in holds
// no game rules; these handlers fill the replies that carry the account from it, and apply a
// request to the account as far as its reply needs, with the tables' numbers. Each part of the
// game has its part of the account (Account.*.cs): its data, made with the account, and its
// handlers.
using System.Collections.Generic;
using the_nine_define;
using the_nine_messages_game;
using the_nine_messages_game_account;
using the_nine_messages_game_item;
using the_nine_messages_game_town;
using the_nine_messages_result;

namespace Example
{
	public static partial class Account
	{
		public static PbufUser User;
		static PbufAccountInven Inven;
		/// <summary>The towns entered, by tid: their treasure boxes not opened yet.</summary>
		static Dictionary<int, PbufTown> s_towns;

		/// <summary>A level 1 character of the first job in town 1, with its base weapon and armour and
		/// the stages open; money and tickets; then each part's data.</summary>
		static void Create()
		{
			DTCharacterInfo info = GameDataManager.GetClass().GetDTCharacterInfo(E_CHAR_JOB_TYPE.YUTIL);
			PbufCharacter character = new PbufCharacter { char_id = 1, class_type = E_CHAR_JOB_TYPE.YUTIL, name = "Hero", level = 1, max_level = 1, town_tid = 1, open_contents = (int)E_CONTENT_TYPE.STAGE };
			Inven = new PbufAccountInven();
			Equip(character, E_EQUIP_TYPE.WEAPON, "1", info.nBaseItemWeaponTid);
			Equip(character, E_EQUIP_TYPE.ARMOR, "2", info.nBaseItemArmourTid);
			Inven.moneys.Add(new PbufMoney { type = E_MONEY_TYPE.GOLD, count = 50000 });
			Inven.moneys.Add(new PbufMoney { type = E_MONEY_TYPE.MONEY, count = 300 });
			Inven.moneys.Add(new PbufMoney { type = E_MONEY_TYPE.KEY, count = 2 });
			Inven.moneys.Add(new PbufMoney { type = E_MONEY_TYPE.EMT_FRIENDCASH, count = 20 });
			Inven.tickets.Add(new PbufTicket { type = E_TICKET_TYPE.STAGE, count = 10 });
			Inven.tickets.Add(new PbufTicket { type = E_TICKET_TYPE.AI_PARTY_RAID_TICKET, count = 5 });
			Inven.tickets.Add(new PbufTicket { type = E_TICKET_TYPE.FIELD_BATTLE, count = 5 });

			User = new PbufUser { uid = "1", name = "player", nickname = "Hero", my_character_idx = 1, tutorial_step = 100 };
			User.characters.Add(character);
			s_towns = new Dictionary<int, PbufTown>();
			CreateItems(character);
			CreateSkills(character);
			CreateSocial();
			CreateContent();
			CreateBattle();
			CreateScenes();
		}

		static partial void CreateItems(PbufCharacter character);
		static partial void CreateSkills(PbufCharacter character);
		static partial void CreateSocial();
		static partial void CreateContent();
		static partial void CreateBattle();
		static partial void CreateScenes();
		static partial void ServeItems(GameServer.Server server);
		static partial void ServeSkills(GameServer.Server server);
		static partial void ServeSocial(GameServer.Server server);
		static partial void ServeContent(GameServer.Server server);
		static partial void ServeBattle(GameServer.Server server);
		static partial void ServeScenes(GameServer.Server server);
		static partial void ServePvp(GameServer.Server server);
		static partial void ServeTitle(GameServer.Server server);

		static void Equip(PbufCharacter character, E_EQUIP_TYPE slot, string uid, int tid)
		{
			Inven.inven_equip.Add(new PbufEquipItem { uid = uid, tid = tid, level = 1, equipped = character.char_id });
			character.map_equip_item.Add(new MapEquipEntry { key = (int)slot, value = uid });
		}

		/// <summary>The money of a type that the account holds now (made at 0).</summary>
		static PbufMoney Money(E_MONEY_TYPE type)
		{
			PbufMoney money = Inven.moneys.Find(m => m.type == type);
			if (money == null) Inven.moneys.Add(money = new PbufMoney { type = type });
			return money;
		}

		/// <summary>Takes a price from the account's money of its type; the money after it.</summary>
		static PbufMoney Pay(E_MONEY_TYPE type, int count)
		{
			PbufMoney money = Money(type);
			money.count -= count;
			return money;
		}

		/// <summary>Whether the account holds the price; if not, the reply refuses the request with
		/// the result the client's handlers take as a state that does not allow it (INVALID_STATE)
		/// and the handler pays nothing.</summary>
		static bool CanPay(object reply, E_MONEY_TYPE type, int count)
		{
			if (Money(type).count >= count) return true;
			Result(reply, E_PROTO_RESULT.E_PROTO_INVALID_STATE);
			return false;
		}

		/// <summary>Whether a reward is there to take; one taken already (or not earned) is refused
		/// with the result the client's handlers take as had already (ALREADY_BOUGHT).</summary>
		static bool CanTake(object reply, bool untaken)
		{
			if (!untaken) Result(reply, E_PROTO_RESULT.RESULT_ALREADY_BOUGHT);
			return untaken;
		}

		/// <summary>Whether the account holds the tickets an entry takes; if not, the reply refuses
		/// it as CanPay does and the handler takes none.</summary>
		static bool CanEnter(object reply, E_TICKET_TYPE type, int count)
		{
			if (Ticket(type, 0).count >= count) return true;
			Result(reply, E_PROTO_RESULT.E_PROTO_INVALID_STATE);
			return false;
		}

		/// <summary>The tickets of a type that the account holds, count more (made at 0).</summary>
		static PbufTicket Ticket(E_TICKET_TYPE type, int count)
		{
			PbufTicket ticket = Inven.tickets.Find(t => t.type == type);
			if (ticket == null) Inven.tickets.Add(ticket = new PbufTicket { type = type });
			ticket.count += count;
			return ticket;
		}

		/// <summary>The consumables of a tid that the account holds, change more (made at 0); a
		/// copy of them for a reply.</summary>
		static PbufConsumeItem Consume(int tid, int change)
		{
			PbufConsumeItem item = Inven.inven_consume.Find(c => c.tid == tid);
			if (item == null) Inven.inven_consume.Add(item = new PbufConsumeItem { tid = tid });
			item.num += change;
			return new PbufConsumeItem { tid = tid, num = item.num };
		}

		public static void Serve(GameServer.Server server)
		{
			server.Handle("game_ReqPlatformLogin", r => Login((ResPlatformLogin)r.Reply));
			server.Handle("game_ReqAccountInven", r => ((ResAccountInven)r.Reply).inven = Inven);
			server.Handle("game_town_ReqEnterTown", r => ((ResEnterTown)r.Reply).town = EnterTown(((ReqEnterTown)r.Message).town_tid));
			server.Handle("game_town_ReqEnterTownAndEnterOpenField", r => ((ResEnterTownAndEnterOpenField)r.Reply).town = EnterTown(((ReqEnterTownAndEnterOpenField)r.Message).town_tid));
			ServeItems(server);
			ServeSkills(server);
			ServeSocial(server);
			ServeContent(server);
			ServeBattle(server);
			ServeScenes(server);
			ServePvp(server);
			ServeTitle(server);
		}

		/// <summary>The town, made at its first entry with a treasure box of each kind at its three
		/// box places.</summary>
		static PbufTown Town(int tid)
		{
			PbufTown town;
			if (s_towns.TryGetValue(tid, out town)) return town;
			s_towns[tid] = town = new PbufTown { town_tid = tid };
			for (int i = 0; i < 3; i++) town.treasure_boxes.Add(new MapTreasureBoxEntry { key = i, box_tid = 98101 + i });
			return town;
		}

		/// <summary>The town entered, the selected character's town from now on (its defense
		/// stages are that town's).</summary>
		static PbufTown EnterTown(int tid)
		{
			User.GetSelectedCharacter().town_tid = tid;
			return Town(tid);
		}

		static void Login(ResPlatformLogin reply)
		{
			if (User == null) Create();
			reply.user = User;
			reply.server_time = System.DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		}
	}
}
