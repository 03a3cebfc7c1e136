using System.Collections.Generic;
using UnityEngine;
using the_nine_messages_game;
using the_nine_messages_game_friend;

/// <summary>
/// Friend lists as the server last sent them, their new marks, and the mail and guild marks.
/// </summary>
public partial class MainGameManager : MonoBehaviour
{
	public List<PbufFriend> m_listFriendInfo = new List<PbufFriend>();
	// Requests other users sent to this user, waiting for an answer.
	public List<PbufFriendInfo> m_listRequestFriendInfo = new List<PbufFriendInfo>();
	// Requests this user sent, waiting for the other side.
	public List<PbufFriendInfo> m_listMineRequestFriendInfo = new List<PbufFriendInfo>();
	public List<PbufFriendInfo> m_listRecommendFriendInfo = new List<PbufFriendInfo>();

	// The friend or guild member whose details are shown.
	public PbufOtherCharacterInfo pbufFriendCharacter = null;

	// Friends who sent a point not yet received, and the marks for them and for new requests.
	public bool b_newFriendPoint = false;
	public int b_newFriendPointCount = 0;
	public bool b_newAcceptFriend = false;

	// Someone waits for the guild master to answer a join request.
	public bool bNewGuildAwaiter = false;

	// Friends limits: slots, waiting requests each way, recommendations shown, removals a day.
	public int GetMaxFriendSlotCount()
	{
		return 30;
	}

	public int GetMaxFriendAcceptCount()
	{
		return 30;
	}

	public int GetMaxFriendRequestCount()
	{
		return 30;
	}

	public int GetMaxFriendRecommendCount()
	{
		return 10;
	}

	public int GetMaxRemoveFriendCount()
	{
		return 5;
	}

	public bool isAlreadyFreind(string uid)
	{
		return m_listFriendInfo.Exists((PbufFriend friend) => friend.uid == uid);
	}

	/// <summary>
	/// Same test as isAlreadyFreind, for an account uid from a recommendation or party list.
	/// </summary>
	public bool CheckWeAreFriend(string accountUid)
	{
		return isAlreadyFreind(accountUid);
	}

	/// <summary>
	/// Puts the server's new copy of a friend in place of the old one; an unknown friend is added.
	/// </summary>
	public void ReplaceFriend(PbufFriend friend)
	{
		if (friend == null)
			return;

		int nIndex = m_listFriendInfo.FindIndex((PbufFriend f) => f.uid == friend.uid);
		if (nIndex != -1)
			m_listFriendInfo[nIndex] = friend;
		else
			m_listFriendInfo.Add(friend);
	}

	public void RemoveFriendUid(string uid)
	{
		m_listFriendInfo.RemoveAll((PbufFriend friend) => friend.uid == uid);
	}

	/// <summary>
	/// Drops an answered request from the requests this user received.
	/// </summary>
	public void RemoveAcceptFriendUid(string uid)
	{
		m_listRequestFriendInfo.RemoveAll((PbufFriendInfo info) => info.account_uid == uid);
		b_newAcceptFriend = m_listRequestFriendInfo.Count > 0;
	}

	/// <summary>
	/// Drops a cancelled request from the requests this user sent.
	/// </summary>
	public void RemoveRequestFriendUid(string uid)
	{
		m_listMineRequestFriendInfo.RemoveAll((PbufFriendInfo info) => info.account_uid == uid);
	}

	/// <summary>
	/// A recommended user asked to be a friend leaves the recommendations.
	/// </summary>
	public void RemoveRecommendFriendUid(string uid)
	{
		m_listRecommendFriendInfo.RemoveAll((PbufFriendInfo info) => info.account_uid == uid);
	}

	/// <summary>
	/// A guild member can take the attendance reward once a day: while the last attendance is
	/// before today (server time).
	/// </summary>
	public bool isAbleGetGuildAttendanceReward()
	{
		if (NetUserInfoMine.Guild == null || NetUserInfoMine.GuilMemberInfoMine == null)
			return false;

		System.DateTime lastLogin = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc)
			.AddSeconds(NetUserInfoMine.GuilMemberInfoMine.last_login).ToLocalTime();

		return lastLogin.Date < GetServerTime().Date;
	}

	/// <summary>
	/// Turns the new-mail mark of the mail screen on or off.
	/// </summary>
	public void ShowNewMail(bool bShow)
	{
		if (m_nowSceneType != E_SCENE_TYPE.LOBBY || LobbySceneUIManager.GetClass() == null)
			return;

		MailPushController mailController = LobbySceneUIManager.GetClass().FindLobbySubUIObject<MailPushController>();
		if (mailController != null)
			mailController.ForceVisibleNewMail(bShow);
	}

	void ClearFriendData()
	{
		m_listFriendInfo = new List<PbufFriend>();
		m_listRequestFriendInfo = new List<PbufFriendInfo>();
		m_listMineRequestFriendInfo = new List<PbufFriendInfo>();
		m_listRecommendFriendInfo = new List<PbufFriendInfo>();
		pbufFriendCharacter = null;
		b_newFriendPoint = false;
		b_newFriendPointCount = 0;
		b_newAcceptFriend = false;
		bNewGuildAwaiter = false;
	}
}
