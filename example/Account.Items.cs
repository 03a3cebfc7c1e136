// The account's items: equipment of two types and two grades (worn and not), jewels, consumables;
// and the handlers of the item requests, which apply a request to the account with the tables'
// numbers (prices, level-up, compose and grade-up costs, the results) as far as the reply needs.
using System.Collections.Generic;
using the_nine_define;
using the_nine_messages_game;
using the_nine_messages_game_account;
using the_nine_messages_game_item;
using the_nine_messages_result;

namespace Example
{
	public static partial class Account
	{
		static int s_nextUid = 100;

		/// <summary>Besides the worn weapon and armour: two weapons and an armour at their top level
		/// (grade-up and compose), a better weapon of the next grade, a spare armour and two wings of
		/// other jobs (selling); jewels of three types and two grades; stones and potions.</summary>
		static partial void CreateItems(PbufCharacter character)
		{
			s_nextUid = 100;
			Item("3", 10001, 10);
			Item("4", 10102, 10);
			Item("5", 10001, 10);
			Item("6", 10301, 1);
			Item("7", 10101, 1);
			Item("8", 10202, 1);
			Item("9", 10203, 1);
			foreach (KeyValuePair<string, int> jewel in new Dictionary<string, int> { { "j1", 30002 }, { "j2", 30001 }, { "j3", 30001 }, { "j4", 30001 }, { "j5", 30003 }, { "j6", 30004 } })
				Inven.inven_jewel.Add(Jewel(new PbufJewelItem { uid = jewel.Key, equip_uid = "" }, jewel.Value));
			Inven.inven_consume.Add(new PbufConsumeItem { tid = 20101, num = 1 });
			Inven.inven_consume.Add(new PbufConsumeItem { tid = 20102, num = 6 });
			Inven.inven_consume.Add(new PbufConsumeItem { tid = 20001, num = 5 });
		}

		static PbufEquipItem Item(string uid, int tid, int level)
		{
			PbufEquipItem item = new PbufEquipItem { uid = uid, tid = tid, level = level };
			Inven.inven_equip.Add(item);
			return item;
		}

		/// <summary>The jewel made the table's jewel tid, with its main option (unchanged when the
		/// table has no such jewel).</summary>
		static PbufJewelItem Jewel(PbufJewelItem jewel, int tid)
		{
			DTJewelInfo info = GameDataManager.GetClass().GetDTJewelInfo(tid);
			if (info == null) return jewel;
			jewel.tid = tid;
			jewel.main_option = new PbufItemOpt { option_type = 1, option_type_value = (int)info.m_mainOptionAbilityType, option_ablility_value = Base64.GetSecureFloat(info._fMainOptionValue) };
			return jewel;
		}

		static PbufCharacter Me { get { return User.characters[0]; } }

		static PbufEquipItem FindEquip(string uid) { return Inven.inven_equip.Find(i => i.uid == uid); }

		static PbufJewelItem FindJewel(string uid) { return Inven.inven_jewel.Find(j => j.uid == uid); }

		static DTEquipItemInfo EquipInfo(string uid) { return GameDataManager.GetClass().GetDTEquipItemInfo(FindEquip(uid).tid); }

		static PbufMoney Gold(int change)
		{
			PbufMoney gold = Money(E_MONEY_TYPE.GOLD);
			gold.count += change;
			return new PbufMoney { type = gold.type, count = gold.count };
		}

		/// <summary>The item leaves the character that wears it.</summary>
		static void TakeOff(PbufEquipItem item)
		{
			if (item.equipped == 0) return;
			item.equipped = 0;
			Me.map_equip_item.RemoveAll(e => e.value == item.uid);
		}

		/// <summary>The item is gone; the jewels in its sockets come free and are listed.</summary>
		static void RemoveEquip(string uid, List<PbufJewelItem> freed)
		{
			PbufEquipItem item = FindEquip(uid);
			TakeOff(item);
			foreach (MapEquipJewelEntry socket in item.map_jewel_socket)
			{
				PbufJewelItem jewel = FindJewel(socket.value);
				if (jewel == null) continue;
				jewel.equip_uid = "";
				if (freed != null) freed.Add(jewel);
			}
			Inven.inven_equip.Remove(item);
		}

		/// <summary>The table's jewel of that type and grade (0 when it has none).</summary>
		static int JewelTid(E_BOJU_TYPE type, E_ITEM_GRADE grade)
		{
			DTJewelInfo info = GameDataManager.GetClass().m_listDTJewelInfo.Find(j => j.m_jewelType == type && j.m_jewelGrade == grade);
			return info != null ? info.nTid : 0;
		}

		static void SetSocket(PbufEquipItem item, int slot, string jewelUid)
		{
			MapEquipJewelEntry socket = item.map_jewel_socket.Find(s => s.key == slot);
			if (socket != null)
			{
				PbufJewelItem old = FindJewel(socket.value);
				if (old != null) old.equip_uid = "";
				item.map_jewel_socket.Remove(socket);
			}
			if (jewelUid != null) item.map_jewel_socket.Add(new MapEquipJewelEntry { key = slot, value = jewelUid });
		}

		static partial void ServeItems(GameServer.Server server)
		{
			// Equip: the item worn in that slot comes off (listed first), the item goes on.
			server.Handle("game_item_ReqEquipItem", r =>
			{
				ResEquipItem res = (ResEquipItem)r.Reply;
				PbufEquipItem item = FindEquip(((ReqEquipItem)r.Message).equip_item_uid);
				int slot = (int)GameDataManager.GetClass().GetDTEquipItemInfo(item.tid).m_equipType;
				MapEquipEntry worn = Me.map_equip_item.Find(e => e.key == slot);
				PbufEquipItem old = worn != null ? FindEquip(worn.value) : null;
				if (old != null && old != item)
				{
					TakeOff(old);
					res.equip_item.Add(old);
				}
				TakeOff(item);
				item.equipped = Me.char_id;
				Me.map_equip_item.Add(new MapEquipEntry { key = slot, value = item.uid });
				res.equip_item.Add(item);
			});
			server.Handle("game_item_ReqUnEquipItem", r =>
			{
				PbufEquipItem item = FindEquip(((ReqUnEquipItem)r.Message).equip_item_uid);
				TakeOff(item);
				((ResUnEquipItem)r.Reply).unequip_item = item;
			});
			// Sell: each item's table price in gold.
			server.Handle("game_item_ReqSellEquipItem", r =>
			{
				int price = 0;
				foreach (string uid in ((ReqSellEquipItem)r.Message).sell_item_uid)
				{
					price += EquipInfo(uid).nSellPrice;
					RemoveEquip(uid, null);
				}
				((ResSellEquipItem)r.Reply).money = Gold(price);
			});
			// Compose (source, target): both go for the target's next-grade item at level 1, for the
			// compose price of the target's grade.
			server.Handle("game_item_ReqComposeEquipItem", r =>
			{
				ResComposeEquipItem res = (ResComposeEquipItem)r.Reply;
				List<string> uids = ((ReqComposeEquipItem)r.Message).equip_item_uid;
				DTEquipItemInfo target = EquipInfo(uids[uids.Count - 1]);
				int cost = GameDataManager.GetClass().GetDtItemComponseInfo(E_CATEGORY_TYPE.EQUIP, target.m_grade).costValue;
				foreach (string uid in uids) RemoveEquip(uid, res.change_jewel_items);
				res.compose_item = Item((s_nextUid++).ToString(), target.nPromotionUpGradeResultEquipItemTid, 1);
				res.money = Gold(-cost);
			});
			// Level-up: the materials (the account's, not the item) go for the exp and gold of their
			// grade and level; the item rises a level each time its exp reaches the next level's need,
			// up to its max level.
			server.Handle("game_item_ReqReinforceEquipItem", r =>
			{
				ResReinforceEquipItem res = (ResReinforceEquipItem)r.Reply;
				PbufEquipItem item = FindEquip(((ReqReinforceEquipItem)r.Message).reinforce_item_uid);
				int exp = 0, cost = 0;
				foreach (string uid in res.material_item_uid)
				{
					PbufEquipItem material = FindEquip(uid);
					if (item == null || material == null || material == item)
					{
						res.result = E_PROTO_RESULT.E_PROTO_RESULT_ERROR_INVALID_ARG;
						return;
					}
					DTEquipItemLevelInfo row = GameDataManager.GetClass().GetEquipItemLevelInfo(EquipInfo(uid).m_grade, material.level);
					exp += row.nExpSacrifice;
					cost += row.nCostSacrifice;
				}
				if (!CanPay(res, E_MONEY_TYPE.GOLD, cost)) return;
				foreach (string uid in res.material_item_uid) RemoveEquip(uid, res.change_jewel_items);
				DTEquipItemInfo info = EquipInfo(item.uid);
				item.exp += exp;
				DTEquipItemLevelInfo next;
				while (item.level < info.nMaxLv && (next = GameDataManager.GetClass().GetEquipItemLevelInfo(info.m_grade, item.level + 1)) != null && next.nExpNeed <= item.exp)
					item.level++;
				res.reinforce_item = item;
				res.money = Gold(-cost);
			});
			// Grade-up: the item goes for its next-grade item at level 1, for the table's gold and
			// stones.
			server.Handle("game_item_ReqUpgradeEquipItem", r =>
			{
				ResUpgradeEquipItem res = (ResUpgradeEquipItem)r.Reply;
				DTEquipItemInfo info = EquipInfo(res.equip_item_uid);
				RemoveEquip(res.equip_item_uid, res.change_jewel_items);
				res.upgrade_item = Item((s_nextUid++).ToString(), info.nPromotionUpGradeResultEquipItemTid, 1);
				res.evolution_item = Consume(info.nPromotionUpGradeNeedConsumeItemTid, -info.nPromotionUpGradeNeedConsumeItemCount);
				res.money = Gold(-info.nPromotionUpGradeCost);
			});

			// Jewels: the client reloads the inventory after each reply.
			server.Handle("game_item_ReqEquipJewelItem", r =>
			{
				ReqEquipJewelItem req = (ReqEquipJewelItem)r.Message;
				SetSocket(FindEquip(req.equip_item_uid), req.equip_item_slot, req.jewel_item_uid);
				FindJewel(req.jewel_item_uid).equip_uid = req.equip_item_uid;
			});
			server.Handle("game_item_ReqUnEquipJewelItem", r =>
			{
				ReqUnEquipJewelItem req = (ReqUnEquipJewelItem)r.Message;
				SetSocket(FindEquip(req.equip_item_uid), req.equip_item_slot, null);
			});
			// Compose: the materials go for a jewel of the first one's type a grade up, for the
			// compose price of their grade.
			server.Handle("game_item_ReqComposeJewelItem", r =>
			{
				List<string> uids = ((ReqComposeJewelItem)r.Message).material_item_uid;
				DTJewelInfo first = GameDataManager.GetClass().GetDTJewelInfo(FindJewel(uids[0]).tid);
				Gold(-GameDataManager.GetClass().GetDtItemComponseInfo(E_CATEGORY_TYPE.JEWEL, first.m_jewelGrade).costValue);
				Inven.inven_jewel.RemoveAll(j => uids.Contains(j.uid));
				Inven.inven_jewel.Add(Jewel(new PbufJewelItem { uid = "j" + s_nextUid++, equip_uid = "" }, JewelTid(first.m_jewelType, first.m_jewelGrade + 1)));
			});
			// Grade-up: the jewel becomes its type's jewel of the next grade.
			server.Handle("game_item_ReqUpgradeJewelItem", r =>
			{
				PbufJewelItem jewel = FindJewel(((ReqUpgradeJewelItem)r.Message).jewel_item_uid);
				DTJewelInfo info = GameDataManager.GetClass().GetDTJewelInfo(jewel.tid);
				Jewel(jewel, JewelTid(info.m_jewelType, info.m_jewelGrade + 1));
			});
			server.Handle("game_item_ReqSellJewelItem", r =>
			{
				List<string> uids = ((ReqSellJewelItem)r.Message).sell_item_uid;
				Inven.inven_jewel.RemoveAll(j => uids.Contains(j.uid));
			});
			// Evolution stones: the recipe's materials and cost go for its stones.
			server.Handle("game_ReqComposeEvolutionItem", r =>
			{
				ReqComposeEvolutionItem req = (ReqComposeEvolutionItem)r.Message;
				DTEvolutionStoneComposeInfo recipe = GameDataManager.GetClass().m_listDTEvolutionStoneComposeInfo.Find(e => e.nTid == req.tid);
				Consume(recipe.nMaterialTid, -recipe.nNeedMaterialCount * req.evolution_count);
				Money((E_MONEY_TYPE)recipe.costSubType).count -= recipe.costValue * req.evolution_count;
				Consume(recipe.nTid, req.evolution_count);
			});
		}
	}
}
