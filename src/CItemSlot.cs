using UnityEngine;
using the_nine_define;
using the_nine_messages_game;
using the_nine_messages_game_item;
using the_nine_messages_game_skillbook;

/// <summary>
/// One item cell of the inventory grids and item popups: icon, grade background, level or count,
/// and the equipped, new, selected, disabled and double-exp marks. A slot is filled either from an
/// inventory record (equipment, jewel, consumable, skill book) or from a table tid; a slot with
/// neither is empty and ignores taps.
/// </summary>
public class CItemSlot : MonoBehaviour
{
	public UISprite m_sprIcon;
	/// <summary>Grade backgrounds, indexed by E_ITEM_GRADE value.</summary>
	public UISprite[] m_sprGradeBg;
	public UILabel m_labelLevel;
	public UILabel m_labelCount;
	public GameObject m_objEquipMark;
	public GameObject m_objNewMark;
	public GameObject m_objSelectMark;
	public GameObject m_objDisable;
	public GameObject m_objDoubleExpMark;
	public GameObject m_objEmpty;
	public CButton m_btnSelect;

	/// <summary>The inventory record shown, or null for a tid-only or empty slot.</summary>
	public object m_itemObject;
	public int m_nItemTID;
	public string m_nItemUid = string.Empty;

	E_CATEGORY_TYPE m_categoryType = E_CATEGORY_TYPE.NONE;

	/// <summary>Tap handler that receives the record shown.</summary>
	public DeleFuncObject m_funcSelectWithInvenItemInfo;
	/// <summary>Tap handler that receives the slot itself.</summary>
	public System.Action<CItemSlot> m_funcSelectWithItemSlot;
	/// <summary>Tap handler that receives the category and tid shown.</summary>
	public System.Action<E_CATEGORY_TYPE, int> m_funcSelectItemWithCategory;

	void Awake()
	{
		if (m_btnSelect == null)
			m_btnSelect = GetComponent<CButton>();

		if (m_btnSelect != null)
			m_btnSelect.m_btnFun = OnBtnSelect;
	}

	void OnBtnSelect()
	{
		if (m_itemObject == null && m_nItemTID == 0)
			return;

		if (m_funcSelectWithInvenItemInfo != null && m_itemObject != null)
			m_funcSelectWithInvenItemInfo(m_itemObject);

		if (m_funcSelectWithItemSlot != null)
			m_funcSelectWithItemSlot(this);

		if (m_funcSelectItemWithCategory != null)
			m_funcSelectItemWithCategory(m_categoryType, m_nItemTID);
	}

	/// <summary>
	/// Shows an inventory record of the local player. bEquipped lights the equipped mark. A null
	/// record, or the EMPTY_SLOT or NONE category, empties the slot.
	/// </summary>
	public void SetItemID(object itemObject, E_CATEGORY_TYPE category, bool bEquipped = false)
	{
		if (itemObject == null || category == E_CATEGORY_TYPE.EMPTY_SLOT || category == E_CATEGORY_TYPE.NONE || category == E_CATEGORY_TYPE.CATEGORY_NONE)
		{
			SetEmpty();
			return;
		}

		m_itemObject = itemObject;
		m_categoryType = category;

		ShowRecord(itemObject);
		SetMark(m_objEquipMark, bEquipped);
		UpdateNewMark();
	}

	/// <summary>
	/// Shows a table item by category and tid, with no record behind it; a count above one is
	/// written on the slot.
	/// </summary>
	public void SetItemID(E_CATEGORY_TYPE category, int itemTid, int count = 0)
	{
		ResetView();

		m_itemObject = null;
		m_categoryType = category;
		m_nItemTID = itemTid;
		m_nItemUid = string.Empty;

		ShowTableItem(category, itemTid);

		if (m_labelCount != null)
			m_labelCount.text = count > 1 ? UtilityEx.SetCountComma(count) : string.Empty;
	}

	/// <summary>
	/// Shows another player's equipment; the equipped mark follows that player's character. No new
	/// mark is shown for items that are not the local player's.
	/// </summary>
	public void OtherUserSetItemID(PbufEquipItem equipItem, PbufCharacter ownerCharacter, E_CATEGORY_TYPE category)
	{
		if (equipItem == null)
		{
			SetEmpty();
			return;
		}

		m_itemObject = equipItem;
		m_categoryType = category;

		ShowRecord(equipItem);
		SetMark(m_objEquipMark, ownerCharacter != null && equipItem.equipped == ownerCharacter.char_id);
		SetMark(m_objNewMark, false);
	}

	/// <summary>
	/// Lights the new mark while the local player's record shown here is still listed as new.
	/// </summary>
	public void UpdateNewMark()
	{
		bool bNew = false;
		MainGameManager mgr = MainGameManager.GetClass();

		if (mgr != null && m_itemObject != null)
		{
			if (m_itemObject is PbufEquipItem)
				bNew = mgr.ContainsNewEquipItem(m_nItemUid);
			else if (m_itemObject is PbufJewelItem)
				bNew = mgr.ContainsNewJewelItem(m_nItemUid);
			else if (m_itemObject is PbufSkillbook)
				bNew = mgr.ContainNewSkillBook(m_nItemUid);
			else if (m_itemObject is PbufConsumeItem)
				bNew = mgr.list_newConsumeItemTid.Contains(m_nItemTID);
		}

		SetMark(m_objNewMark, bNew);
	}

	public void SetVisibleSelectMark(bool bVisible)
	{
		SetMark(m_objSelectMark, bVisible);
	}

	/// <summary>
	/// Greys the slot out and stops taps while disabled.
	/// </summary>
	public void SetDisable(bool bDisable)
	{
		SetMark(m_objDisable, bDisable);

		if (m_btnSelect != null)
			m_btnSelect.SetActiveCollider(!bDisable);
	}

	public void SetDoubleExpMark(bool bVisible)
	{
		SetMark(m_objDoubleExpMark, bVisible);
	}

	void SetEmpty()
	{
		ResetView();

		m_itemObject = null;
		m_categoryType = E_CATEGORY_TYPE.NONE;
		m_nItemTID = 0;
		m_nItemUid = string.Empty;

		if (m_sprIcon != null)
			m_sprIcon.gameObject.SetActive(false);

		SetMark(m_objEmpty, true);
	}

	/// <summary>
	/// Clears every label and mark before a new item is shown.
	/// </summary>
	void ResetView()
	{
		if (m_labelLevel != null)
			m_labelLevel.text = string.Empty;

		if (m_labelCount != null)
			m_labelCount.text = string.Empty;

		SetMark(m_objEquipMark, false);
		SetMark(m_objNewMark, false);
		SetMark(m_objEmpty, false);
		SetGrade(-1);

		if (m_sprIcon != null)
			m_sprIcon.gameObject.SetActive(true);
	}

	/// <summary>
	/// Reads tid, uid, level or count from the record by its type and shows its table entry.
	/// </summary>
	void ShowRecord(object itemObject)
	{
		ResetView();

		PbufEquipItem equipItem = itemObject as PbufEquipItem;
		PbufJewelItem jewelItem = itemObject as PbufJewelItem;
		PbufConsumeItem consumeItem = itemObject as PbufConsumeItem;
		PbufSkillbook skillBook = itemObject as PbufSkillbook;

		if (equipItem != null)
		{
			m_nItemTID = equipItem.tid;
			m_nItemUid = equipItem.uid;
			ShowTableItem(E_CATEGORY_TYPE.EQUIP, equipItem.tid);

			if (m_labelLevel != null)
				m_labelLevel.text = string.Format("+{0}", equipItem.level);
		}
		else if (jewelItem != null)
		{
			m_nItemTID = jewelItem.tid;
			m_nItemUid = jewelItem.uid;
			ShowTableItem(E_CATEGORY_TYPE.JEWEL, jewelItem.tid);
		}
		else if (consumeItem != null)
		{
			m_nItemTID = consumeItem.tid;
			m_nItemUid = string.Empty;
			ShowTableItem(E_CATEGORY_TYPE.CONSUME_ITEM, consumeItem.tid);

			if (m_labelCount != null)
				m_labelCount.text = UtilityEx.SetCountComma(consumeItem.num);
		}
		else if (skillBook != null)
		{
			m_nItemTID = skillBook.tid;
			m_nItemUid = skillBook.uid;
			ShowTableItem(E_CATEGORY_TYPE.SKILLBOOK, skillBook.tid);
		}
	}

	/// <summary>
	/// Sets icon and grade background from the table entry of the category's item; an unknown tid
	/// leaves the icon hidden. The category names the protocol and tables use for one kind of item
	/// all lead to that kind's table.
	/// </summary>
	void ShowTableItem(E_CATEGORY_TYPE category, int itemTid)
	{
		GameDataManager data = GameDataManager.GetClass();
		int atlasId = 0;
		string iconName = string.Empty;
		int grade = -1;
		bool bFound = false;

		switch (category)
		{
			case E_CATEGORY_TYPE.EQUIP:
			{
				DTEquipItemInfo info = data.GetDTEquipItemInfo(itemTid);
				if (info != null)
				{
					bFound = true;
					atlasId = info.nResIdForItemIconAtlas;
					iconName = info.strIconName;
					grade = (int)info.m_grade;
				}
				break;
			}
			case E_CATEGORY_TYPE.JEWEL:
			{
				DTJewelInfo info = data.GetDTJewelInfo(itemTid);
				if (info != null)
				{
					bFound = true;
					atlasId = info.nResTIdForIconAtlas;
					iconName = info.strIconName;
					grade = (int)info.m_jewelGrade;
				}
				break;
			}
			case E_CATEGORY_TYPE.CONSUMEITEM:
			{
				DTConsumeItemInfo info = data.GetDTConsumeItemInfo(itemTid);
				if (info != null)
				{
					bFound = true;
					atlasId = info.nIconAtlasId;
					iconName = info.strIconName;
					grade = (int)info.m_grade;
				}
				break;
			}
			case E_CATEGORY_TYPE.SKILLBOOK:
			{
				DTSkillbookInfo info = data.GetDTSkillBookInfo(itemTid);
				if (info != null)
				{
					bFound = true;
					atlasId = info.itemIconAtlas;
					iconName = info.itemIconNameId;
					grade = (int)info.m_gradeType;
				}
				break;
			}
			case E_CATEGORY_TYPE.GOLD:
			{
				DTMoneyInfo info = data.GetDTMoneyInfo(itemTid);
				if (info != null)
				{
					bFound = true;
					atlasId = info.nIconAtlasId02;
					iconName = info.strIconName02;
				}
				break;
			}
			case E_CATEGORY_TYPE.TICKET:
			{
				DTTicketInfo info = data.GetDTTicketInfo(itemTid);
				if (info != null)
				{
					bFound = true;
					atlasId = info.nIconAtlasId02;
					iconName = info.strIconName02;
				}
				break;
			}
		}

		if (m_sprIcon != null)
		{
			m_sprIcon.gameObject.SetActive(bFound);
			if (bFound)
				UtilityEx.SetAtlasAndSpr(atlasId, m_sprIcon, iconName);
		}

		SetGrade(grade);
	}

	/// <summary>
	/// Shows only the background of the given grade; -1 hides them all.
	/// </summary>
	void SetGrade(int grade)
	{
		if (m_sprGradeBg == null)
			return;

		for (int i = 0; i < m_sprGradeBg.Length; ++i)
		{
			if (m_sprGradeBg[i] != null)
				m_sprGradeBg[i].gameObject.SetActive(i == grade);
		}
	}

	static void SetMark(GameObject mark, bool bVisible)
	{
		if (mark != null && mark.activeSelf != bVisible)
			mark.SetActive(bVisible);
	}
}
