/*
 * Fills a reusable draggable list with friends or recommended players that can be picked for a
 * party. slot_type chooses the source: NORMAL reads the player's friend list, RECOMAND the
 * recommendation list, and each filtered result lives in its own list because the two hold
 * different message types. ResetData either rebuilds the lists from MainGameManager or reuses what
 * is already built, and InitViewData binds each visible row to an entry by index. Picks on a row
 * go to the owning PartyComposeBase, which also decides which rows show a selection mark.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

using the_nine_messages_game_friend;

public class PartyMemberScrollView : MonoBehaviour {

    public enum E_FRIEND_SLOT_TYPE
    {
        NORMAL,
        RECOMAND,
        ACCEPT,
        REQUEST,
    };

    /// <summary>
    /// Number of rows to bind; set by SetItemItemList and read by ResetData and InitViewData.
    /// </summary>
    private int nListCount;
    private List<PbufFriend> list_friendInfo = new List<PbufFriend>();
    private List<PbufFriendInfo> list_friendInfoInfo = new List<PbufFriendInfo>();
    public PartyComposeBase m_partyComposeBase;
    public E_FRIEND_SLOT_TYPE slot_type;
    public UIDraggablePanel2 m_draggablePanel;


    public void ResetData()
    {
        // An empty panel triggers a full rebuild; otherwise the built lists are reused, and with
        // zero entries the no-friend message shows and the compose tab switches to index 1 for
        // NORMAL or index 2 for other types.
        if (m_draggablePanel.mList.Count == 0)
        {
            DelAllItem();
            SetItemItemList();
        }
        else
        {
            if (slot_type == E_FRIEND_SLOT_TYPE.NORMAL)
            {
                if (nListCount == 0)
                {
                    m_partyComposeBase.NoFriendMsg(true);
                    m_partyComposeBase.m_radioTab.SetSelectIndex(1);
                }
                else
                {
                    InitViewData();
                }
            }
            else
            {

                if (nListCount == 0)
                {
                    m_partyComposeBase.NoFriendMsg(true);
                    m_partyComposeBase.m_radioTab.SetSelectIndex(2);
                }
                else
                {
                    InitViewData();
                }
            }
        }
    }

    public void DelAllItem()
    {
        // Clears both lists and the panel's rows together so indexes in the bind callback never
        // point past rebuilt data.
        list_friendInfoInfo.Clear();
        list_friendInfo.Clear();

        m_draggablePanel.RemoveAll();
    }

    private void SetItemItemList()
    {
        if (slot_type == E_FRIEND_SLOT_TYPE.NORMAL)
        {
            // Friends whose assist_time, in Unix seconds converted to local time, is still in the
            // future are left out, e.g. a time one hour ahead excludes that friend until then.
            long nowTime = DateTime.Now.Ticks;

            for (int i = 0; i < MainGameManager.GetClass().m_listFriendInfo.Count; ++i)
            {
                long dTime = MainGameManager.GetClass().m_listFriendInfo[i].assist_time;
                DateTime date = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(dTime).ToLocalTime();
                long d = date.Ticks;

                if (d < nowTime)
                {
                    list_friendInfo.Add(MainGameManager.GetClass().m_listFriendInfo[i]);
                }
            }

            nListCount = list_friendInfo.Count;
            if (nListCount == 0)
            {
                m_partyComposeBase.NoFriendMsg(true);
            }
            
        }
        else if (slot_type == E_FRIEND_SLOT_TYPE.RECOMAND)
        {
            List<PbufFriendInfo> recommandList = MainGameManager.GetClass().m_listRecommendFriendInfo;
            nListCount = recommandList.Count;


            for (int i = 0; i < recommandList.Count; ++i)
            {

                // Only the first GetMaxFriendRecommendCount entries are considered and current
                // friends are skipped; with a limit of 10 and 15 recommendations, two of the first
                // 10 already friends, 8 rows remain.
                if (i < MainGameManager.GetClass().GetMaxFriendRecommendCount() &&
                     !MainGameManager.GetClass().CheckWeAreFriend(recommandList[i].account_uid))
                {
                    list_friendInfoInfo.Add(recommandList[i]);
                }
            }

            // Replaces the raw count taken above so the row count matches the filtered list.
            nListCount = list_friendInfoInfo.Count;
        }


        // Runs for every slot type; InitViewData binds nothing when the count is zero.
        InitViewData();
    }




    private void InitViewData()
    {

        if (nListCount > 0)
        {
            // The callback maps a row index straight into list_friendInfo for NORMAL or
            // list_friendInfoInfo otherwise, so those lists must not change while the panel shows
            // nListCount rows.
            m_draggablePanel.Init(nListCount, (item, index) =>
            {
                MemberInfoSlot slot = item.Target.GetComponent<MemberInfoSlot>();
                if (slot != null)
                {
                    bool check = false;

                    if (slot_type == E_FRIEND_SLOT_TYPE.NORMAL)
                    {
                        slot.SetMember(list_friendInfo[index].info);
                        // Rows for members already chosen in PartyComposeBase get their selection
                        // mark, which keeps marks right when rows are rebound while scrolling.
                        check = m_partyComposeBase.isCheckFriendUid(list_friendInfo[index].uid);
                    }
                    else
                    {
                        slot.SetMember(list_friendInfoInfo[index]);
                        check =  m_partyComposeBase.isCheckFriendUid(list_friendInfoInfo[index].account_uid);
                    }

                    slot.SetSelectMark(check);

                    slot.m_funSelectWithSlot = OnSelectSlot;
                    slot.m_funcSelectWithInvenItemInfo = OnSelectMember;
                }
            }, dontReset: true);

            m_draggablePanel.ResetPosition();
        }
    }



    // 셀렉트 인포 slot 정보 클릭 시 실행되는 함수
    private void OnSelectMember(object value)
    {
        // value is cast to PbufFriendInfo; the coroutine runs on this component, so Unity stops it
        // if this object is deactivated before it finishes.
        PbufFriendInfo info = (PbufFriendInfo) value;

        StartCoroutine(m_partyComposeBase.AddSelectFriendList(info));
    }

    // friendList의 slot을 셀렉트해두는 함수
    private void OnSelectSlot(MemberInfoSlot slot)
    {
        m_partyComposeBase.AddMemberSlot(slot);
    }
}
