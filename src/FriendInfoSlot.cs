/*
 * Drives one row of a friend list. SetFriendData fills the icon and labels from a PbufFriendInfo,
 * stores the friend's account uid and name, and wires each assigned button to a press handler.
 * Most handlers pass the stored uid to FriendController. The send and accept point buttons instead
 * disable themselves and start a network request; its callback updates the shared friend entry,
 * the friend point money and the list counts. SetFriendData must run before any press, because
 * every handler reads fUid.
 */
using System;
using the_nine_define;
using the_nine_messages_game_friend;
using the_nine_messages_result;
using UnityEngine;

public class FriendInfoSlot : MonoBehaviour
{
	/// <summary>
	/// Holds the friend's account_uid, copied in SetFriendData; every request from this slot uses
	/// it.
	/// </summary>
	public string fUid = string.Empty;

	private string fName = string.Empty;

	public UISprite spr_charIcon;

	public UILabel lbl_lv;

	public UILabel lbl_name;

	public UILabel lbl_guild;

	public UILabel lbl_rebirth_count;

	public UILabel lbl_combat_power;

	public UILabel lbl_state;

	public CButton btn_info;

	public CButton btn_send;

	public CButton btn_accept;

	public CButton btn_remove;

	public CButton btn_accept_friend;

	public CButton btn_reject_friend;

	public CButton btn_cancel_friend;

	public CButton btn_plz_friend;

	private void OnEnable()
	{
		// Paired with the unload in OnDisable, so the friend atlas material stays loaded only
		// while the slot is active.
		UIAtlasManager.Instance.LoadUIAtlasMat(E_ATLAS_TYPE.FriendUIAtlas, false);
	}

	private void OnDisable()
	{
		// Unlike OnEnable, the call is guarded, so disabling while the manager instance is absent
		// does not throw.
		if (UIAtlasManager.Instance != null)
		{
			UIAtlasManager.Instance.UnLoadUIAtlasMat(E_ATLAS_TYPE.FriendUIAtlas);
		}
	}

	public void SetFriendData(PbufFriendInfo infoData)
	{
		if (infoData == null)
		{
			return;
		}
		DTCharacterInfo dTCharacterInfo = GameDataManager.GetClass().GetDTCharacterInfo(infoData.tid);
		// Job types not listed here leave spriteName unchanged, so a reused slot keeps its
		// previous icon.
		switch (dTCharacterInfo.m_charJobType)
		{
		case E_CHAR_JOB_TYPE.E_CHAR_JOB_TYPE_KNIGHT:
			spr_charIcon.spriteName = "friend_char_02";
			break;
		case E_CHAR_JOB_TYPE.E_CHAR_JOB_TYPE_ASSASSIN:
			spr_charIcon.spriteName = "friend_char_01";
			break;
		case E_CHAR_JOB_TYPE.E_CHAR_JOB_TYPE_DUALKNIGHT:
			spr_charIcon.spriteName = "friend_char_03";
			break;
		case E_CHAR_JOB_TYPE.E_CHAR_JOB_TYPE_ARCHMAGE:
			spr_charIcon.spriteName = "friend_char_04";
			break;
		}
		lbl_lv.text = "LV " + infoData.level;
		lbl_name.text = infoData.name;
		lbl_state.text = CovertTicksToDateTime(infoData.last_logout);
		// An empty guild clears the label, so a reused slot shows no stale guild name.
		if (infoData.guild != string.Empty)
		{
			lbl_guild.text = GameDataManager.GetClass().GetStaticText(30000727) + infoData.guild;
		}
		else
		{
			lbl_guild.text = string.Empty;
		}
		lbl_combat_power.text = GameDataManager.GetClass().GetStaticText(30000728) + UtilityEx.SetCountComma(infoData.combat_power);
		lbl_rebirth_count.text = GameDataManager.GetClass().GetStaticText(30000729) + infoData.rebirth_count;
		btn_info.m_btnFun = BtnInfoPress;
		fUid = infoData.account_uid;
		fName = infoData.name;
		// Each optional button is wired only when assigned, so one component can serve layouts
		// that lack some of these buttons.
		if (btn_send != null)
		{
			btn_send.m_btnFun = BtnSendPointPress;
		}
		if (btn_accept != null)
		{
			btn_accept.m_btnFun = BtnAcceptPointPress;
		}
		if (btn_remove != null)
		{
			btn_remove.m_btnFun = BtnRemovePress;
		}
		if (btn_plz_friend != null)
		{
			btn_plz_friend.m_btnFun = BtnRequestPress;
		}
		if (btn_accept_friend != null)
		{
			btn_accept_friend.m_btnFun = BtnAcceptPress;
		}
		if (btn_reject_friend != null)
		{
			btn_reject_friend.m_btnFun = BtnRefusePress;
		}
		if (btn_cancel_friend != null)
		{
			btn_cancel_friend.m_btnFun = BtnCancelPress;
		}
	}

	/// <summary>
	/// Unlike SetFriendData, this assumes btn_send is assigned.
	/// </summary>
	public void SetSendBtnState(bool b)
	{
		btn_send.SetActiveButton(b);
	}

	public void SetAcceptBtnState(bool b)
	{
		btn_accept.SetActiveButton(b);
	}

	/// <summary>
	/// Returns how long ago the last logout was, and zero selects a fixed text. For a time 2 hours
	/// 15 minutes ago, Days is 0, so the result is the formatted text with 2 and 15. For 40 minutes
	/// ago, Hours is 0, so the result is "40" plus the minutes text.
	/// </summary>
	private string CovertTicksToDateTime(long lticks)
	{
		if (lticks == 0L)
		{
			return GameDataManager.GetClass().GetStaticText(30000730);
		}
		// Treats lticks as seconds since 1970-01-01 UTC, converted to local time, so the gap is
		// measured against local DateTime.Now.
		DateTime dT = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(lticks).ToLocalTime();
		// The difference is negative for past times, and Abs makes it positive. A time 1 day 3
		// hours ago gives -1 days, which becomes 1.
		int nDays = Mathf.Abs((dT - DateTime.Now).Days);
		if (nDays > 0)
		{
			return nDays + GameDataManager.GetClass().GetStaticText(30000731);
		}
		int nHours = Mathf.Abs((dT - DateTime.Now).Hours);
		int nMinutes = Mathf.Abs((dT - DateTime.Now).Minutes);
		if (nHours > 0)
		{
			return string.Format(GameDataManager.GetClass().GetStaticText(30000732), nHours, nMinutes);
		}
		return nMinutes + GameDataManager.GetClass().GetStaticText(30000733);
	}

	private void BtnSendPointPress()
	{
		// The button is disabled before the request so repeated taps cannot send duplicates while
		// waiting. Only the accept path re-enables its button on a non-OK result.
		btn_send.SetActiveButton(false);
		AcceptSendFriendPoint(false, fUid);
	}

	private void BtnAcceptPointPress()
	{
		btn_accept.SetActiveButton(false);
		AcceptSendFriendPoint(true, fUid);
	}

	private void BtnRemovePress()
	{
		if (FriendController.GetClass() != null)
		{
			FriendController.GetClass().RemoveFriend(fUid, fName);
		}
	}

	private void BtnRequestPress()
	{
		if (FriendController.GetClass() != null)
		{
			FriendController.GetClass().RequestFriend(fUid);
		}
	}

	private void BtnInfoPress()
	{
		if (FriendController.GetClass() != null)
		{
			FriendController.GetClass().OnFriendInfo(fUid);
		}
	}

	private void BtnAcceptPress()
	{
		if (FriendController.GetClass() != null)
		{
			FriendController.GetClass().AcceptFriend(fUid);
		}
	}

	private void BtnRefusePress()
	{
		if (FriendController.GetClass() != null)
		{
			FriendController.GetClass().RejectFriend(fUid);
		}
	}

	private void BtnCancelPress()
	{
		if (FriendController.GetClass() != null)
		{
			FriendController.GetClass().RequestCancelFriend(fUid);
		}
	}

	/// <summary>
	/// True asks to receive points from the friend; false sends points to the friend.
	/// </summary>
	public void AcceptSendFriendPoint(bool is_send_accept, string friendUid)
	{
		if (is_send_accept)
		{
			Singleton<IFunNetworkManager>.Instance.ReqReceiveFriendPoint(friendUid, RecvAcceptFriendPoint);
		}
		else
		{
			Singleton<IFunNetworkManager>.Instance.ReqSendFriendPoint(friendUid, RecvSendFriendPoint);
		}
	}

	private void RecvSendFriendPoint(RequestIFun reqIFun)
	{
		if (reqIFun.m_objRecv == null)
		{
			return;
		}
		ResSendFriendPoint resSendFriendPoint = reqIFun.m_objRecv as ResSendFriendPoint;
		if (resSendFriendPoint.result == E_PROTO_RESULT.OK)
		{
			// On success the stored friend entry is replaced and the list count refreshed, and one
			// friendship action is reported to the quest manager.
			MainGameManager.GetClass().ReplaceFriend(resSendFriendPoint.friend);
			FriendController.GetClass().UpdateFreindListCount();
			MainGameManager.GetClass().GetQuestManager().SendFriendShip(1);
		}
	}

	private void RecvAcceptFriendPoint(RequestIFun reqIFun)
	{
		if (reqIFun.m_objRecv == null)
		{
			return;
		}
		ResReceiveFriendPoint resReceiveFriendPoint = reqIFun.m_objRecv as ResReceiveFriendPoint;
		if (resReceiveFriendPoint.result == E_PROTO_RESULT.OK)
		{
			// The gain is measured by reading the friend point balance before and after
			// UpdateMoney. For example, 100 then 110 gives 10, and that amount is shown in the
			// popup.
			int nPointBefore = MainGameManager.GetClass().GetMoney(E_MONEY_TYPE.E_MONEY_TYPE_FRIEND_POINT);
			MainGameManager.GetClass().UpdateMoney(resReceiveFriendPoint.friend_point);
			int nPointAfter = MainGameManager.GetClass().GetMoney(E_MONEY_TYPE.E_MONEY_TYPE_FRIEND_POINT);
			int nPointGain = nPointAfter - nPointBefore;
			string text = GameDataManager.GetClass().GetText(29004);
			if (nPointGain != 0)
			{
				// The pending new-point counter drops only when points were actually gained.
				MainGameManager.GetClass().b_newFriendPointCount--;
				FriendController.GetClass().ForceVisibleNewFriendPoint();
				FriendController.GetClass().popup_freindPoint.Show(text, GameDataManager.GetClass().GetStaticText(30000927), nPointAfter - nPointBefore);
			}
			else
			{
				// With zero gain, an OK popup shows text 29816 and has an empty close callback.
				OKPopup popup = SystemCommonPopupManager.Instance.GetPopup<OKPopup>();
				if (popup != null)
				{
					popup.Show(delegate
					{
					}, GameDataManager.GetClass().GetText(29004), GameDataManager.GetClass().GetText(29816), string.Empty);
				}
			}
			MainGameManager.GetClass().ReplaceFriend(resReceiveFriendPoint.friend);
			if (LobbySubTopBarController.GetClass() != null)
			{
				LobbySubTopBarController.GetClass().UpdateMoney();
			}
			FriendController.GetClass().UpdateFreindListCount();
		}
		else
		{
			// A non-OK result re-enables the accept button so the user can retry. A null response
			// returns earlier and leaves it disabled.
			btn_accept.SetActiveButton(true);
		}
	}
}
