/*
 * Extension methods on PbufAccountInven keep the client's four inventory lists (equipment,
 * consumables, jewels and skill books) in step with item objects. They check capacity against
 * limits from MainGameManager, add or replace entries, look items up, remove them and change stack
 * counts. Equipment, jewels and skill books are matched by uid, and consumables by tid. The
 * acquire paths also set "new item" flags and lists on MainGameManager, report pickups to
 * QuestManager, and send a chat message for high-grade items. A replaced entry is removed and the
 * incoming object appended, so it moves to the end of its list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using the_nine_define;

public static class PbufAccountInvenExtensions
{
	/// <summary>
	/// Full means the count has reached or passed the limit, not only passed it. With a limit of
	/// 100, holding 100 items already returns true. The two methods below apply the same rule to
	/// jewels and skill books, each with its own limit.
	/// </summary>
	public static bool EquipInvenIsFull(this the_nine_messages_game.PbufAccountInven inven)
	{
		if (inven.inven_equip.Count >= MainGameManager.GetClass().GetMaxInvenSlotCount())
		{
			return true;
		}
		return false;
	}

	public static bool JewelInvenIsFull(this the_nine_messages_game.PbufAccountInven inven)
	{
		if (inven.inven_jewel.Count >= MainGameManager.GetClass().GetMaxJewelSlotCount())
		{
			return true;
		}
		return false;
	}

	public static bool SkillBookInvenIsFull(this the_nine_messages_game.PbufAccountInven inven)
	{
		if (inven.inven_skillbook.Count >= MainGameManager.GetClass().GetMaxSkillBookSlotCount())
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// If an item with the same uid is already held, the incoming object replaces it and no quest
	/// or new-item bookkeeping runs. Only a uid not yet held, with bQuestCounting true, is counted.
	/// The chat notification does not depend on that branch, so a replaced legendary item can still
	/// announce itself when bNotifyAcquireMsg is true.
	/// </summary>
	public static void AcquireEquipItem(this the_nine_messages_game.PbufAccountInven inven, the_nine_messages_game_item.PbufEquipItem equipItem, bool bQuestCounting = true, bool bNotifyAcquireMsg = true)
	{
		if (equipItem == null)
		{
			return;
		}
		the_nine_messages_game_item.PbufEquipItem pbufEquipItem = inven.inven_equip.Find((the_nine_messages_game_item.PbufEquipItem item) => item.uid.CompareTo(equipItem.uid) == 0);
		if (pbufEquipItem != null)
		{
			inven.inven_equip.Remove(pbufEquipItem);
		}
		else if (bQuestCounting)
		{
			the_nine_messages_game.PbufCharacter pbufCharacter = MainGameManager.GetClass().GetSelectedCharacter();
			DTEquipItemInfo dTEquipItemInfo = GameDataManager.GetClass().GetDTEquipItemInfo(equipItem.tid);
			// New-item slot 3 is raised only when the item's class matches the currently selected
			// character's class. The item is still added to the new-item list for any class.
			if (pbufCharacter.class_type == dTEquipItemInfo.m_classType)
			{
				MainGameManager.GetClass().m_newItemType[3] = true;
			}
			MainGameManager.GetClass().AddNewEquipItem(equipItem);
			QuestManager questManager = MainGameManager.GetClass().GetQuestManager();
			questManager.AcquireEquipItem(equipItem.tid);
		}
		// Appending after the optional removal keeps at most one entry per uid when the list held
		// at most one before.
		inven.inven_equip.Add(equipItem);
		if (bNotifyAcquireMsg)
		{
			DTEquipItemInfo dTEquipItemInfo2 = GameDataManager.GetClass().GetDTEquipItemInfo(equipItem.tid);
			// Grades at or above LEGEND trigger the message. A tid missing from the data table
			// sends nothing.
			if (dTEquipItemInfo2 != null && dTEquipItemInfo2.m_grade >= E_ITEM_GRADE.LEGEND)
			{
				Singleton<ChatManager>.Instance.SendChatMessage(string.Empty, eChat_Message_Type.Get_Equip_Item, equipItem.tid);
			}
		}
	}

	/// <summary>
	/// A null or empty list is a no-op. Each element goes through AcquireEquipItem with the same
	/// two flags, so every element is counted and notified on its own.
	/// </summary>
	public static void AcquireEquipItemList(this the_nine_messages_game.PbufAccountInven inven, List<the_nine_messages_game_item.PbufEquipItem> equipItemList, bool bQuestCounting = true, bool bNotifyAcquireMsg = true)
	{
		if (equipItemList != null && equipItemList.Count > 0)
		{
			for (int i = 0; i < equipItemList.Count; i++)
			{
				inven.AcquireEquipItem(equipItemList[i], bQuestCounting, bNotifyAcquireMsg);
			}
		}
	}

	/// <summary>
	/// Only the socket map is copied onto the held item with the same uid. Its other fields are
	/// untouched, and an unknown uid is ignored.
	/// </summary>
	public static void UpdateJewelSocket(this the_nine_messages_game.PbufAccountInven inven, the_nine_messages_game_item.PbufEquipItem equipItem)
	{
		if (equipItem == null)
		{
			return;
		}
		the_nine_messages_game_item.PbufEquipItem pbufEquipItem = inven.inven_equip.Find((the_nine_messages_game_item.PbufEquipItem item) => item.uid.CompareTo(equipItem.uid) == 0);
		if (pbufEquipItem != null)
		{
			// The map is cleared before copying so that sockets missing from the update do not
			// survive on the held item.
			pbufEquipItem.map_jewel_socket.Clear();
			pbufEquipItem.map_jewel_socket.AddRange(equipItem.map_jewel_socket);
		}
	}

	/// <summary>
	/// Returns the first entry with a matching uid, or null when none matches.
	/// </summary>
	public static the_nine_messages_game_item.PbufEquipItem FindEquipItemFromAllItemList(this the_nine_messages_game.PbufAccountInven inven, string uid)
	{
		return inven.inven_equip.Find((the_nine_messages_game_item.PbufEquipItem item) => item.uid.CompareTo(uid) == 0);
	}

	public static the_nine_messages_game_item.PbufEquipItem GetEquipItem(this the_nine_messages_game.PbufAccountInven inven, the_nine_define.E_CHAR_JOB_TYPE classType, the_nine_define.E_EQUIP_TYPE equipType, the_nine_messages_game.PbufCharacter bufChar)
	{
		// Narrows the search to items whose equipped field holds this character's char_id.
		// CheckEquipItem below treats an equipped value of 0 as not equipped.
		List<the_nine_messages_game_item.PbufEquipItem> list = inven.inven_equip.FindAll((the_nine_messages_game_item.PbufEquipItem item) => item.equipped == bufChar.char_id);
		for (int i = 0; i < list.Count; i++)
		{
			DTEquipItemInfo dTEquipItemInfo = GameDataManager.GetClass().GetDTEquipItemInfo(list[i].tid);
			if (dTEquipItemInfo == null || dTEquipItemInfo.m_equipType != equipType)
			{
				continue;
			}
			// With a character given, the first item of the wanted equip type that the character
			// itself reports as equipped wins. Items it rejects are skipped rather than ending the
			// search.
			if (bufChar != null)
			{
				if (bufChar.CheckEquipItem(list[i].uid))
				{
					return list[i];
				}
				continue;
			}
			// Without a character, an item qualifies when its table class is the requested class
			// or COMMON.
			bool flag = dTEquipItemInfo.m_classType == classType || dTEquipItemInfo.m_classType == E_CHAR_JOB_TYPE.COMMON;
			if (flag)
			{
				return list[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Collects, in inventory order, every item that has a data-table entry and that the character
	/// reports as equipped by uid. The result is a new list and is empty when nothing matches.
	/// </summary>
	public static List<the_nine_messages_game_item.PbufEquipItem> GetAllEquipItemList(this the_nine_messages_game.PbufAccountInven inven, the_nine_messages_game.PbufCharacter bufChar)
	{
		List<the_nine_messages_game_item.PbufEquipItem> list = new List<the_nine_messages_game_item.PbufEquipItem>();
		for (int i = 0; i < inven.inven_equip.Count; i++)
		{
			DTEquipItemInfo dTEquipItemInfo = GameDataManager.GetClass().GetDTEquipItemInfo(inven.inven_equip[i].tid);
			if (dTEquipItemInfo != null && bufChar.CheckEquipItem(inven.inven_equip[i].uid))
			{
				list.Add(inven.inven_equip[i]);
			}
		}
		return list;
	}

	/// <summary>
	/// True only when the uid is held and its equipped field is non-zero. An unknown uid gives
	/// false.
	/// </summary>
	public static bool CheckEquipItem(this the_nine_messages_game.PbufAccountInven inven, string uid)
	{
		the_nine_messages_game_item.PbufEquipItem pbufEquipItem = inven.inven_equip.Find((the_nine_messages_game_item.PbufEquipItem item) => item.uid.CompareTo(uid) == 0);
		if (pbufEquipItem != null)
		{
			return pbufEquipItem.equipped != 0;
		}
		return false;
	}

	public static void RemoveEquipItem(this the_nine_messages_game.PbufAccountInven inven, string uid)
	{
		the_nine_messages_game_item.PbufEquipItem pbufEquipItem = inven.inven_equip.Find((the_nine_messages_game_item.PbufEquipItem item) => item.uid.CompareTo(uid) == 0);
		if (pbufEquipItem != null)
		{
			inven.inven_equip.Remove(pbufEquipItem);
		}
	}

	/// <summary>
	/// Copies only the equipped field from the update onto the held item. An unknown uid or a null
	/// update changes nothing.
	/// </summary>
	public static void UpdateEquip(this the_nine_messages_game.PbufAccountInven inven, the_nine_messages_game_item.PbufEquipItem updateItem)
	{
		if (updateItem == null)
		{
			return;
		}
		the_nine_messages_game_item.PbufEquipItem pbufEquipItem = inven.inven_equip.Find((the_nine_messages_game_item.PbufEquipItem item) => item.uid.CompareTo(updateItem.uid) == 0);
		if (pbufEquipItem != null)
		{
			pbufEquipItem.equipped = updateItem.equipped;
		}
	}

	public static E_ATTRIBUTE_TYPE GetEquipItemAttributeType(this the_nine_messages_game.PbufAccountInven inven, the_nine_messages_game.PbufCharacter character, E_EQUIP_TYPE equipType)
	{
		// In test mode the dev battle scene's dummy data decides the result, and the inventory is
		// not read. If that object is missing, the normal path below runs.
		if (MainGameManager.GetClass().m_bTestMode)
		{
			DevBattleSceneUserData classStatic = DevBattleSceneUserData.GetClass();
			if ((bool)classStatic)
			{
				return classStatic.DummyUserData.m_weaponAttType;
			}
		}
		the_nine_messages_game_item.PbufEquipItem equipItem = inven.GetEquipItem(character.class_type, equipType, character);
		if (equipItem != null)
		{
			// The soulstone slot is tied to the equipped item by uid, and its colour chooses the
			// attribute: RED gives DMG, BLUE gives DEFENCE, GREEN gives HP.
			the_nine_messages_game_account.PbufSoulStoneSlot pbufSoulStoneSlot = character.soulstone_slots.Find((the_nine_messages_game_account.PbufSoulStoneSlot slot) => slot.uid.Equals(equipItem.uid));
			if (pbufSoulStoneSlot != null)
			{
				if (pbufSoulStoneSlot.type == E_SOULSTONE_TYPE.RED)
				{
					return E_ATTRIBUTE_TYPE.DMG;
				}
				if (pbufSoulStoneSlot.type == E_SOULSTONE_TYPE.BLUE)
				{
					return E_ATTRIBUTE_TYPE.DEFENCE;
				}
				if (pbufSoulStoneSlot.type == E_SOULSTONE_TYPE.GREEN)
				{
					return E_ATTRIBUTE_TYPE.HP;
				}
			}
		}
		// No item, no matching slot, or another colour yields the enum's default value.
		return default(E_ATTRIBUTE_TYPE);
	}

	/// <summary>
	/// Consumables are keyed by tid. The incoming object replaces the held entry outright, so its
	/// num becomes the new amount rather than being added. Compare the AddConsumeItem overload that
	/// takes an item.
	/// </summary>
	public static void AcquireConsumeItem(this the_nine_messages_game.PbufAccountInven inven, the_nine_messages_game_item.PbufConsumeItem consumeItem)
	{
		if (consumeItem == null)
		{
			return;
		}
		the_nine_messages_game_item.PbufConsumeItem pbufConsumeItem = inven.inven_consume.Find((the_nine_messages_game_item.PbufConsumeItem item) => item.tid == consumeItem.tid);
		// The count is read before the replacement so that the new-item flag reflects the earlier
		// state. Holding 0 and receiving 5 is flagged; holding 3 and receiving 5 is not.
		int consumeItemCount = inven.GetConsumeItemCount(consumeItem.tid);
		if (pbufConsumeItem != null)
		{
			// Only the first entry with this tid is removed.
			inven.inven_consume.Remove(pbufConsumeItem);
		}
		inven.inven_consume.Add(consumeItem);
		if (GameDataManager.GetClass().GetDTConsumeItemInfo(consumeItem.tid) != null && consumeItemCount == 0)
		{
			MainGameManager.GetClass().list_newConsumeItemTid.Add(consumeItem.tid);
			MainGameManager.GetClass().m_newItemType[5] = true;
		}
	}

	public static void AcquireConsumeItemList(this the_nine_messages_game.PbufAccountInven inven, List<the_nine_messages_game_item.PbufConsumeItem> consumeItemList)
	{
		if (consumeItemList != null && consumeItemList.Count > 0)
		{
			for (int i = 0; i < consumeItemList.Count; i++)
			{
				inven.AcquireConsumeItem(consumeItemList[i]);
			}
		}
	}

	public static the_nine_messages_game_item.PbufConsumeItem GetConsumeInvenItemInfo(this the_nine_messages_game.PbufAccountInven inven, int tid)
	{
		return inven.inven_consume.Find((the_nine_messages_game_item.PbufConsumeItem item) => item.tid == tid);
	}

	public static void RemoveConsumeItem(this the_nine_messages_game.PbufAccountInven inven, int tid)
	{
		the_nine_messages_game_item.PbufConsumeItem pbufConsumeItem = inven.inven_consume.Find((the_nine_messages_game_item.PbufConsumeItem item) => item.tid == tid);
		if (pbufConsumeItem != null)
		{
			inven.inven_consume.Remove(pbufConsumeItem);
		}
	}

	/// <summary>
	/// Sums num across every entry with this tid, so entries of 3 and 4 give 7, and no entries give
	/// 0.
	/// </summary>
	public static int GetConsumeItemCount(this the_nine_messages_game.PbufAccountInven inven, int tid)
	{
		int result = 0;
		List<the_nine_messages_game_item.PbufConsumeItem> list = inven.inven_consume.FindAll((the_nine_messages_game_item.PbufConsumeItem item) => item.tid == tid);
		for (int i = 0; i < list.Count; i++)
		{
			result += list[i].num;
		}
		return result;
	}

	/// <summary>
	/// Subtracts from the first matching entry only. The entry stays in the list even if num drops
	/// to zero, and a missing tid is ignored.
	/// </summary>
	public static void UseConsumeItem(this the_nine_messages_game.PbufAccountInven inven, int tid, int useCount)
	{
		the_nine_messages_game_item.PbufConsumeItem pbufConsumeItem = inven.inven_consume.Find((the_nine_messages_game_item.PbufConsumeItem item) => item.tid == tid);
		if (pbufConsumeItem != null)
		{
			pbufConsumeItem.num -= useCount;
		}
	}

	/// <summary>
	/// Only raises an existing entry's num. A tid not yet held is not created here.
	/// </summary>
	public static void AddConsumeItem(this the_nine_messages_game.PbufAccountInven inven, int tid, int addCount)
	{
		the_nine_messages_game_item.PbufConsumeItem pbufConsumeItem = inven.inven_consume.Find((the_nine_messages_game_item.PbufConsumeItem item) => item.tid == tid);
		if (pbufConsumeItem != null)
		{
			pbufConsumeItem.num += addCount;
		}
	}

	/// <summary>
	/// Returns true if any entry's num has reached its table stack amount; with a stack amount of
	/// 99, a num of 99 counts. The loop checks every entry and does not stop at the first match.
	/// </summary>
	public static bool isConsumItemFull(this the_nine_messages_game.PbufAccountInven inven)
	{
		bool result = false;
		int nStackAmount = 0;
		for (int i = 0; i < inven.inven_consume.Count; i++)
		{
			nStackAmount = GameDataManager.GetClass().GetDTConsumeItemInfo(inven.inven_consume[i].tid).nStackAmount;
			if (inven.inven_consume[i].num >= nStackAmount)
			{
				result = true;
			}
		}
		return result;
	}

	/// <summary>
	/// Unlike AcquireConsumeItem, this adds the incoming num to an existing entry, so holding 3 and
	/// adding 5 gives 8. Only a tid not yet held is appended and flagged as new.
	/// </summary>
	public static void AddConsumeItem(this the_nine_messages_game.PbufAccountInven inven, the_nine_messages_game_item.PbufConsumeItem addItem)
	{
		if (addItem == null)
		{
			return;
		}
		the_nine_messages_game_item.PbufConsumeItem pbufConsumeItem = inven.inven_consume.Find((the_nine_messages_game_item.PbufConsumeItem item) => item.tid == addItem.tid);
		if (pbufConsumeItem != null)
		{
			pbufConsumeItem.num += addItem.num;
			return;
		}
		inven.inven_consume.Add(addItem);
		// The new-item list and slot 5 are set only when the tid has a data-table entry.
		if (GameDataManager.GetClass().GetDTConsumeItemInfo(addItem.tid) != null)
		{
			MainGameManager.GetClass().list_newConsumeItemTid.Add(addItem.tid);
			MainGameManager.GetClass().m_newItemType[5] = true;
		}
	}

	/// <summary>
	/// Each element is merged through AddConsumeItem, so duplicate tids in the input add up.
	/// </summary>
	public static void AddConsumeItemList(this the_nine_messages_game.PbufAccountInven inven, List<the_nine_messages_game_item.PbufConsumeItem> addItemList)
	{
		for (int i = 0; i < addItemList.Count; i++)
		{
			inven.AddConsumeItem(addItemList[i]);
		}
	}

	/// <summary>
	/// Unlike equipment, an already held uid is still counted when bQuestCounting is true. A repeat
	/// uid is added to the new-jewel list again, raises slot 4 and reports to QuestManager once
	/// more.
	/// </summary>
	public static void AcquireJewelItem(this the_nine_messages_game.PbufAccountInven inven, the_nine_messages_game_item.PbufJewelItem jewelItem, bool bQuestCounting = true, bool bNotifyAcquireMsg = true)
	{
		if (jewelItem != null)
		{
			the_nine_messages_game_item.PbufJewelItem pbufJewelItem = inven.inven_jewel.Find((the_nine_messages_game_item.PbufJewelItem item) => item.uid == jewelItem.uid);
			if (pbufJewelItem != null)
			{
				inven.inven_jewel.Remove(pbufJewelItem);
			}
			inven.inven_jewel.Add(jewelItem);
			if (bQuestCounting)
			{
				MainGameManager.GetClass().AddNewJewelItem(jewelItem);
				MainGameManager.GetClass().m_newItemType[4] = true;
				QuestManager questManager = MainGameManager.GetClass().GetQuestManager();
				questManager.AcquireJewelItem(jewelItem.tid);
			}
			if (bNotifyAcquireMsg)
			{
				DTJewelInfo dTJewelInfo = GameDataManager.GetClass().GetDTJewelInfo(jewelItem.tid);
				// Jewel grade at or above LEGEND triggers the chat message. A tid missing from the
				// table sends nothing.
				if (dTJewelInfo != null && dTJewelInfo.m_jewelGrade >= E_ITEM_GRADE.LEGEND)
				{
					Singleton<ChatManager>.Instance.SendChatMessage(string.Empty, eChat_Message_Type.Get_Jewel_Item, jewelItem.tid);
				}
			}
		}
	}

	/// <summary>
	/// A null or empty list is a no-op. Each jewel goes through AcquireJewelItem with the same
	/// flags.
	/// </summary>
	public static void AcquireJewelItemList(this the_nine_messages_game.PbufAccountInven inven, List<the_nine_messages_game_item.PbufJewelItem> jewelItemList, bool bQuestCounting = true, bool bNotifyAcquireMsg = true)
	{
		if (jewelItemList != null && jewelItemList.Count > 0)
		{
			for (int i = 0; i < jewelItemList.Count; i++)
			{
				inven.AcquireJewelItem(jewelItemList[i], bQuestCounting, bNotifyAcquireMsg);
			}
		}
	}

	public static void ClearJewelInvenItemInfo(this the_nine_messages_game.PbufAccountInven inven)
	{
		inven.inven_jewel.Clear();
	}

	public static the_nine_messages_game_item.PbufJewelItem GetJewelItem(this the_nine_messages_game.PbufAccountInven inven, string uid)
	{
		return inven.inven_jewel.Find((the_nine_messages_game_item.PbufJewelItem item) => item.uid.CompareTo(uid) == 0);
	}

	public static void RemoveJewelItem(this the_nine_messages_game.PbufAccountInven inven, string uid)
	{
		the_nine_messages_game_item.PbufJewelItem pbufJewelItem = inven.inven_jewel.Find((the_nine_messages_game_item.PbufJewelItem item) => item.uid == uid);
		if (pbufJewelItem != null)
		{
			inven.inven_jewel.Remove(pbufJewelItem);
		}
	}

	/// <summary>
	/// Replaces the entry with the same uid, or appends it when none exists, with no new-item or
	/// quest bookkeeping in either case.
	/// </summary>
	public static void UpdateJewelItem(this the_nine_messages_game.PbufAccountInven inven, the_nine_messages_game_item.PbufJewelItem updateItem)
	{
		the_nine_messages_game_item.PbufJewelItem pbufJewelItem = inven.inven_jewel.Find((the_nine_messages_game_item.PbufJewelItem item) => item.uid == updateItem.uid);
		if (pbufJewelItem != null)
		{
			inven.inven_jewel.Remove(pbufJewelItem);
		}
		inven.inven_jewel.Add(updateItem);
	}

	/// <summary>
	/// There are no flags here. A uid already held is replaced silently, while a new uid always
	/// reports to QuestManager, even without a data-table entry.
	/// </summary>
	public static void AcquireSkillBookItem(this the_nine_messages_game.PbufAccountInven inven, the_nine_messages_game_skillbook.PbufSkillbook bookItem)
	{
		if (bookItem != null)
		{
			the_nine_messages_game_skillbook.PbufSkillbook pbufSkillbook = inven.inven_skillbook.Find((the_nine_messages_game_skillbook.PbufSkillbook item) => item.uid == bookItem.uid);
			if (pbufSkillbook != null)
			{
				inven.inven_skillbook.Remove(pbufSkillbook);
			}
			else
			{
				DTSkillbookInfo dTSkillBookInfo = GameDataManager.GetClass().GetDTSkillBookInfo(bookItem.tid);
				if (dTSkillBookInfo != null)
				{
					// The new-item list and slot 9 are set, and a grade type of 5 or more sends
					// the chat message, only when the table entry exists. The message carries the
					// table's nTid.
					MainGameManager.GetClass().list_newSkillbookItemUid.Add(bookItem.uid);
					MainGameManager.GetClass().m_newItemType[9] = true;
					if ((int)dTSkillBookInfo.m_gradeType >= 5)
					{
						Singleton<ChatManager>.Instance.SendChatMessage(string.Empty, eChat_Message_Type.Get_SkillBook_Item, dTSkillBookInfo.nTid);
					}
				}
				QuestManager questManager = MainGameManager.GetClass().GetQuestManager();
				questManager.AcquireSkillBook(bookItem.tid);
			}
			inven.inven_skillbook.Add(bookItem);
		}
	}

	/// <summary>
	/// A null or empty list is a no-op. Each book goes through AcquireSkillBookItem.
	/// </summary>
	public static void AcquireSkillBookItemList(this the_nine_messages_game.PbufAccountInven inven, List<the_nine_messages_game_skillbook.PbufSkillbook> bookItemList)
	{
		if (bookItemList != null && bookItemList.Count > 0)
		{
			for (int i = 0; i < bookItemList.Count; i++)
			{
				inven.AcquireSkillBookItem(bookItemList[i]);
			}
		}
	}

	public static void RemoveSkillBookItem(this the_nine_messages_game.PbufAccountInven inven, string uid)
	{
		the_nine_messages_game_skillbook.PbufSkillbook pbufSkillbook = inven.inven_skillbook.Find((the_nine_messages_game_skillbook.PbufSkillbook item) => item.uid == uid);
		if (pbufSkillbook != null)
		{
			inven.inven_skillbook.Remove(pbufSkillbook);
		}
	}

	public static the_nine_messages_game_skillbook.PbufSkillbook GetSkillBookItem(this the_nine_messages_game.PbufAccountInven inven, string uid)
	{
		return inven.inven_skillbook.Find((the_nine_messages_game_skillbook.PbufSkillbook item) => item.uid == uid);
	}

	/// <summary>
	/// Matches on the table's seriesId rather than the book's own tid, and counts only books whose
	/// equipped flag is false. An equipped book of the series alone gives false.
	/// </summary>
	public static bool HaveSkillBook(this the_nine_messages_game.PbufAccountInven inven, int skillTid)
	{
		for (int i = 0; i < inven.inven_skillbook.Count; i++)
		{
			DTSkillbookInfo dTSkillBookInfo = GameDataManager.GetClass().GetDTSkillBookInfo(inven.inven_skillbook[i].tid);
			if (dTSkillBookInfo != null && dTSkillBookInfo.seriesId == skillTid && !inven.inven_skillbook[i].equipped)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Matches the exact tid, whether or not the book is equipped.
	/// </summary>
	public static bool HaveSkillBookItem(this the_nine_messages_game.PbufAccountInven inven, int tid)
	{
		the_nine_messages_game_skillbook.PbufSkillbook pbufSkillbook = inven.inven_skillbook.Find((the_nine_messages_game_skillbook.PbufSkillbook item) => item.tid == tid);
		if (pbufSkillbook != null)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Replaces the entry with the same uid, or appends it, without the new-item, chat or quest
	/// steps of AcquireSkillBookItem.
	/// </summary>
	public static void UpdateSkillBookItem(this the_nine_messages_game.PbufAccountInven inven, the_nine_messages_game_skillbook.PbufSkillbook book)
	{
		the_nine_messages_game_skillbook.PbufSkillbook pbufSkillbook = inven.inven_skillbook.Find((the_nine_messages_game_skillbook.PbufSkillbook item) => item.uid == book.uid);
		if (pbufSkillbook != null)
		{
			inven.inven_skillbook.Remove(pbufSkillbook);
		}
		inven.inven_skillbook.Add(book);
	}

    /// <summary>
    /// Returns false on every call, without reading any inventory state.
    /// </summary>
    public static bool IsEnoughRebirthStone()
    {
        return false;
    }
}
