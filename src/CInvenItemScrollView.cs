/*
 * Builds and shows one tab of the equipment inventory. It gathers the account's equipment items
 * that match this view's equip type, the controller's grade filter and its own-class toggle, puts
 * new items first, and binds them to the rows of a draggable panel. ResetData runs collect, sort
 * and view build in that order because the panel callbacks read m_listEquipItem by row index.
 * RefreshData can repeat the collect and sort before rebinding the rows, and tapping a bound slot
 * sends its item to the inventory base controller's info popup.
 */
using UnityEngine;
using System.Collections.Generic;
using the_nine_define;
using the_nine_messages_game_item;

public class CInvenItemScrollView : MonoBehaviour
{
	public int m_nIndex;
	public UIDraggablePanel2 m_draggablePanel;

	/// <summary>
	/// Filtered and sorted items; an item's position in this list is the index of the panel row
	/// that shows it.
	/// </summary>
	public List<PbufEquipItem> m_listEquipItem = new List<PbufEquipItem>();
	/// <summary>
	/// Supplies the own-class toggle and the grade filter read by SetItemItemList, so it must be
	/// assigned before any collect.
	/// </summary>
	public CInvenItemController m_invenItemController;
	public int m_nNowCount;

	/// <summary>
	/// Equip type filter: only items whose table type equals it are collected. It is set through
	/// SetLimits.
	/// </summary>
	public E_EQUIP_TYPE m_itemLimits;

	// Use this for initialization
	void Awake ()
	{
	
	}

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	public void ResetData()
	{
		SetItemItemList();
		Rearrange();
		InitViewData();
	}

	public void OnSelectItem(object value)
	{
		// The cast throws if the slot passes anything other than a PbufEquipItem.
		PbufEquipItem item = (PbufEquipItem)value;
		InvenBaseController.GetClass().ShowItemInfoPopupForInven(item);
	}
	void SetItemItemList()
	{
		// Cleared first so that repeated calls rebuild the list instead of appending to it.
		m_listEquipItem.Clear();
		
		MainGameManager theGameMgr = MainGameManager.GetClass();
		the_nine_messages_game.PbufCharacter thePbufCharacter = theGameMgr.GetSelectedCharacter();
		the_nine_messages_game.PbufAccountInven theAccountInven = theGameMgr.NetUserInfoMine.Inven;
		bool isOnlyMyType = m_invenItemController.isOnlyMyType;
		int nowClassifyGrade = m_invenItemController.m_NowClassifyGrade;
		
		for (int i=0; i < theAccountInven.inven_equip.Count; i++)
		{
			bool isCheckOk = false;
			DTEquipItemInfo equipInfo = GameDataManager.GetClass().GetDTEquipItemInfo(theAccountInven.inven_equip[i].tid);
			// Items without table data are skipped, so every collected item has table data, which
			// the sort comparers dereference.
			if(equipInfo == null)
				continue;
			
			// Items of any other equip type leave isCheckOk false and are dropped.
			if (m_itemLimits == equipInfo.m_equipType)
			{
				//전체 무기탭
				if (nowClassifyGrade == 0)
				{
					// With grade 0 (all grades) and isOnlyMyType true, only common items and
					// items of the selected character's class pass; with isOnlyMyType false every
					// item of this type passes.
					if (isOnlyMyType)
					{
						//나와 같은 케릭터 아이템만 일때
						if (equipInfo.m_classType != E_CHAR_JOB_TYPE.E_CHAR_JOB_TYPE_commonuse)
						{
							//나와 같은 케릭터 아이템 일때..
							if (equipInfo.m_classType == thePbufCharacter.class_type)
							{
								isCheckOk = true;
							}
						}
						else
						{
							//공용일때..포함
							isCheckOk = true;
						}
					}
					else
					{
						//다른 캐릭터 아이템도 포함일때.. 무조건 포함!
						isCheckOk = true;
					}
				}
				else {
					// A nonzero grade filter keeps only items of exactly that grade, and others
					// are skipped at once.
					if (equipInfo.m_grade == (E_ITEM_GRADE)nowClassifyGrade)
					{
						if (isOnlyMyType)
						{
							//나와 같은 케릭터 아이템만 일때
							if (equipInfo.m_classType == thePbufCharacter.class_type || equipInfo.m_classType == E_CHAR_JOB_TYPE.E_CHAR_JOB_TYPE_commonuse)
							{
								isCheckOk = true;
							}
						}
						else
						{
							//다른 캐릭터 아이템도 포함일때.. 무조건 포함!
							isCheckOk = true;
						}
					}
					else
					{
						continue;
					}
				}
			}

			if (isCheckOk)
			{
				m_listEquipItem.Add(theAccountInven.inven_equip[i]);
			}
		}
	}

	// 아이템 정렬
	public void Rearrange()
	{
		// 신규 새 등록
		List<PbufEquipItem> newItemList = new List<PbufEquipItem>();	// NEW
		List<PbufEquipItem> oldItemList = new List<PbufEquipItem>();	// OLD

		// NEW/ OLD 분리
		if (m_listEquipItem != null)
		{
			for (int i = 0; i < m_listEquipItem.Count; ++i)
			{
				// Split on whether the game manager still marks the uid as new, so that new items
				// can be listed ahead of the rest.
				if (MainGameManager.GetClass().ContainsNewEquipItem(m_listEquipItem[i].uid))
					newItemList.Add(m_listEquipItem[i]);
				else
					oldItemList.Add(m_listEquipItem[i]);
			}

			// 각각 정렬
			// 1. NEW
			newItemList.Sort(delegate (PbufEquipItem a, PbufEquipItem b)
			{
				// For example, grade 3 level 5 tid 10 and grade 3 level 5 tid 7 tie on grade and
				// level, so tid 7 sorts first.
				DTEquipItemInfo dtA = GameDataManager.GetClass().GetDTEquipItemInfo(a.tid);
				DTEquipItemInfo dtB = GameDataManager.GetClass().GetDTEquipItemInfo(b.tid);

				// 높은 등급순
				if (dtA.m_grade < dtB.m_grade)
					return 1;
				if (dtA.m_grade > dtB.m_grade)
					return -1;

				// 높은 레벨순
				if (a.level < b.level)
					return 1;
				if (a.level > b.level)
					return -1;

				// 번호 낮은 순
				if (a.tid < b.tid)
					return -1;
				if (a.tid > b.tid)
					return 1;
				return 0;
			});

			// OLD
			oldItemList.Sort(delegate (PbufEquipItem a, PbufEquipItem b)
			{
				// Same ordering as the new list, applied separately so that no old item ever comes
				// before a new one.
				DTEquipItemInfo dtA = GameDataManager.GetClass().GetDTEquipItemInfo(a.tid);
				DTEquipItemInfo dtB = GameDataManager.GetClass().GetDTEquipItemInfo(b.tid);

				// 높은 등급순
				if (dtA.m_grade < dtB.m_grade)
					return 1;
				if (dtA.m_grade > dtB.m_grade)
					return -1;

				// 높은 레벨순
				if (a.level < b.level)
					return 1;
				if (a.level > b.level)
					return -1;

				// 번호 낮은 순
				if (a.tid < b.tid)
					return -1;
				if (a.tid > b.tid)
					return 1;
				return 0;
			});

			// NEW, OLD 리스트 합
			for (int i = 0; i < oldItemList.Count; ++i)
				newItemList.Add(oldItemList[i]);
			// The field now points to a new list object, and a reference held elsewhere to the
			// previous list is not updated.
			m_listEquipItem = newItemList;
		}
	}

	void InitViewData()
	{
		// The row count comes from the maximum inventory slot count, not from the item count: with
		// 40 slots and 12 items, rows 12 to 39 are shown empty.
		m_draggablePanel.RemoveAll();
		m_draggablePanel.DisableSpring();

		//스크롤 인덱스 갯수는 아이템 인벤토리 슬롯 갯수
		m_draggablePanel.Init(MainGameManager.GetClass().GetMaxInvenSlotCount(),delegate( UIListItem item, int index) {

			CItemSlot theCharSlot =item.Target.GetComponent<CItemSlot>();

			if (index < m_listEquipItem.Count)
			{
				PbufEquipItem equipItem = m_listEquipItem [index];
				theCharSlot.SetItemID (equipItem, E_CATEGORY_TYPE.E_CATEGORY_TYPE_EQUIP, equipItem.isEquipItem());
				// Only filled slots get the selection handler here, while RefreshData assigns it
				// to every slot.
				theCharSlot.m_funcSelectWithInvenItemInfo = new DeleFuncObject (OnSelectItem);
			}
			else
			{
				//빈칸으로 둔다
				theCharSlot.SetItemID(null, E_CATEGORY_TYPE.E_CATEGORY_TYPE_EQUIP, false);
			}
		}, false);
	}

	public void RefreshData(bool needCollectItem)
	{
		if (needCollectItem)
		{
			SetItemItemList();
			Rearrange();

			// After recollecting, momentum is zeroed and the panel is moved back to its origin, so
			// the view starts at the first item of the new order.
			m_draggablePanel.currentMomentum = Vector3.zero;
			m_draggablePanel.MoveAbsolute(Vector3.zero);
		}

		// Rebinds rows with the same index rule as InitViewData: rows past the item count are
		// shown empty.
		m_draggablePanel.Refresh( delegate( UIListItem item, int index)
		{
			CItemSlot theCharSlot =item.Target.GetComponent<CItemSlot>();

			if ( index < m_listEquipItem.Count )
			{
				theCharSlot.SetItemID( m_listEquipItem[index], E_CATEGORY_TYPE.E_CATEGORY_TYPE_EQUIP, m_listEquipItem[index].isEquipItem() );
			} else
			{
				//빈칸으로 둔다
				theCharSlot.SetItemID(null, E_CATEGORY_TYPE.E_CATEGORY_TYPE_EQUIP, false);
			}

			theCharSlot.m_funcSelectWithInvenItemInfo = new DeleFuncObject(OnSelectItem);
		});
	}

	public void UpdateNewMark()
	{
		// Only rows in the panel's current list are touched, and rows without a CItemSlot are
		// skipped.
		foreach (UIListItem item in m_draggablePanel.mList)
		{
			CItemSlot theCharSlot = item.Target.GetComponent<CItemSlot>();
			if (theCharSlot != null)
				theCharSlot.UpdateNewMark();
		}
	}

	public void SetLimits(E_EQUIP_TYPE limits)
	{
		// Takes effect on the next ResetData or RefreshData(true), and the rows already shown are
		// not changed here.
		m_itemLimits = limits;
	}
}
