/*
 * Builds the skill book inventory grid from the account's skill book list in one of two modes: a
 * browsing view filtered by class and grade, or a register mode that lists books that can be fed
 * to the level-up controller. ResetData empties the panel and lists, then SetItemItemList filters
 * the inventory. ReArrangeList then puts new books ahead of old ones by grade, an optional series
 * sort follows, and the list is padded with nulls. InitViewData hands that list to the draggable
 * panel, whose per-item callback fills each slot. Register-mode slots are collected so their
 * select marks can be updated later by uid.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Fun;
using the_nine_messages_result;
using the_nine_messages_game;
using the_nine_messages_game_skillbook;
using the_nine_define;

public class SkillBookInvenScrollView : MonoBehaviour
{
	/// <summary>
	/// Chooses between the two filters in SetItemItemList and between the two slot setups in
	/// InitViewData.
	/// </summary>
	public bool isRegisterMode = false;
	/// <summary>
	/// After a rebuild this holds the filtered, sorted books followed by null entries that pad it
	/// to the maximum slot count.
	/// </summary>
	public List<PbufSkillbook> m_listSkillBookItem = new List<PbufSkillbook>(); // 현재 아이템 리스트
	public SkillBookLevelUpController m_levelupController;

    //스크롤뷰
    public UIDraggablePanel2 m_draggablePanel;
	
	/// <summary>
	/// Number of real books in the rebuilt list, not counting the null padding.
	/// </summary>
	public int m_nNowCount = 0;
    /// <summary>
    /// Class type of the selected character, captured in SetItemItemList and compared in the slot
    /// callback to disable books of another job type.
    /// </summary>
    private int selectCharacterId;
    /// <summary>
    /// Slots touched in register mode, filled by the slot callback and OnRegisterItem, and emptied
    /// by DelAllItem.
    /// </summary>
    public List<CItemSlot> m_listCItemForAutoRegister = new List<CItemSlot>();
    // Use this for initialization
    void Start()
    {
        
    }

    /// <summary>
    /// Hides the select mark on every collected slot whose uid matches. If no slot matches, nothing
    /// changes.
    /// </summary>
    public void ClearMarkingOneSlot(string book_uid)
    {
        for (int i = 0; i < this.m_listCItemForAutoRegister.Count; i++)
        {
            if (this.m_listCItemForAutoRegister[i].m_nItemUid == book_uid)
            {
                this.m_listCItemForAutoRegister[i].SetVisibleSelectMark(false);
            }
        }
    }

	/// <summary>
	/// Drops all registered items from the controller first, so the rebuilt slots show no select
	/// marks.
	/// </summary>
	public void ClearMarkingItemSlot()
	{
		m_levelupController.RemoveRegisterItem();
		ResetData();
	}

    /// <summary>
    /// Each book is registered with the flag set to true. Then every collected slot asks the
    /// controller for its uid, so slots for books outside listBook also reflect the controller's
    /// current state.
    /// </summary>
    public void CheckMarkingForAutoRegister(List<PbufSkillbook> listBook)
    {
        // 자동 선택 업그레이드 아이템 리스트를 세팅하고

        for (int i = 0; i < listBook.Count; i++)
        {
            m_levelupController.OnRegisterBook(listBook[i], true);
        }

        // 자동 선택된 아이템을 표시 한다.
        for (int i = 0; i < this.m_listCItemForAutoRegister.Count; i++)
        {
            bool isRegister = m_levelupController.CheckThisItemRegistered(this.m_listCItemForAutoRegister[i].m_nItemUid);
            this.m_listCItemForAutoRegister[i].SetVisibleSelectMark(isRegister);
        }
    }


    /// <summary>
    /// The order matters: without DelAllItem first, the rebuilt books and collected slots would be
    /// added on top of the old ones.
    /// </summary>
    public void ResetData()
	{		
		//기존 리스트 다 삭제
		DelAllItem();
		
		//다시...
		SetItemItemList();
	}

    //모두 삭제
    public void DelAllItem()
    {
        // Clears scroll momentum and moves the panel back to the origin before its items are
        // removed.
        m_draggablePanel.currentMomentum = Vector3.zero;
        m_draggablePanel.MoveAbsolute(Vector3.zero);
        m_draggablePanel.RemoveAll();

        this.m_listCItemForAutoRegister.Clear();
        m_listSkillBookItem.Clear();
        m_nNowCount = 0;
    }

    //받은 아이템 정보로 인벤 리스트 만들기
    private void SetItemItemList()
    {
        // In browsing mode, books that ContainNewSkillBook reports as new go into listNewBook so
        // they come first. In register mode every accepted book goes into listNewBook.
        List<PbufSkillbook> listNewBook = new List<PbufSkillbook>();
        List<PbufSkillbook> listOldBook = new List<PbufSkillbook>();

        PbufCharacter pSelectCharacter = MainGameManager.GetClass().GetSelectedCharacter();

        PbufAccountInven inven = MainGameManager.GetClass().NetUserInfoMine.Inven;

        // 같은 시리즈 보기에서
        bool isOnlySeriesType = SKillBookInvenController.s_instance.isSeriesType;

        // myType 보기에서
        bool isOnlyMyType = SKillBookInvenController.s_instance.isOnlyMyType;
        bool isMyTypeforLvupMode = this.m_levelupController.isOnlyMyType;
        // A value of 0 means no grade filter. Otherwise it must equal m_gradeType cast to int.
        int nowClassifyGrade = SKillBookInvenController.s_instance.m_nowClassifyGrade;

        this.selectCharacterId = (int)pSelectCharacter.class_type;

        foreach (PbufSkillbook itemInfo in inven.inven_skillbook)
        {
            bool isValidItem = false;   //유효한 아이템인지 판단 필요

            //아이템 테이블에 있는지 비교
            DTSkillbookInfo itemData = GameDataManager.GetClass().GetDTSkillBookInfo(itemInfo.tid);
            // Books whose tid has no table entry are skipped in every mode.
            if (itemData != null)
            {
                isValidItem = true;
            }

            if (isValidItem)
            {
                if (this.isRegisterMode)
                {
                    // Equipped books and the main register item itself are left out.
                    // mainRegisterItem is read here, so it must be set before a rebuild in
                    // register mode.
                    if (!itemInfo.equipped && m_levelupController.mainRegisterItem.uid != itemInfo.uid)  //장착중이 아니면서, 재료에 오른 것이 아운고 해야함
                    {
                        // When the controller's isOnlyMyType is false, only books of the selected
                        // character's class are listed. When it is true, books of any class pass.
                        if (false == isMyTypeforLvupMode)
                        {
                            if (itemData.m_classType == pSelectCharacter.class_type)
                                listNewBook.Add(itemInfo);
                        }
                        else
                            listNewBook.Add(itemInfo);
                    }
                }
                else
                {
                    // The same logic applies in browsing mode: false keeps only class-matching
                    // books, and true lets every class through before the grade filter.
                    if (false == isOnlyMyType) // 전체 보기 
                    {
                        if (itemData.m_classType == pSelectCharacter.class_type) // 내 캐릭 1차 전직 타입에 속한 진법서 인가?
                        {
                            if (nowClassifyGrade != 0)
                            {
                                if (nowClassifyGrade == (int)itemData.m_gradeType)
                                {
                                    if (MainGameManager.GetClass().ContainNewSkillBook(itemInfo.uid))
                                        listNewBook.Add(itemInfo);
                                    else
                                        listOldBook.Add(itemInfo);
                                }
                            }
                            else
                            {
                                if (MainGameManager.GetClass().ContainNewSkillBook(itemInfo.uid))
                                    listNewBook.Add(itemInfo);
                                else
                                    listOldBook.Add(itemInfo);
                            }
                        }
                    }
                    else // myType만 보기
                    {
                        if (nowClassifyGrade != 0)
                        {
                            if (nowClassifyGrade == (int)itemData.m_gradeType)
                            {
                                if (MainGameManager.GetClass().ContainNewSkillBook(itemInfo.uid))
                                    listNewBook.Add(itemInfo);
                                else
                                    listOldBook.Add(itemInfo);
                            }
                        }
                        else
                        {
                            if (MainGameManager.GetClass().ContainNewSkillBook(itemInfo.uid))
                                listNewBook.Add(itemInfo);
                            else
                                listOldBook.Add(itemInfo);
                        }
                    }
                }
            }
        }

        // order is true only in browsing mode. For grades 3, 1, 2, browsing gives 3, 2, 1 and
        // register mode gives 1, 2, 3, with new books always ahead of old.
        this.m_listSkillBookItem = ReArrangeList(listNewBook, listOldBook, this.isRegisterMode == false);
        // The series sort reorders the whole combined list, so the new-before-old grouping does
        // not survive it.
        if (isOnlySeriesType == true && false == isRegisterMode)
            m_listSkillBookItem = OnlySameSeriesList(m_listSkillBookItem); // 리스트 다시 정렬 : 같은 시리즈끼리 묶는다.

        this.m_nNowCount = m_listSkillBookItem.Count;

        SKillBookInvenController.s_instance.UpdateInvenBookCount();
        
        // Pads the list with nulls so empty slots are drawn. For example, 7 books with a maximum
        // of 20 gives 13 nulls. If there are already more books than the maximum, nothing is added
        // or removed.
        for(int i=m_listSkillBookItem.Count; i<MainGameManager.GetClass().GetMaxSkillBookSlotCount(); i++)
        {
            m_listSkillBookItem.Add(null);
        }

        //스크롤뷰에 데이터 넘기기
        InitViewData();
    }

    /// <summary>
    /// Sorts in place by ascending seriesId, and within a series by higher grade first. Series 2
    /// grade 1, series 1 grade 2, and series 1 grade 3 end up ordered as series 1 grade 3, series 1
    /// grade 2, series 2 grade 1. The same list instance is returned.
    /// </summary>
    private List<PbufSkillbook> OnlySameSeriesList(List<PbufSkillbook> list)
    {
        list.Sort((PbufSkillbook a, PbufSkillbook b) =>
        {

            DTSkillbookInfo aInfo = GameDataManager.GetClass().GetDTSkillBookInfo(a.tid);
            DTSkillbookInfo bInfo = GameDataManager.GetClass().GetDTSkillBookInfo(b.tid);

            if (aInfo.seriesId > bInfo.seriesId)
            {
                return 1;
            }
            else if (aInfo.seriesId < bInfo.seriesId)
            {
                return -1;
            }
            else
            {
                return bInfo.m_gradeType.CompareTo(aInfo.m_gradeType);
            }
        });

        return list;
    }

    /// <summary>
    /// Sorts both lists in place by grade, descending when order is true, and then appends oldList
    /// to newList. Because List.Sort is unstable, books of equal grade keep no guaranteed relative
    /// order.
    /// </summary>
    private List<PbufSkillbook> ReArrangeList(List<PbufSkillbook> newList, List<PbufSkillbook> oldList, bool order)
    {
        newList.Sort((PbufSkillbook a, PbufSkillbook b) =>
        {
            DTSkillbookInfo aInfo = GameDataManager.GetClass().GetDTSkillBookInfo(a.tid);
            DTSkillbookInfo bInfo = GameDataManager.GetClass().GetDTSkillBookInfo(b.tid);

            if (order)
            {
                if (aInfo.m_gradeType < bInfo.m_gradeType)
                {
                    return 1;
                }
                else if (aInfo.m_gradeType > bInfo.m_gradeType)
                {
                    return -1;
                }
                else
                {
                    return 0;
                }
            }
            else
            {
                if (aInfo.m_gradeType > bInfo.m_gradeType)
                {
                    return 1;
                }
                else if (aInfo.m_gradeType < bInfo.m_gradeType)
                {
                    return -1;
                }
                else
                {
                    return 0;
                }
            }
        });

        oldList.Sort((PbufSkillbook a, PbufSkillbook b) =>
        {
            DTSkillbookInfo aInfo = GameDataManager.GetClass().GetDTSkillBookInfo(a.tid);
            DTSkillbookInfo bInfo = GameDataManager.GetClass().GetDTSkillBookInfo(b.tid);

            if (order)
            {
                if (aInfo.m_gradeType < bInfo.m_gradeType)
                {
                    return 1;
                }
                else if (aInfo.m_gradeType > bInfo.m_gradeType)
                {
                    return -1;
                }
                else
                {
                    return 0;
                }
            }
            else
            {
                if (aInfo.m_gradeType > bInfo.m_gradeType)
                {
                    return 1;
                }
                else if (aInfo.m_gradeType < bInfo.m_gradeType)
                {
                    return -1;
                }
                else
                {
                    return 0;
                }
            }
        });



        for (int i = 0; i < oldList.Count; i++)
        {
            newList.Add(oldList[i]);
        }

        return newList;
    }

	private void InitViewData()
	{		
		// The count includes the null padding. If it is 0, Init is not called and the panel stays
		// as empty as DelAllItem left it.
		int maxItemCount = m_listSkillBookItem.Count;

		if(0 < maxItemCount)
		{
			//스크롤뷰에 갯수 넘기기
			m_draggablePanel.Init(maxItemCount, (item, index)=>
			{				
				//아이템 만들기
				CItemSlot slot = item.Target.GetComponent<CItemSlot>();

				PbufSkillbook skillbook = m_listSkillBookItem[index];
				// Every callback starts the slot with no mark and enabled, and then applies the
				// settings for its mode.
				slot.SetVisibleSelectMark(false);
				slot.SetDisable(false);

				if (skillbook != null)
				{					
					slot.SetItemID(m_listSkillBookItem[index], E_CATEGORY_TYPE.SKILLBOOK, false);
				}
				else
				{
					// Padding entries get an empty slot with the NONE category.
					slot.SetItemID(null, E_CATEGORY_TYPE.NONE);
				}

                if (this.isRegisterMode)
                {
                    // Only slots whose tid resolves to a table entry get the double-exp mark, the
                    // select state and a place in the collected list. The double-exp mark is shown
                    // when the book's skill tid equals the main register item's skill tid.
                    DTSkillbookInfo firstSkillInfo = GameDataManager.GetClass().GetDTSkillBookInfo(m_levelupController.mainRegisterItem.tid);
                    DTSkillbookInfo iteratingSkillInfo = GameDataManager.GetClass().GetDTSkillBookInfo(slot.m_nItemTID);
                    if (iteratingSkillInfo != null)
                    {
                        if (firstSkillInfo.GetSkillTid() == iteratingSkillInfo.GetSkillTid())
                        {
                            slot.SetDoubleExpMark(true);
                        }
                        else
                        {
                            slot.SetDoubleExpMark(false);
                        }

                        bool isRegister = m_levelupController.CheckThisItemRegistered(skillbook.uid);
                        slot.SetVisibleSelectMark(isRegister);

                        this.m_listCItemForAutoRegister.Add(slot);
                    }

                    // The register handler is set on every slot, including empty ones.
                    slot.m_funcSelectWithItemSlot = this.OnRegisterItem;
                }
                else
                {
                    if (null != skillbook)
                    {
                        // A browsing slot is disabled when the book's job type, cast to int,
                        // differs from the selected character's class type.
                        E_CHAR_JOB_TYPE jobType = GameDataManager.GetClass().GetSkillBookJobType(skillbook.tid);
                        bool disable = (this.selectCharacterId != (int)jobType);
                        slot.SetDisable(disable);
                    }
                    slot.m_funcSelectWithInvenItemInfo = OnSelectItem;
                }//슬롯 데이터 연결
			}, true);
		}
	}

	public void OnSelectItem(object value)
	{
		// The value is cast directly, so anything other than a PbufSkillbook throws.
		PbufSkillbook itemInfo = (PbufSkillbook)value;
		
		// SKillBookInvenController 아이템 셀렉 팝업을 표시 한다.
		SKillBookInvenController.s_instance.ShowSkillBookItemInfoPopup(itemInfo);
	}

	/// <summary>
	/// Passes both the book and its slot to the controller. The slot is then added to the collected
	/// list only once, so later mark updates reach it.
	/// </summary>
	public void OnRegisterItem(object value)
	{        
        CItemSlot sloto = (CItemSlot)value;
        PbufSkillbook itemInfo = (PbufSkillbook)sloto.m_itemObject;

        m_levelupController.OnRegisterBook(itemInfo, false, sloto);

        if (this.m_listCItemForAutoRegister.Contains(sloto) == false)
        {
            this.m_listCItemForAutoRegister.Add(sloto);
        }
	}

	void RecvUpgradeSkillBook(RequestIFun reqIFun) 
	{
		// Returns early when the reply carries no payload. Otherwise the result is cast with as
		// and logged.
		if(reqIFun.m_objRecv == null)
		{
			return;
		}

		ResSellSkillbook echo = reqIFun.m_objRecv as ResSellSkillbook;

		FunDebug.Log("Received an echo message: {0}", echo.result);
		
		if (echo.result == E_PROTO_RESULT.RESULT_SUCCESS) 
		{			
		}
		else if(echo.result == E_PROTO_RESULT.RESULT_ALREADY_BOUGHT) // 이미 구매 하였음
		{
		}
	}
}
