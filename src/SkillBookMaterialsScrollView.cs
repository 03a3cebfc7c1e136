/*
 * Shows a SkillBookLevelUpController's registered sacrifice books as a fixed row of
 * MAX_SACRIFICE_SKILLBOOK_COUNT slots and pads unused positions with empty ones. ResetData
 * rebuilds the padded list and reinitialises the draggable panel, and tapping a slot hands its
 * book back to the controller.
 */
using UnityEngine;
using System.Collections.Generic;
using ProtoBuf;
using the_nine_define;
using the_nine_messages_game;
using the_nine_messages_result;
using the_nine_messages_game_skillbook;

public class SkillBookMaterialsScrollView : MonoBehaviour
{
	public UIDraggablePanel2 m_draggablePanel;

	public SkillBookLevelUpController m_levelupController;

	public List<the_nine_messages_game_skillbook.PbufSkillbook> m_listSkillBookItem = new List<the_nine_messages_game_skillbook.PbufSkillbook>();

	//내부 변수
	private List<the_nine_messages_game_skillbook.PbufSkillbook> m_listDummy = new List<the_nine_messages_game_skillbook.PbufSkillbook>();

	public void ResetData()
	{
		DelAllItem();
		SetItemItemList();
	}

	public void DelAllItem()
	{
		// The padded list must be emptied before refilling, or entries from the previous build
		// would stay ahead of the new ones.
		m_listDummy.Clear();
		m_draggablePanel.RemoveAll();
	}

	private void SetItemItemList()
	{
		// Assigns the controller's list itself, not a copy, so later registrations appear here
		// after the next ResetData.
		m_listSkillBookItem = m_levelupController.list_registerBookItem;
		
		for (int i = 0; i < GameDataManager.MAX_SACRIFICE_SKILLBOOK_COUNT; ++i)
		{
			if (i < m_listSkillBookItem.Count)
			{
				m_listDummy.Add(m_listSkillBookItem[i]);
			}
			else
			{
				// Example: with 3 registered books, entries 0 to 2 hold books and every later
				// entry is null.
				m_listDummy.Add(null);
				// 텅 빈 칸 보여주어야함 
			}
		}

		InitViewData();
	}


	private void InitViewData()
	{
		int nNum = GameDataManager.MAX_SACRIFICE_SKILLBOOK_COUNT;
		if (nNum > 0)
		{
            m_draggablePanel.Init(nNum,
            (UIListItem item, int index) =>
			{
				CItemSlot itemSlot = item.Target.GetComponent<CItemSlot>();

				itemSlot.m_funcSelectWithItemSlot = OnRegisterItem;

                //스킬북 빈 칸일때
                var skillBooks = m_listDummy[index];
                if (skillBooks != null)
                {
                    itemSlot.SetItemID(m_listDummy[index], the_nine_define.E_CATEGORY_TYPE.CATEGORY_SKILL_BOOK);

                }
                else
                {
                    // Null entries are set with CATEGORY_NONE so the slot draws as empty.
                    itemSlot.SetItemID(m_listDummy[index], the_nine_define.E_CATEGORY_TYPE.CATEGORY_NONE);

                }
			});
		}
	}

    public void OnRegisterItem(object value)
    {

        CItemSlot revItemSlot = (CItemSlot)value;
        the_nine_messages_game_skillbook.PbufSkillbook skillBook = (the_nine_messages_game_skillbook.PbufSkillbook)revItemSlot.m_itemObject;

        // Passing false for isCheckFinish means a book graded above the main book asks for
        // confirmation; no item slot is passed, so no mark is toggled here.
        m_levelupController.OnRegisterBook(skillBook, false, null);

    }
}
