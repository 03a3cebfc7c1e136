using System.Collections.Generic;
using UnityEngine;
using the_nine_messages_game_friend;

/// <summary>
/// One tab of the friends screen: lists the friends, recommended players, received requests or sent
/// requests (m_tabType) that MainGameManager holds, one FriendInfoSlot per row.
/// </summary>
public class FriendListScrollView : MonoBehaviour
{
	public E_FRIEND_TAP m_tabType = E_FRIEND_TAP.MY_FRIEND;
	// the panel on this object when unset
	public UIDraggablePanel2 m_draggablePanel;

	List<PbufFriend> m_listFriend = new List<PbufFriend>();
	List<PbufFriendInfo> m_listFriendInfo = new List<PbufFriendInfo>();

	void Awake()
	{
		if (m_draggablePanel == null)
			m_draggablePanel = GetComponent<UIDraggablePanel2>();
	}

	/// <summary>
	/// Rebuilds the rows from the current lists.
	/// </summary>
	public void ResetData()
	{
		DelAllItem();

		int nCount = 0;
		if (m_tabType == E_FRIEND_TAP.MY_FRIEND)
		{
			m_listFriend.AddRange(MainGameManager.GetClass().m_listFriendInfo);
			nCount = m_listFriend.Count;
		}
		else
		{
			if (m_tabType == E_FRIEND_TAP.RECOMMEND_FRIEND)
				m_listFriendInfo.AddRange(MainGameManager.GetClass().m_listRecommendFriendInfo);
			else if (m_tabType == E_FRIEND_TAP.ACCEPT_FRIEND)
				m_listFriendInfo.AddRange(MainGameManager.GetClass().m_listRequestFriendInfo);
			else if (m_tabType == E_FRIEND_TAP.REQUEST_FRIEND)
				m_listFriendInfo.AddRange(MainGameManager.GetClass().m_listMineRequestFriendInfo);

			nCount = m_listFriendInfo.Count;
		}

		Debug.Log("FriendListScrollView " + m_tabType + ": " + string.Join(", ", m_tabType == E_FRIEND_TAP.MY_FRIEND ? m_listFriend.ConvertAll(f => f.info.name) : m_listFriendInfo.ConvertAll(f => f.name)));
		if (nCount == 0)
			return;

		m_draggablePanel.Init(nCount, (item, index) =>
		{
			FriendInfoSlot slot = item.Target.GetComponent<FriendInfoSlot>();
			if (slot == null)
				return;

			if (m_tabType == E_FRIEND_TAP.MY_FRIEND)
			{
				PbufFriend friend = m_listFriend[index];
				slot.SetFriendData(friend.info);
				// The point buttons are live only while a point can still be sent or received.
				if (slot.btn_send != null)
					slot.SetSendBtnState(friend.send_point);
				if (slot.btn_accept != null)
					slot.SetAcceptBtnState(friend.receive_point);
			}
			else
			{
				slot.SetFriendData(m_listFriendInfo[index]);
			}
		});
	}

	public void DelAllItem()
	{
		m_listFriend.Clear();
		m_listFriendInfo.Clear();

		if (m_draggablePanel != null)
			m_draggablePanel.RemoveAll();
	}
}
