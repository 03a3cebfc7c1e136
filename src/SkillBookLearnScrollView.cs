/*
 * Builds the scrolling list of the player's unequipped skill books for one skill series and tracks
 * which entry shows a selection mark. ResetData clears the panel and rebuilds the list from
 * inventory, sorted by grade. Clicks are forwarded to the owning SkillBookLearn panel.
 * SkillBookLearn, in turn, calls CheckDisAble to clear the marks.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using the_nine_define;
using the_nine_messages_game;
using the_nine_messages_game_skillbook;

public class SkillBookLearnScrollView : MonoBehaviour
{
    public SkillBookLearn m_skillbookLearn;
    public UIDraggablePanel2 m_draggablePanel;

    private List<PbufSkillbook> m_listSkillBookItem = new List<PbufSkillbook>();
    private int skillTid;

    /// <summary>
    /// Uid of the last clicked book; cells whose data matches it are drawn with the mark when they
    /// are bound.
    /// </summary>
    string select_book_Uid = string.Empty;

    public void ResetData(int _skillTid)
    {
        skillTid = _skillTid;

        // Clearing the panel, the list and the selected uid first keeps earlier entries from being
        // carried into the new list.
        DelAllItem(); 
        SetItemItemList();
    }

    void DelAllItem()
    {
        select_book_Uid = string.Empty;
        m_draggablePanel.RemoveAll();
        m_listSkillBookItem.Clear();
    }

    /// <summary>
    /// Keeps inventory books whose table row belongs to skillTid's series and that are not
    /// equipped; books with no table row are skipped.
    /// </summary>
    void SetItemItemList()
    {
        PbufAccountInven inven = MainGameManager.GetClass().NetUserInfoMine.Inven;

        foreach (var info in inven.inven_skillbook)
        {
            var skillInfo = GameDataManager.GetClass().GetDTSkillBookInfo(info.tid);
            if (skillInfo != null)
            {
                if (skillInfo.seriesId == skillTid && info.equipped == false)
                {
                    m_listSkillBookItem.Add(info);
                }
            }
        }

        ArraySkillBook();

        InitViewData();
    }

    private void ArraySkillBook()
    {

        // Higher grade sorts first, then lower seriesId. For example, books of grade 5 and grade 3
        // come out as 5, then 3.
        m_listSkillBookItem.Sort(delegate (PbufSkillbook a, PbufSkillbook b)
        {
            DTSkillbookInfo a_info = GameDataManager.GetClass().GetDTSkillBookInfo(a.tid);
            DTSkillbookInfo b_info = GameDataManager.GetClass().GetDTSkillBookInfo(b.tid);

            if (a_info.m_gradeType < b_info.m_gradeType) return 1;
            if (a_info.m_gradeType > b_info.m_gradeType) return -1;

            if (a_info.seriesId > b_info.seriesId) return 1;
            if (a_info.seriesId < b_info.seriesId) return -1;

            return 0;
        });



    }    

    /// <summary>
    /// The panel is initialized only when there are entries. The bind callback maps each cell index
    /// to the sorted list. Either way, the learn panel's selection is reset at the end.
    /// </summary>
    void InitViewData()
    {
        if (m_listSkillBookItem.Count > 0)
        {
            m_draggablePanel.Init(m_listSkillBookItem.Count,
                (UIListItem item, int index) =>
                {
                    CItemSlot cItem = item.Target.GetComponent<CItemSlot>();

                    PbufSkillbook data = m_listSkillBookItem[index];
                    bool bSelect = (select_book_Uid == data.uid);

                    cItem.SetVisibleSelectMark(bSelect);

                    if (data != null)
                    {
                        cItem.SetItemID(m_listSkillBookItem[index], the_nine_define.E_CATEGORY_TYPE.SKILLBOOK);
                    }
                    else
                    {
                        cItem.SetItemID(m_listSkillBookItem[index], the_nine_define.E_CATEGORY_TYPE.EMPTY_SLOT);
                    }
                    

                    cItem.m_funcSelectWithInvenItemInfo = OnSelectBook;
                    cItem.m_funcSelectWithItemSlot = OnSelectMark;
                }
            );
        }

        m_skillbookLearn.SelectBookAblityInfo(null);
    }

    void OnSelectBook(object pSkillBook)
    {
        PbufSkillbook pSkill = (PbufSkillbook)pSkillBook;

        select_book_Uid = pSkill.uid;
        m_skillbookLearn.SelectBookPopupInfo(pSkill);
    }

    /// <summary>
    /// Clears every visible mark first so only the clicked slot stays marked.
    /// </summary>
    public void OnSelectMark(CItemSlot cItem)
    {
        CheckDisAble();
        cItem.SetVisibleSelectMark(true);
    }

    /// <summary>
    /// Walks the panel's cells and stops at the first one whose Index is past the list's end.
    /// </summary>
    public void CheckDisAble()
    {
        foreach (var cell in m_draggablePanel.mList)
        {
            if (cell.Index < m_listSkillBookItem.Count)
            {
                var item = cell.Target.GetComponent<CItemSlot>();
                item.SetVisibleSelectMark(false);
            }
            else
            {
                break; 
            }            
        }
    }
}
