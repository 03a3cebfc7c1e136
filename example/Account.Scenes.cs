// The account's part for the other scenes: a new account (the example's --new-account: the player
// signs in for the first time, and the account has no nickname until the title's nickname panel
// gives it one), the character pick.
using the_nine_define;
using the_nine_messages_game;
using the_nine_messages_game_account;
using the_nine_messages_result;

namespace Example
{
	public static partial class Account
	{
		/// <summary>The player signs in for the first time: the sign-in makes a new account.</summary>
		public static bool NewAccount;

		static partial void CreateScenes() { }

		static partial void ServeScenes(GameServer.Server server)
		{
			server.Handle("game_ReqPlatformCreateUser", r =>
			{
				ResPlatformCreateUser reply = (ResPlatformCreateUser)r.Reply;
				User.nickname = ((ReqPlatformCreateUser)r.Message).nick_name;
				foreach (PbufCharacter character in User.characters) character.name = User.nickname;
				reply.user = User;
				reply.server_time = System.DateTimeOffset.UtcNow.ToUnixTimeSeconds();
			});
			server.Handle("REQ_CHANGE_CHARACTER", r => User.my_character_idx = ((ReqChangeCharacter)r.Message).char_idx);
		}

		/// <summary>A new account, still without a nickname: one level 1 character of each job in
		/// town 1 (char ids 1 to 4, in job order), each with its job's base weapon and armour;
		/// starting money and tickets; no tutorial finished.</summary>
		static void CreateNew()
		{
			Inven = new PbufAccountInven();
			User = new PbufUser { uid = "1", name = "player", nickname = "", my_character_idx = 1, tutorial_step = 0 };
			for (int job = 0; job < 4; job++)
			{
				DTCharacterInfo info = GameDataManager.GetClass().GetDTCharacterInfo((E_CHAR_JOB_TYPE)job);
				PbufCharacter character = new PbufCharacter { char_id = job + 1, class_type = (E_CHAR_JOB_TYPE)job, name = "", level = 1, max_level = 1, town_tid = 1, open_contents = (int)E_CONTENT_TYPE.STAGE };
				Equip(character, E_EQUIP_TYPE.WEAPON, (100 + job + 1).ToString(), info.nBaseItemWeaponTid);
				Equip(character, E_EQUIP_TYPE.ARMOR, (200 + job + 1).ToString(), info.nBaseItemArmourTid);
				User.characters.Add(character);
			}
			Inven.moneys.Add(new PbufMoney { type = E_MONEY_TYPE.GOLD, count = 10000 });
			Inven.moneys.Add(new PbufMoney { type = E_MONEY_TYPE.MONEY, count = 100 });
			Inven.tickets.Add(new PbufTicket { type = E_TICKET_TYPE.STAGE, count = 10 });
		}
	}
}
