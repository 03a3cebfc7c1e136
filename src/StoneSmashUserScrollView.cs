/*
 * Rank list view that fills a UIDraggablePanel2 with StoneSmashUserSlot rows from a list of rank
 * entries and highlights one row by its index. ResetData clears the panel, stores the list,
 * highlight index and count, and then reinitializes the panel with a per-row bind callback.
 */
using UnityEngine;
using System.Collections.Generic;

public class StoneSmashUserScrollView : MonoBehaviour
{
    public int my_idIndex;

    public UIDraggablePanel2 m_draggablePanel;
    public int nListCount;//전체 list 갯수


      public List<the_nine_messages_game_stone_smash.PbufStoneSmashRankListUnit> m_listUserInfoSlot = new List<the_nine_messages_game_stone_smash.PbufStoneSmashRankListUnit>();
  
    void Start()
    { 
        
    }
    public void ResetData(List<the_nine_messages_game_stone_smash.PbufStoneSmashRankListUnit> _list,int myId)
    {
        DelAllItem();

        m_listUserInfoSlot = _list;
        
        my_idIndex = myId;

        nListCount = _list.Count;

        InitViewData();
    }


    public void DelAllItem()
    {
        m_listUserInfoSlot.Clear();

        m_draggablePanel.RemoveAll();

        nListCount = 0;
    }

    private void InitViewData()
    {
        // An empty list leaves the panel cleared with no rows.
        if (nListCount > 0)
        {
            m_draggablePanel.Init(nListCount, (item, index) =>
            {
                StoneSmashUserSlot slot = item.Target.GetComponent<StoneSmashUserSlot>();

                slot.DataInit(m_listUserInfoSlot[index]);
                
                // Each bound row is explicitly selected or deselected, so only the row at
                // my_idIndex shows the highlight.
                if (index == my_idIndex)
                {
                    slot.Selected(true);
                }
                else
                {
                    slot.Selected(false);
                }            
            }, true);
        }
    }
   
} 
