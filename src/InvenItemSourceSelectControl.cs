using UnityEngine;
using System.Collections.Generic;
using the_nine_define;
using the_nine_messages_game_item;

/// <summary>
/// Paged grid of material items to pick from (equipment for compose, jewels for sockets and the
/// jewel screens). The owner supplies the item list, optionally the items shown as unusable, and
/// gets the selection back after every tap.
/// </summary>
public class InvenItemSourceSelectControl : MonoBehaviour
{
	public CItemSlot[] m_slots;
	public CButton m_btnPrev;
	public CButton m_btnNext;
	public UILabel m_lblPage;
	public GameObject m_objEmpty;

	/// <summary>Category the slots show their items as: equipment unless the owner sets another.</summary>
	public E_CATEGORY_TYPE CategoryType { get; set; } = E_CATEGORY_TYPE.EQUIP;

	/// <summary>When set, the items from the disable collector are shown greyed out and cannot be picked.</summary>
	public bool Use_Disable_Filter { get; set; }

	/// <summary>
	/// Check mode: a tap checks the item (replacing the one checked before) and a second tap
	/// unchecks it. Without it every tap reports the tapped item alone.
	/// </summary>
	public bool ItemCheckMode { get; set; }

	/// <summary>
	/// Decides the select mark of each item when set; otherwise the checked items are marked.
	/// </summary>
	public System.Func<object, bool> SelectItemCheckFunc { get; set; }

	System.Action<List<object>> m_selectListener;
	System.Func<List<object>> m_collectSourceItem;
	System.Func<List<object>> m_collectDisableItem;

	List<object> m_sourceItemList = new List<object>();
	List<object> m_disableItemList = new List<object>();
	List<object> m_selectItemList = new List<object>();

	int m_nNowPage = 1;
	bool m_bInit = false;

	public void Init()
	{
		if (m_bInit)
			return;

		m_bInit = true;

		if (m_slots != null)
		{
			for (int i = 0; i < m_slots.Length; ++i)
			{
				if (m_slots[i] != null)
					m_slots[i].m_funcSelectWithItemSlot = OnSelectSlot;
			}
		}

		if (m_btnPrev != null)
			m_btnPrev.m_btnFun = OnBtnPrev;

		if (m_btnNext != null)
			m_btnNext.m_btnFun = OnBtnNext;
	}

	public void Init(System.Action<List<object>> selectListener, System.Func<List<object>> collectSourceItem)
	{
		Init();
		SetListener(selectListener, collectSourceItem, null);
	}

	public void SetListener(System.Action<List<object>> selectListener, System.Func<List<object>> collectSourceItem, System.Func<List<object>> collectDisableItem)
	{
		m_selectListener = selectListener;
		m_collectSourceItem = collectSourceItem;
		m_collectDisableItem = collectDisableItem;
	}

	/// <summary>
	/// Collects the items again and shows the given page (1 is the first; out of range is
	/// clamped). Checked items that are no longer listed are dropped.
	/// </summary>
	public void CollectSourceItems(int nPage)
	{
		m_sourceItemList = m_collectSourceItem != null ? m_collectSourceItem() : new List<object>();

		m_disableItemList.Clear();
		if (Use_Disable_Filter && m_collectDisableItem != null)
			m_disableItemList = m_collectDisableItem();

		m_selectItemList.RemoveAll(item => !m_sourceItemList.Contains(item));

		ShowPage(nPage);
	}

	int GetSlotCount()
	{
		return m_slots != null && m_slots.Length > 0 ? m_slots.Length : 1;
	}

	int GetMaxPage()
	{
		int slotCount = GetSlotCount();
		return Mathf.Max(1, (m_sourceItemList.Count + slotCount - 1) / slotCount);
	}

	void ShowPage(int nPage)
	{
		m_nNowPage = Mathf.Clamp(nPage, 1, GetMaxPage());

		if (m_lblPage != null)
			m_lblPage.text = string.Format("{0}/{1}", m_nNowPage, GetMaxPage());

		if (m_objEmpty != null)
			m_objEmpty.SetActive(m_sourceItemList.Count == 0);

		if (m_slots == null)
			return;

		int start = (m_nNowPage - 1) * GetSlotCount();
		for (int i = 0; i < m_slots.Length; ++i)
		{
			CItemSlot slot = m_slots[i];
			if (slot == null)
				continue;

			int index = start + i;
			if (index < m_sourceItemList.Count)
			{
				object item = m_sourceItemList[index];
				slot.SetItemID(item, CategoryType, IsEquipped(item));
				slot.SetDisable(m_disableItemList.Contains(item));
			}
			else
			{
				slot.SetItemID(null, CategoryType, false);
				slot.SetDisable(false);
			}
		}

		UpdateSelectMark();
	}

	void UpdateSelectMark()
	{
		if (m_slots == null)
			return;

		for (int i = 0; i < m_slots.Length; ++i)
		{
			CItemSlot slot = m_slots[i];
			if (slot == null)
				continue;

			bool bSelect = false;
			if (slot.m_itemObject != null)
			{
				if (SelectItemCheckFunc != null)
					bSelect = SelectItemCheckFunc(slot.m_itemObject);
				else
					bSelect = m_selectItemList.Contains(slot.m_itemObject);
			}

			slot.SetVisibleSelectMark(bSelect);
		}
	}

	void OnSelectSlot(CItemSlot slot)
	{
		object item = slot.m_itemObject;
		if (item == null || m_disableItemList.Contains(item))
			return;

		if (ItemCheckMode)
		{
			bool bChecked = m_selectItemList.Contains(item);
			m_selectItemList.Clear();
			if (!bChecked)
				m_selectItemList.Add(item);
		}
		else
		{
			m_selectItemList.Clear();
			m_selectItemList.Add(item);
		}

		if (m_selectListener != null)
			m_selectListener(new List<object>(m_selectItemList));

		// In plain mode the tap is only reported; nothing stays checked.
		if (!ItemCheckMode)
			m_selectItemList.Clear();

		UpdateSelectMark();
	}

	void OnBtnPrev()
	{
		ShowPage(m_nNowPage - 1);
	}

	void OnBtnNext()
	{
		ShowPage(m_nNowPage + 1);
	}

	static bool IsEquipped(object item)
	{
		PbufEquipItem equipItem = item as PbufEquipItem;
		if (equipItem != null)
			return equipItem.isEquipItem();

		PbufJewelItem jewelItem = item as PbufJewelItem;
		if (jewelItem != null)
			return !string.IsNullOrEmpty(jewelItem.equip_uid);

		return false;
	}
}
