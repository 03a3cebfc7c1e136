// The account's content: quests, events with attendance, the shops' goods. Quests under way are the
// client's (it counts them from the quest table); the account keeps which were finished and pays
// their rewards. The events and packages on sale are the published data beside the stand-in
// (GameServer/cdn: Event, Banner, Market); the account keeps the user's part of them, and the
// rewards taken of them reach it as mail.
using System.Collections.Generic;
using the_nine_define;
using the_nine_messages_game;
using the_nine_messages_game_account;
using the_nine_messages_game_event;
using the_nine_messages_game_item;
using the_nine_messages_game_market;
using the_nine_messages_game_quest;
using the_nine_messages_game_skillbook;
using the_nine_messages_game_town;
using the_nine_messages_result;

namespace Example
{
	public static partial class Account
	{
		/// <summary>The quests whose reward was taken.</summary>
		static HashSet<int> s_finishedQuests;
		/// <summary>The items made so far (bought or drawn), for their uids.</summary>
		static int s_madeItems;
		/// <summary>The treasure boxes opened so far, for their draws.</summary>
		static int s_openedBoxes;
		/// <summary>The user's progress in the events, by event uuid: a condition per attendance
		/// day (attended: complete; its reward taken: receive_reward), or per event goal.</summary>
		static Dictionary<string, PbufEvent> s_events;
		/// <summary>The packages bought, by cash shop tid, with their level rewards' state.</summary>
		static Dictionary<int, PbufMarketGoods> s_goods;

		/// <summary>Four days of the month attended (today's reward not taken yet), three of the
		/// week, two in a row; the level event's reward waits. The level-up package is bought
		/// and its first level reward waits.</summary>
		static partial void CreateContent()
		{
			s_finishedQuests = new HashSet<int>();
			s_madeItems = 0;
			s_openedBoxes = 0;
			s_events = new Dictionary<string, PbufEvent>();
			s_events["event-attend-month"] = Conditions(4, 3);
			s_events["event-attend-week"] = Conditions(3, 2);
			s_events["event-attend-continuity"] = Conditions(2, 2);
			s_events["event-level-up"] = Conditions(1, 0);
			s_goods = new Dictionary<int, PbufMarketGoods>();
			PbufMarketGoods levelup = new PbufMarketGoods { goods_buy_count = 1 };
			foreach (int level in new[] { 1, 10, 20 })
				levelup.market_condition.Add(new PbufMakretCondition { condition = level, complete = level <= User.characters[0].level });
			s_goods[61003] = levelup;
		}

		/// <summary>Conditions 1 to done complete, the first taken of them received.</summary>
		static PbufEvent Conditions(int done, int taken)
		{
			PbufEvent progress = new PbufEvent();
			for (int i = 1; i <= done; i++) progress.event_condition.Add(new PbufCondition { condition = i, complete = true, receive_reward = i <= taken });
			return progress;
		}

		static partial void ServeContent(GameServer.Server server)
		{
			server.Handle("game_quest_ReqQuestAccept", r => ((ResQuestAccept)r.Reply).quest = new PbufQuest { quest_tid = ((ReqQuestAccept)r.Message).quest_tid });
			server.Handle("game_quest_ReqQuestCompleted", r => QuestCompleted((ReqQuestCompleted)r.Message, (ResQuestCompleted)r.Reply));
			server.Handle("game_ReqBuyShopItems", r => BuyShopItems((ReqBuyShopItems)r.Message, (ResBuyShopItems)r.Reply));
			server.Handle("game_town_ReqOpenTreasureBox", r => OpenTreasureBox((ReqOpenTreasureBox)r.Message, (ResOpenTreasureBox)r.Reply));
			server.Handle("REQ_GET_EVENT_LIST", r =>
			{
				foreach (KeyValuePair<string, PbufEvent> e in s_events) ((ResGetEventList)r.Reply).event_list.Add(new MapEventEntry { key = e.Key, value = e.Value });
			});
			// A day's reward (day n: the event's n-th reward tid) goes to the mail, once.
			server.Handle("REQ_GET_EVENT_REWARD", r =>
			{
				ReqGetEventReward req = (ReqGetEventReward)r.Message;
				PbufEvent progress;
				PbufCondition day = s_events.TryGetValue(req.event_uuid, out progress) ? progress.event_condition.Find(c => c.condition == req.condition) : null;
				if (!CanTake(r.Reply, day != null && day.complete && !day.receive_reward)) return;
				day.receive_reward = true;
				NineEventData data = NineEventList.ParseData(Published("Event/Event.json")).Events.Find(e => e.UUID == req.event_uuid);
				if (data != null && req.condition <= data.RewardTID.Count) MailReward(data.RewardTID[(int)req.condition - 1]);
			});
			server.Handle("game_market_ReqMarketGoodsList", r =>
			{
				foreach (KeyValuePair<int, PbufMarketGoods> g in s_goods) ((ResMarketGoodsList)r.Reply).goods_list.Add(new MapMarketGoodsEntry { key = g.Key, value = g.Value });
			});
			// A package's level reward goes to the mail, once.
			server.Handle("game_market_ReqMarketGoodsReward", r =>
			{
				ReqMarketGoodsReward req = (ReqMarketGoodsReward)r.Message;
				PbufMarketGoods goods;
				PbufMakretCondition level = s_goods.TryGetValue(req.goods_tid, out goods) ? goods.market_condition.Find(c => c.condition == req.condition) : null;
				if (!CanTake(r.Reply, level != null && level.complete && !level.receive_reward)) return;
				level.receive_reward = true;
				NineMarketInfo info = NineMarketList.ParseData(Published("Market/Market.json")).Markets.Find(m => m.TID == req.goods_tid);
				NineMarketCondition rewards = info != null ? info.Conditions.Find(c => c.Condition == req.condition) : null;
				if (rewards != null) rewards.RewardTID.ForEach(MailReward);
			});
		}

		/// <summary>Each goods bought: its price taken (refused when the account does not hold
		/// it) and its items given; a lottery box draws its amount of items from its box's
		/// list, draw n the list's n-th (round again past its end). The reply holds the new totals
		/// (money, tickets, consumables) and the new items.</summary>
		static void BuyShopItems(ReqBuyShopItems req, ResBuyShopItems res)
		{
			foreach (int tid in req.buy_tid)
			{
				DTShopInfo goods = GameDataManager.GetClass().GetDTShopInfo(tid);
				if (goods == null) continue;
				if (!CanPay(res, goods.m_priceType, goods.priceValue)) return;
				PbufMoney price = Money(goods.m_priceType);
				price.count -= goods.priceValue;
				res.money.Add(new PbufMoney { type = price.type, count = price.count });
				if (goods.m_itemType != E_CATEGORY_TYPE.RANDOM_BOX)
				{
					Buy(goods.m_itemType, goods.itemTid, goods.itemAmountValue, res);
					continue;
				}
				List<DTPackageItemBoxGroupSubInfo> items = BoxItems(goods.itemTid);
				for (int n = 0; n < goods.itemAmountValue && items.Count > 0; n++)
				{
					DTPackageItemBoxGroupSubInfo item = items[n % items.Count];
					Buy(item.m_categoryType, Base64.SecureInt(item._nRewardItemTid), Base64.SecureInt(item._nRewardItemCount), res);
				}
			}
		}

		/// <summary>The items a lottery box (DTRandomItemInfo) draws from: its box's list.</summary>
		static List<DTPackageItemBoxGroupSubInfo> BoxItems(int randomTid)
		{
			DTRandomItemInfo box = GameDataManager.GetClass().GetDTRandomItemInfo(randomTid);
			DTPackageItemBoxGroupInfo list = box == null ? null : GameDataManager.GetClass().GetDTPackageItemBoxGroupInfo(Base64.SecureInt(box._nRandomItemBoxTid));
			return list == null ? new List<DTPackageItemBoxGroupSubInfo>()
				: new List<DTPackageItemBoxGroupSubInfo>(list.m_packageItemBoxGroupSubInfos).FindAll(i => Base64.SecureInt(i._nRewardItemTid) != 0);
		}

		/// <summary>A town's treasure box opened: its keys taken (refused when the account holds
		/// fewer), one reward drawn from its lottery box (the n-th box opened takes the list's n-th,
		/// round again past its end) into the account, and the box gone from the town. The reply
		/// holds the keys left, the reward (money as its new total, consumables as theirs, the new
		/// items) and the boxes left.</summary>
		static void OpenTreasureBox(ReqOpenTreasureBox req, ResOpenTreasureBox res)
		{
			DTTreasureBoxInfo info = GameDataManager.GetClass().GetDTTreasureBoxInfo(req.box_tid);
			PbufTown town = Town(req.town_tid);
			MapTreasureBoxEntry entry = town.treasure_boxes.Find(b => b.key == req.key && b.box_tid == req.box_tid);
			if (info == null || entry == null)
			{
				Result(res, E_PROTO_RESULT.E_PROTO_INVALID_STATE);
				return;
			}
			if (!CanPay(res, E_MONEY_TYPE.KEY, info.nNeedKey)) return;
			PbufMoney keys = Pay(E_MONEY_TYPE.KEY, info.nNeedKey);
			res.money = new PbufMoney { type = keys.type, count = keys.count };
			town.treasure_boxes.Remove(entry);
			res.treasure_boxes.AddRange(town.treasure_boxes);
			res.reward = new PbufStageReward();
			List<DTPackageItemBoxGroupSubInfo> items = BoxItems(info._nRandomTreasureTid);
			if (items.Count == 0) return;
			DTPackageItemBoxGroupSubInfo item = items[s_openedBoxes++ % items.Count];
			Reward(res.reward, item.m_categoryType, Base64.SecureInt(item._nRewardItemTid), Base64.SecureInt(item._nRewardItemCount));
		}

		/// <summary>Items given into the account as Buy gives them, in a reward: money as its new
		/// total, tickets and consumables as theirs, the new items.</summary>
		static void Reward(PbufStageReward reward, E_CATEGORY_TYPE category, int tid, int count)
		{
			ResBuyShopItems got = new ResBuyShopItems();
			Buy(category, tid, count, got);
			if (got.buy_moneys.Count > 0) reward.money = got.buy_moneys[0];
			reward.ticket.AddRange(got.tickets);
			reward.inven_consume.AddRange(got.consumes);
			reward.inven_equip.AddRange(got.equips);
			reward.inven_jewel.AddRange(got.jewels);
		}

		/// <summary>Items bought into the account, in the reply: money, tickets and consumables
		/// as their new totals, equipment and jewels as new items.</summary>
		static void Buy(E_CATEGORY_TYPE category, int tid, int count, ResBuyShopItems res)
		{
			switch (category)
			{
				case E_CATEGORY_TYPE.GOLD:
					PbufMoney money = Money((E_MONEY_TYPE)tid);
					money.count += count;
					res.buy_moneys.Add(new PbufMoney { type = money.type, count = money.count });
					break;
				case E_CATEGORY_TYPE.BLESS:
					E_TICKET_TYPE type = GameDataManager.GetClass().GetDTTicketInfo(tid).m_ticketType;
					res.tickets.Add(new PbufTicket { type = type, count = Ticket(type, count).count });
					break;
				case E_CATEGORY_TYPE.CONSUMEITEM:
					res.consumes.Add(Consume(tid, count));
					break;
				case E_CATEGORY_TYPE.EQUIP:
					for (int i = 0; i < count; i++)
					{
						PbufEquipItem equip = new PbufEquipItem { uid = "content-" + (++s_madeItems), tid = tid, level = 1 };
						Inven.inven_equip.Add(equip);
						res.equips.Add(equip);
					}
					break;
				case E_CATEGORY_TYPE.JEWEL:
					for (int i = 0; i < count; i++)
					{
						PbufJewelItem jewel = new PbufJewelItem { uid = "content-" + (++s_madeItems), tid = tid, equip_uid = "" };
						Inven.inven_jewel.Add(jewel);
						res.jewels.Add(jewel);
					}
					break;
			}
		}

		/// <summary>The quest is finished: its table rewards go to the account (the money held now,
		/// the items added), and the quest that follows it in its line is given. A quest whose
		/// reward was taken is refused.</summary>
		static void QuestCompleted(ReqQuestCompleted req, ResQuestCompleted res)
		{
			DTQuestInfo quest = GameDataManager.GetClass().GetDTQuestInfo(req.quest_tid);
			res.quest = new PbufQuest { quest_tid = req.quest_tid };
			res.reward = new PbufStageReward();
			if (!CanTake(res, s_finishedQuests.Add(req.quest_tid))) return;
			if (quest == null) return;
			foreach (int reward in quest.m_listReward)
			{
				DTQuestRewardInfo info = GameDataManager.GetClass().GetDTQuestRewardInfo(Base64.SecureInt(reward));
				if (info != null)
					Give(info.m_category, Base64.SecureInt(info._rewardItemTid), Base64.SecureInt(info._rewardAmount), res.money, res.reward);
			}
			if (quest.HaveNextQuest()) res.connection_quest = new PbufQuest { quest_tid = quest.GetNextSequenceQuest().nTid };
		}

		/// <summary>The published data beside the stand-in (GameServer/cdn) in that file.</summary>
		static string Published(string file)
		{
			return System.IO.File.ReadAllText(System.IO.Path.Combine(System.AppContext.BaseDirectory, "GameServer", "cdn", file));
		}

		/// <summary>A reward into the account: money (its new total in moneys), consumables (the
		/// amount added, in reward), tickets (their new count), new equipment, jewels and skill
		/// books; a lottery box gives the items it draws, draw n its list's n-th.</summary>
		static void Give(E_CATEGORY_TYPE category, int tid, int count, List<PbufMoney> moneys, PbufStageReward reward)
		{
			switch (category)
			{
				case E_CATEGORY_TYPE.GOLD:
					PbufMoney money = Money((E_MONEY_TYPE)tid);
					money.count += count;
					moneys.Add(new PbufMoney { type = money.type, count = money.count });
					break;
				case E_CATEGORY_TYPE.CONSUMEITEM:
					Consume(tid, count);
					reward.inven_consume.Add(new PbufConsumeItem { tid = tid, num = count });
					break;
				case E_CATEGORY_TYPE.SKILLBOOK:
					for (int i = 0; i < count; i++)
					{
						PbufSkillbook book = new PbufSkillbook { uid = "content-" + (++s_madeItems), tid = tid };
						Inven.inven_skillbook.Add(book);
						reward.inven_skillbook.Add(book);
					}
					break;
				case E_CATEGORY_TYPE.RANDOM_BOX:
					List<DTPackageItemBoxGroupSubInfo> items = BoxItems(tid);
					for (int n = 0; n < count && items.Count > 0; n++)
					{
						DTPackageItemBoxGroupSubInfo item = items[n % items.Count];
						Give(item.m_categoryType, Base64.SecureInt(item._nRewardItemTid), Base64.SecureInt(item._nRewardItemCount), moneys, reward);
					}
					break;
				default:
					Reward(reward, category, tid, count);
					break;
			}
		}
	}
}
