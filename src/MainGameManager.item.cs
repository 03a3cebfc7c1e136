using System.Collections.Generic;
using UnityEngine;
using the_nine_define;
using the_nine_messages_game;
using the_nine_messages_game_item;

/// <summary>
/// New-item marks, inventory limits, and the items chosen to take into a battle.
/// </summary>
public partial class MainGameManager : MonoBehaviour
{
	/// <summary>
	/// New marks of the inventory tabs, by tab index: 3 equipment, 4 jewels, 5 consumables,
	/// 9 skill books.
	/// </summary>
	public bool[] m_newItemType = new bool[10];

	public List<int> list_newConsumeItemTid = new List<int>();
	public List<string> list_newSkillbookItemUid = new List<string>();

	List<string> m_listNewEquipItemUid = new List<string>();
	// Jewels not looked at yet, by the slot type they fit.
	Dictionary<string, E_BOJU_TYPE> m_dicNewJewelItem = new Dictionary<string, E_BOJU_TYPE>();

	// Battle-ready items chosen for the next battle (item tids).
	List<int> m_listStageItemTid = new List<int>();
	// Shop tids of the ready items to buy on entering the open field.
	List<int> m_listOpenFieldReadyItemShopTid = new List<int>();

	// Combat power of each worn item of the selected character, by equip slot.
	Dictionary<E_EQUIP_TYPE, int> m_dicPartsCombatPower = new Dictionary<E_EQUIP_TYPE, int>();

	// Inventory limits.
	public int GetMaxInvenSlotCount()
	{
		return 100;
	}

	public int GetMaxJewelSlotCount()
	{
		return 100;
	}

	public int GetMaxSkillBookSlotCount()
	{
		return 100;
	}

	#region New Item
	public void AddNewEquipItem(PbufEquipItem equipItem)
	{
		if (equipItem == null || m_listNewEquipItemUid.Contains(equipItem.uid))
			return;

		m_listNewEquipItemUid.Add(equipItem.uid);
	}

	public bool ContainsNewEquipItem(string uid)
	{
		return m_listNewEquipItemUid.Contains(uid);
	}

	/// <summary>
	/// An item used up (sold, composed, upgraded) loses its mark; the tab mark goes with the last.
	/// </summary>
	public void RemoveNewEquipItem(string uid)
	{
		m_listNewEquipItemUid.Remove(uid);

		if (m_listNewEquipItemUid.Count == 0)
			m_newItemType[3] = false;
	}

	public void AddNewJewelItem(PbufJewelItem jewelItem)
	{
		if (jewelItem == null)
			return;

		DTJewelInfo dtJewelInfo = GameDataManager.GetClass().GetDTJewelInfo(jewelItem.tid);
		E_BOJU_TYPE jewelType = (dtJewelInfo != null) ? dtJewelInfo.m_jewelType : E_BOJU_TYPE.NONE;

		m_dicNewJewelItem[jewelItem.uid] = jewelType;
	}

	public bool ContainsNewJewelItem(string uid)
	{
		return m_dicNewJewelItem.ContainsKey(uid);
	}

	public bool ExistNewJewelItemWithJewelType(E_BOJU_TYPE jewelType)
	{
		return m_dicNewJewelItem.ContainsValue(jewelType);
	}

	/// <summary>
	/// The jewels of one slot type were looked at.
	/// </summary>
	public void ClearNewJewelItemWithJewelType(E_BOJU_TYPE jewelType)
	{
		List<string> listUid = new List<string>();
		foreach (KeyValuePair<string, E_BOJU_TYPE> pair in m_dicNewJewelItem)
		{
			if (pair.Value == jewelType)
				listUid.Add(pair.Key);
		}

		for (int i = 0; i < listUid.Count; i++)
			m_dicNewJewelItem.Remove(listUid[i]);

		if (m_dicNewJewelItem.Count == 0)
			m_newItemType[4] = false;
	}

	public void ClearAllNewJewelItemWithJewelType()
	{
		m_dicNewJewelItem.Clear();
		m_newItemType[4] = false;
	}

	public void RemoveNewConsumeTid(int tid)
	{
		list_newConsumeItemTid.RemoveAll((int t) => t == tid);

		if (list_newConsumeItemTid.Count == 0)
			m_newItemType[5] = false;
	}

	/// <summary>
	/// The consumables screen was left: every consumable counts as seen.
	/// </summary>
	public void RemoveConsumeItemTidAll()
	{
		list_newConsumeItemTid.Clear();
		m_newItemType[5] = false;
	}

	public bool ContainNewSkillBook(string uid)
	{
		return list_newSkillbookItemUid.Contains(uid);
	}

	void ClearNewItemData()
	{
		for (int i = 0; i < m_newItemType.Length; i++)
			m_newItemType[i] = false;

		list_newConsumeItemTid.Clear();
		list_newSkillbookItemUid.Clear();
		m_listNewEquipItemUid.Clear();
		m_dicNewJewelItem.Clear();
		m_listStageItemTid.Clear();
		m_listOpenFieldReadyItemShopTid.Clear();
		m_dicPartsCombatPower.Clear();
	}
	#endregion

	#region Stage Item
	/// <summary>
	/// Adds a battle-ready item to those taken into the next battle.
	/// </summary>
	public void AddStageItem(int itemTid)
	{
		m_listStageItemTid.Add(itemTid);
	}

	public void ClearStageItem()
	{
		m_listStageItemTid.Clear();
	}

	/// <summary>
	/// The sum the chosen ready items add to one ability.
	/// </summary>
	public float GetStageItemAbilityValue(E_ABILITY_TYPE abilityType)
	{
		float fValue = 0.0f;

		for (int i = 0; i < m_listStageItemTid.Count; i++)
		{
			DTBattleReadyItemInfo info = GameDataManager.GetClass().GetDTBattleReadyItemInfo(m_listStageItemTid[i]);
			if (info != null && info.m_eAbilityType == abilityType)
				fValue += Base64.GetSecureFloat(info._fAbilityValue);
		}

		return fValue;
	}

	/// <summary>
	/// The auto-dodge item is the ready item that raises no ability: it makes the character dodge by
	/// itself in auto battle.
	/// </summary>
	public bool HaveAutoAutoDodgeItem()
	{
		for (int i = 0; i < m_listStageItemTid.Count; i++)
		{
			DTBattleReadyItemInfo info = GameDataManager.GetClass().GetDTBattleReadyItemInfo(m_listStageItemTid[i]);
			if (info != null && info.m_eAbilityType == E_ABILITY_TYPE.Normal)
				return true;
		}

		return false;
	}

	public List<int> OpenFieldReadyItemShopTids
	{
		get { return m_listOpenFieldReadyItemShopTid; }
	}

	public void AddOpenFieldReadyItemShopTid(int shopTid)
	{
		m_listOpenFieldReadyItemShopTid.Add(shopTid);
	}

	public void ClearOpenFieldReadyItemShopTid()
	{
		m_listOpenFieldReadyItemShopTid.Clear();
	}
	#endregion

	/// <summary>
	/// Works out again the combat power of each item the selected character wears, after equipment
	/// changed.
	/// </summary>
	public void UpdatePartsCombatPower()
	{
		m_dicPartsCombatPower.Clear();

		PbufCharacter character = GetSelectedCharacter();
		PbufAccountInven inven = NetUserInfoMine.Inven;
		if (character == null || inven == null)
			return;

		for (int i = 0; i < character.map_equip_item.Count; i++)
		{
			PbufEquipItem equipItem = inven.FindEquipItemFromAllItemList(character.map_equip_item[i].value);
			if (equipItem == null)
				continue;

			m_dicPartsCombatPower[(E_EQUIP_TYPE)character.map_equip_item[i].key] = equipItem.GetEquipItemCombatPower(inven);
		}
	}
}
