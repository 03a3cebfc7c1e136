// The battle's part of the account: the stage being played, and its clears kept with their stars
// (the best of each stage), from which the clear's reply is filled.
using System.Collections.Generic;
using the_nine_define;
using the_nine_messages_game;
using the_nine_messages_game_account;
using the_nine_messages_game_friend;
using the_nine_messages_game_item;
using the_nine_messages_game_town;

namespace Example
{
	public static partial class Account
	{
		/// <summary>The stage entered last.</summary>
		static int s_nStageTid;
		/// <summary>Revivals bought in the battle being played.</summary>
		static int s_nRevivals;

		/// <summary>The town defense: the level entered, the defenses played.</summary>
		static E_DEFENSE_STAGE_LEVEL s_defenseLevel;
		/// <summary>The friend raid stage entered last.</summary>
		static int s_nPartyRaidTid;
		static int s_nDefenseCount;
		/// <summary>The last uid given to an item the battles reward.</summary>
		static int s_nItemUid;

		/// <summary>A character of each job (the defense sends the others along), each with its
		/// base weapon and armour; nothing played yet.</summary>
		static partial void CreateBattle()
		{
			s_nStageTid = 0;
			s_nRevivals = 0;
			s_nDefenseCount = 0;
			s_nItemUid = 900;
			for (E_CHAR_JOB_TYPE job = E_CHAR_JOB_TYPE.HEUKTIL; job <= E_CHAR_JOB_TYPE.LIELETTE; job++)
			{
				E_CHAR_JOB_TYPE type = job;
				if (User.characters.Exists(c => c.class_type == type))
					continue;

				DTCharacterInfo info = GameDataManager.GetClass().GetDTCharacterInfo(job);
				PbufCharacter character = new PbufCharacter { char_id = (int)job + 1, class_type = job, name = job.ToString(), level = 1, max_level = 1, town_tid = 1 };
				Equip(character, E_EQUIP_TYPE.WEAPON, (++s_nItemUid).ToString(), info.nBaseItemWeaponTid);
				Equip(character, E_EQUIP_TYPE.ARMOR, (++s_nItemUid).ToString(), info.nBaseItemArmourTid);
				User.characters.Add(character);
			}
			// Every character's soul stones, not yet raised, and their empty weapon slots; the open
			// field is open to each (its NPC offers it).
			foreach (PbufCharacter character in User.characters)
			{
				character.open_contents |= (int)E_CONTENT_TYPE.OPEN_FIELD;
				for (E_SOULSTONE_TYPE type = E_SOULSTONE_TYPE.SHOUT; type <= E_SOULSTONE_TYPE.BITE; type++)
				{
					if (character.GetSoulStone(type) == null)
						character.soulstones.Add(new PbufSoulStone { type = type });
					if (character.GetWeaponBlessingSlot(type) == null)
						character.soulstone_slots.Add(new PbufSoulStoneSlot { type = type, uid = string.Empty });
				}
			}
		}

		static partial void ServeBattle(GameServer.Server server)
		{
			server.Handle("game_ReqEnterStage", r => { s_nStageTid = ((ReqEnterStage)r.Message).stage_tid; s_nRevivals = 0; });
			server.Handle("game_ReqClearStage", r => ClearStage((ReqClearStage)r.Message, (ResClearStage)r.Reply));
			server.Handle("game_ReqRevival", r => ((ResRevival)r.Reply).money = Revival(((ReqRevival)r.Message).content_type));
			server.Handle("game_ReqClearWeaponBlessingStage", r => ClearSinsu((ReqClearWeaponBlessingStage)r.Message, (ResClearWeaponBlessingStage)r.Reply));
			server.Handle("game_ReqSoulStoneEquip", r => { ReqSoulStoneEquip req = (ReqSoulStoneEquip)r.Message; SoulStoneSlot(req.type, req.equip_item_uid); });
			server.Handle("game_ReqSoulStoneUnEquip", r => SoulStoneSlot(((ReqSoulStoneUnEquip)r.Message).type, string.Empty));
			server.Handle("FRIEND_ReqEnterPartyRaidStage", r => EnterPartyRaid((ReqEnterPartyRaidStage)r.Message, (ResEnterPartyRaidStage)r.Reply));
			server.Handle("FRIEND_ReqClearPartyRaidStage", r => ClearPartyRaid((ReqClearPartyRaidStage)r.Message, (ResClearPartyRaidStage)r.Reply));
			server.Handle("REQ_ENTER_DEFENSE_STAGE", r => EnterDefense((ReqEnterDefenseStage)r.Message, (ResEnterDefenseStage)r.Reply));
			server.Handle("REQ_CLEAR_DEFENSE_STAGE", r => ClearDefense((ReqClearDefenseStage)r.Message, (ResClearDefenseStage)r.Reply));
		}

		/// <summary>The friend raid's stage takes its tickets (DTAiPartyRaidStageInfo); the chosen
		/// players' characters come back, in the order asked, to fight beside the player.</summary>
		static void EnterPartyRaid(ReqEnterPartyRaidStage req, ResEnterPartyRaidStage res)
		{
			s_nPartyRaidTid = req.stage_id;
			s_nRevivals = 0;
			DTAiPartyRaidStageInfo stage = GameDataManager.GetClass().GetDTAiPartyRaidStageInfo(req.stage_id);
			if (!CanEnter(res, E_TICKET_TYPE.AI_PARTY_RAID_TICKET, stage.nTicketCount)) return;
			res.ticket = Ticket(E_TICKET_TYPE.AI_PARTY_RAID_TICKET, -stage.nTicketCount);
			foreach (string uid in req.friend_uid) res.friend.Add(Character(Player(uid)));
		}

		/// <summary>A won friend raid gives the first jewel of the stage's rewards.</summary>
		static void ClearPartyRaid(ReqClearPartyRaidStage req, ResClearPartyRaidStage res)
		{
			if (!req.IsClear)
				return;

			DTStageClearReward row = GameDataManager.GetClass().GetDTStageClearReward(GameDataManager.GetClass().GetDTAiPartyRaidStageInfo(s_nPartyRaidTid).nClearRewardTableTid);
			DTRewardInfo jewel = row == null ? null : System.Array.Find(row.m_arrRewardItem, item => item.m_CategoryType == E_CATEGORY_TYPE.JEWEL);
			if (jewel == null)
				return;

			res.reward = new PbufJewelItem { uid = (++s_nItemUid).ToString(), tid = jewel.RewardItemTid };
			Inven.inven_jewel.Add(res.reward);
		}

		/// <summary>A soul stone battle takes its tickets (DTWeaponBlessingStageInfo), the reply
		/// carrying those left; a won one gives the stone the stage's blessing exp, and the stone's
		/// level follows the exp (the table's cumulative exp per level).</summary>
		static void ClearSinsu(ReqClearWeaponBlessingStage req, ResClearWeaponBlessingStage res)
		{
			DTWeaponBlessingStageInfo stage = GameDataManager.GetClass().GetDTWeaponBlessingStageInfo(req.stage_tid);
			res.ticket = Ticket(stage.m_ticketType, -stage._nTicketCount);
			PbufSoulStone stone = User.GetSelectedCharacter().GetSoulStone(req.soulstone_type);
			int level = stone.level;
			if (req.is_clear)
			{
				stone.exp += stage._nWeaponBlessingExp;
				for (DTWeaponBlessingInfo next = GameDataManager.GetClass().GetDTWeaponBlessingInfo(stone.type, stone.level + 1);
					next != null && stone.exp >= next.nNeedExpForLvUp;
					next = GameDataManager.GetClass().GetDTWeaponBlessingInfo(stone.type, stone.level + 1))
					stone.level = next.nLv;
			}
			res.soulstone = stone;
			res.soulstone_levelup = stone.level > level;
		}

		/// <summary>A weapon put into the soul stone's slot (empty: taken out); a weapon sits in one
		/// slot at most.</summary>
		static void SoulStoneSlot(E_SOULSTONE_TYPE type, string uid)
		{
			foreach (PbufSoulStoneSlot slot in User.GetSelectedCharacter().soulstone_slots)
			{
				if (slot.type == type)
					slot.uid = uid;
				else if (uid.Length > 0 && slot.uid == uid)
					slot.uid = string.Empty;
			}
		}

		/// <summary>The defense of the level takes its tickets (DTDefenseStageInfo).</summary>
		static void EnterDefense(ReqEnterDefenseStage req, ResEnterDefenseStage res)
		{
			s_defenseLevel = req.stage_level;
			s_nRevivals = 0;
			DTDefenseStageInfo info = GameDataManager.GetClass().GetDTDefenseStageInfo(User.GetSelectedCharacter().town_tid, req.stage_level);
			if (!CanEnter(res, info.m_ticketType, info.nTicketCount)) return;
			res.ticket = Ticket(info.m_ticketType, -info.nTicketCount);
		}

		/// <summary>A won defense gives the level's rewards (DTStageClearReward); every one played
		/// counts.</summary>
		static void ClearDefense(ReqClearDefenseStage req, ResClearDefenseStage res)
		{
			res.defense_stage_enter_count = ++s_nDefenseCount;
			res.reward = new PbufStageReward();
			if (req.isclear)
			{
				DTDefenseStageInfo info = GameDataManager.GetClass().GetDTDefenseStageInfo(User.GetSelectedCharacter().town_tid, s_defenseLevel);
				Reward(res.reward, info.nStageRewardTid);
			}
		}

		/// <summary>The items and money of a reward row (DTStageClearReward) put into the account and
		/// into the reply: a consumable as its new count, money as the new amount.</summary>
		static void Reward(PbufStageReward reward, int nRewardTid)
		{
			DTStageClearReward row = GameDataManager.GetClass().GetDTStageClearReward(nRewardTid);
			if (row == null)
				return;

			foreach (DTRewardInfo item in row.m_arrRewardItem)
			{
				switch (item.m_CategoryType)
				{
					case E_CATEGORY_TYPE.EQUIP:
						PbufEquipItem equip = new PbufEquipItem { uid = (++s_nItemUid).ToString(), tid = item.RewardItemTid, level = 1 };
						Inven.inven_equip.Add(equip);
						reward.inven_equip.Add(equip);
						break;
					case E_CATEGORY_TYPE.JEWEL:
						PbufJewelItem jewel = new PbufJewelItem { uid = (++s_nItemUid).ToString(), tid = item.RewardItemTid };
						Inven.inven_jewel.Add(jewel);
						reward.inven_jewel.Add(jewel);
						break;
					case E_CATEGORY_TYPE.CONSUMEITEM:
						reward.inven_consume.Add(Consume(item.RewardItemTid, item.RewardItemCount));
						break;
					case E_CATEGORY_TYPE.GOLD:
						reward.money = Money(E_MONEY_TYPE.GOLD);
						reward.money.count += item.RewardItemCount;
						break;
				}
			}
		}

		/// <summary>A revival's price (DTFixValue) taken from the money it is paid in: in a stage or
		/// friend raid each revival of the battle costs one price more than the last, elsewhere the
		/// price is flat. The money left goes back.</summary>
		static PbufMoney Revival(E_CONTENT_TYPE content)
		{
			DTFixValue fix = GameDataManager.GetClass().m_dtFixValue;
			PbufMoney money;
			int cost;
			switch (content)
			{
				case E_CONTENT_TYPE.FRIEND_RAID: money = Money(fix.m_friendRaidModeRivivalMoneyType); cost = fix.nFriendRaidModeRivivalCost * (s_nRevivals + 1); break;
				case E_CONTENT_TYPE.OPEN_FIELD: money = Money(fix.m_nOpenFieldCostMoneyType); cost = fix.nOpenFieldCostMoneyValue; break;
				case E_CONTENT_TYPE.DEFENSE_STAGE: money = Money(fix.m_nDefenseStageCostMoneyType); cost = fix.nDefenseStageCostMoneyValue; break;
				case E_CONTENT_TYPE.WORLD_RAID: money = Money(fix.m_nWorldRaidRetryMoneyType); cost = fix.nWorldRaidRetryValue; break;
				default: money = Money(fix.m_stageModeRetryMoneyType); cost = fix.nStageModeRetryCost * (s_nRevivals + 1); break;
			}
			s_nRevivals++;
			money.count -= cost;
			return money;
		}

		/// <summary>A clear keeps the stage with its best stars and the stars of all stages; a
		/// failed stage changes nothing.</summary>
		static void ClearStage(ReqClearStage req, ResClearStage res)
		{
			PbufCharacter character = User.GetSelectedCharacter();
			PbufStage best = Stages(character).Find(s => s.stage_id == s_nStageTid);
			if (req.is_clear && (best == null || best.star_count < req.star_count))
				character.UpdateClearStage(new PbufStage { stage_id = s_nStageTid, star_count = req.star_count });

			int total = 0;
			foreach (PbufStage stage in Stages(character)) total += stage.star_count;
			character.stage_star_count = total;
			res.total_star_count = total;
			res.stage = new PbufStage { stage_id = s_nStageTid, star_count = req.is_clear ? req.star_count : 0 };
			s_nRevivals = 0;
		}

		static List<PbufStage> Stages(PbufCharacter character)
		{
			List<PbufStage> stages = new List<PbufStage>();
			foreach (MapChapterEntry chapter in character.map_clear_stages)
				foreach (MapStageEntry level in chapter.chapter) stages.AddRange(level.stages);
			return stages;
		}
	}
}
