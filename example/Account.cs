// The game server stand-in's account: one player that whoever signs in plays. The stand-in holds
// no game rules; these handlers only fill the replies that carry the account (login, inventory,
// town entry) from it.
using the_nine_define;
using the_nine_messages_game;
using the_nine_messages_game_item;
using the_nine_messages_game_town;

namespace Example
{
	public static class Account
	{
		public static PbufUser User;
		static PbufAccountInven Inven;

		/// <summary>A level 1 character of the first job in town 1, with its base weapon and armour and
		/// the stages open.</summary>
		static void Create()
		{
			DTCharacterInfo info = GameDataManager.GetClass().GetDTCharacterInfo(E_CHAR_JOB_TYPE.YUTIL);
			PbufCharacter character = new PbufCharacter { char_id = 1, class_type = E_CHAR_JOB_TYPE.YUTIL, name = "Hero", level = 1, max_level = 1, town_tid = 1, open_contents = (int)E_CONTENT_TYPE.STAGE };
			Inven = new PbufAccountInven();
			Equip(character, E_EQUIP_TYPE.WEAPON, "1", info.nBaseItemWeaponTid);
			Equip(character, E_EQUIP_TYPE.ARMOR, "2", info.nBaseItemArmourTid);

			User = new PbufUser { uid = "1", name = "player", nickname = "Hero", my_character_idx = 1, tutorial_step = 100 };
			User.characters.Add(character);
		}

		static void Equip(PbufCharacter character, E_EQUIP_TYPE slot, string uid, int tid)
		{
			Inven.inven_equip.Add(new PbufEquipItem { uid = uid, tid = tid, level = 1, equipped = character.char_id });
			character.map_equip_item.Add(new MapEquipEntry { key = (int)slot, value = uid });
		}

		public static void Serve(GameServer.Server server)
		{
			server.Handle("game_ReqPlatformLogin", r => Login((ResPlatformLogin)r.Reply));
			server.Handle("game_ReqAccountInven", r => ((ResAccountInven)r.Reply).inven = Inven);
			server.Handle("game_town_ReqEnterTown", r => ((ResEnterTown)r.Reply).town = Town(((ReqEnterTown)r.Message).town_tid));
		}

		/// <summary>The town with a treasure box of each kind at its three box places.</summary>
		static PbufTown Town(int tid)
		{
			PbufTown town = new PbufTown { town_tid = tid };
			for (int i = 0; i < 3; i++) town.treasure_boxes.Add(new MapTreasureBoxEntry { key = i, box_tid = 98101 + i });
			return town;
		}

		static void Login(ResPlatformLogin reply)
		{
			if (User == null) Create();
			reply.user = User;
			reply.server_time = System.DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		}
	}
}
