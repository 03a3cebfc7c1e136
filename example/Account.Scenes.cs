// The account's part for the other scenes: a new player's account (no nickname until the title's
// nickname panel gives it one: the server list's new server makes one), the character pick; stone smash (the damage the account has dealt, ranked among
// two other players); training and rebirth; the real-time PvP record (its room: Account.Pvp.cs).
using System.Collections.Generic;
using the_nine_define;
using the_nine_messages_game;
using the_nine_messages_game_account;
using the_nine_messages_game_skill;
using the_nine_messages_game_item;
using the_nine_messages_game_stone_smash;
using the_nine_messages_game_sync_pvp;
using UnityEngine;

namespace Example
{
	public static partial class Account
	{
		/// <summary>The stone smash damage the account has dealt.</summary>
		static long s_stoneSmashDamage;
		/// <summary>Whether the stone smash's rank reward was taken.</summary>
		static bool s_stoneSmashRewardTaken;
		/// <summary>What the rank reward table's categories (E_ITEM_CATEGORY; 0 is no reward) give.</summary>
		static readonly E_CATEGORY_TYPE[] s_stoneSmashRewardCategories = { E_CATEGORY_TYPE.NONE, E_CATEGORY_TYPE.CONSUMEITEM, E_CATEGORY_TYPE.GOLD, E_CATEGORY_TYPE.BLESS };

		static partial void CreateScenes()
		{
			s_stoneSmashDamage = 0;
			s_stoneSmashRewardTaken = false;
			s_pvpRank = new PbufSyncPVPRank();
			// Stone smash strikes with learned skills: a character that has learned none knows its
			// job's first three.
			foreach (PbufCharacter character in User.characters)
				if (character.skills.Count == 0) LearnFirstSkills(character);
		}

		static void LearnFirstSkills(PbufCharacter character)
		{
			DTCharacterInfo info = GameDataManager.GetClass().GetDTCharacterInfo(character.char_id);
			for (int i = 0; i < 3; i++)
				character.skills.Add(new PbufSkill { tid = info.GetActiveSkillTid(i), type = E_SKILL_TYPE.ACTIVE });
		}

		static partial void ServeScenes(GameServer.Server server)
		{
			server.Handle("REQ_CHANGE_CHARACTER", r => User.my_character_idx = ((ReqChangeCharacter)r.Message).char_idx);
			server.Handle("game_ReqTrainingStart", r =>
			{
				long now = System.DateTimeOffset.UtcNow.ToUnixTimeSeconds();
				User.GetSelectedCharacter().training_start = now;
				((ResTrainingStart)r.Reply).training_start_time = now;
			});
			server.Handle("game_ReqRebirth", r =>
			{
				// The next rebirth's cost, from the rebirth table (its values kept encoded); refused
				// unless the account holds both.
				PbufCharacter character = User.GetSelectedCharacter();
				DTRebirthInfo info = GameDataManager.GetClass().GetDTRebirthInfo(character.rebirth_count + 1);
				ResRebirth reply = (ResRebirth)r.Reply;
				if (!CanPay(reply, info.m_eMoneyType01, Base64.SecureInt(info._nMoneyValue01)) || !CanPay(reply, info.m_eMoneyType02, Base64.SecureInt(info._nMoneyValue02))) return;
				reply.moneys.Add(Pay(info.m_eMoneyType01, Base64.SecureInt(info._nMoneyValue01)));
				reply.moneys.Add(Pay(info.m_eMoneyType02, Base64.SecureInt(info._nMoneyValue02)));
				reply.rebirth_count = ++character.rebirth_count;
			});
			server.Handle("game_stone_smash_ReqGetStoneSmashRankList", r => ((ResGetStoneSmashRankList)r.Reply).rank_list = StoneSmashRanks());
			server.Handle("game_stone_smash_ReqSendStoneSmashDamage", r =>
			{
				// A turn takes a stage ticket; its damage adds to the account's.
				PbufTicket ticket = Ticket(E_TICKET_TYPE.STAGE, 0);
				if (ticket.count > 0) ticket.count--;
				s_stoneSmashDamage += ((ReqSendStoneSmashDamage)r.Message).damage;
				((ResSendStoneSmashDamage)r.Reply).ticket = ticket;
			});
			server.Handle("game_stone_smash_ReqGetStoneSmashReward", r =>
			{
				// The reward of the account's rank tier (DTStoneSmashRewardRankInfo), once it has
				// dealt damage, and once only.
				ResGetStoneSmashReward reply = (ResGetStoneSmashReward)r.Reply;
				if (!CanTake(reply, s_stoneSmashDamage > 0 && !s_stoneSmashRewardTaken)) return;
				s_stoneSmashRewardTaken = true;
				int rank = StoneSmashRanks().rank_list.Find(u => u.user_uid == User.uid).rank;
				DTStoneSmashRewardRankInfo tier = GameDataManager.GetClass().m_listDTStoneSmashRewardRankInfo.Find(t => t.nRankRangeMin <= rank && rank <= t.nRankRangeMax);
				reply.reward = new PbufStageReward();
				for (int i = 0; tier != null && i < tier.m_rewardCategoryType.Length; i++)
					Reward(reply.reward, s_stoneSmashRewardCategories[(int)tier.m_rewardCategoryType[i]], tier.GetnRewardTid(i), tier.GetnRewardValue(i));
			});
		}

		/// <summary>The account and two other players, by damage; the account has a reward once it
		/// has dealt any, until it takes it.</summary>
		static PbufStoneSmashRankList StoneSmashRanks()
		{
			List<PbufStoneSmashRankListUnit> units = new List<PbufStoneSmashRankListUnit>
			{
				new PbufStoneSmashRankListUnit { user_uid = "2", nickname = "Rival", char_id = 2, total_damage = 50000 },
				new PbufStoneSmashRankListUnit { user_uid = "3", nickname = "Mason", char_id = 3, total_damage = 1500 },
			};
			if (s_stoneSmashDamage > 0)
				units.Add(new PbufStoneSmashRankListUnit { user_uid = User.uid, nickname = User.nickname, char_id = User.my_character_idx, total_damage = s_stoneSmashDamage });
			units.Sort((a, b) => b.total_damage.CompareTo(a.total_damage));
			PbufStoneSmashRankList list = new PbufStoneSmashRankList { total_damage = s_stoneSmashDamage, is_get_reward = s_stoneSmashDamage > 0 && !s_stoneSmashRewardTaken };
			for (int i = 0; i < units.Count; i++)
			{
				units[i].rank = i + 1;
				units[i].percentage = 100f * (i + 1) / units.Count;
				list.rank_list.Add(units[i]);
			}
			return list;
		}

		/// <summary>A new account, still without a nickname: one level 1 character of each job in
		/// town 1 (char ids 1 to 4, in job order), each with its job's base weapon and armour and its
		/// first skills; starting money and tickets; no tutorial finished.</summary>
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
				// The job's first four skills learned, each in its slot of both presets: the slots the
				// tutorial battle lends its skills through.
				int[][] slots = new int[4][];
				for (int i = 0; i < 4; i++)
				{
					slots[i] = new[] { info.GetActiveSkillTid(i) };
					character.skills.Add(new PbufSkill { tid = slots[i][0], type = E_SKILL_TYPE.ACTIVE, cost = GameDataManager.GetClass().GetDTSkillInfo(slots[i][0]).nEquipCost });
				}
				character.map_skill_preset.Add(Preset(E_SKILL_PRESET_TYPE.DEFAULT, slots));
				character.map_skill_preset.Add(Preset(E_SKILL_PRESET_TYPE.PVP, slots));
				EquipSlots(character);
				User.characters.Add(character);
			}
			Inven.moneys.Add(new PbufMoney { type = E_MONEY_TYPE.GOLD, count = 10000 });
			Inven.moneys.Add(new PbufMoney { type = E_MONEY_TYPE.MONEY, count = 100 });
			Inven.tickets.Add(new PbufTicket { type = E_TICKET_TYPE.STAGE, count = 10 });
		}
	}
}
