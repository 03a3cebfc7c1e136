using System;
using System.Collections.Generic;
using UnityEngine;
using the_nine_messages_game_guild;

/// <summary>
/// A list of guild members (e_type MEMBER) or of players waiting to join (MEMBER_WAITING), one row
/// per member: grade, level, guild points and last login, with the info and manage buttons on a
/// member row and approve and refuse on a waiting row. It sits under the guild member screen
/// (GuildSubsciberController), which the member buttons call.
/// </summary>
public class GuildScrollView : MonoBehaviour
{
	public E_GUILD_SCROLL_TYPE e_type = E_GUILD_SCROLL_TYPE.NONE;

	// the panel on this object when unset
	public UIDraggablePanel2 m_draggablePanel;

	List<PbufGuildMember> m_listMember = new List<PbufGuildMember>();
	Action<string, string, bool> m_funcApproveRefuse;

	void Awake()
	{
		if (m_draggablePanel == null)
			m_draggablePanel = GetComponent<UIDraggablePanel2>();
	}

	public void DelAllItem()
	{
		m_listMember.Clear();

		if (m_draggablePanel != null)
			m_draggablePanel.RemoveAll();
	}

	/// <summary>
	/// The list is copied, in the order given.
	/// </summary>
	public void GuildMemberResetData(List<PbufGuildMember> listMember)
	{
		DelAllItem();

		m_listMember.AddRange(listMember);
		RefreshRows();
	}

	/// <summary>
	/// funcApproveRefuse gets the member's name, account uid and true for approve, false for refuse.
	/// </summary>
	public void GuildAwaiterResetData(List<PbufGuildMember> listAwaiter, Action<string, string, bool> funcApproveRefuse)
	{
		DelAllItem();

		m_funcApproveRefuse = funcApproveRefuse;
		m_listMember.AddRange(listAwaiter);
		RefreshRows();
	}

	/// <summary>
	/// Drops the waiting member with this account uid, after an approve or refuse went through.
	/// </summary>
	public void RemoveAwaiter(string uid)
	{
		if (m_listMember.RemoveAll(member => member.account_uid == uid) > 0)
			RefreshRows();
	}

	public bool isHaveAwaiter()
	{
		return m_listMember.Count > 0;
	}

	void RefreshRows()
	{
		Debug.Log("GuildScrollView " + e_type + ": " + string.Join(", ", m_listMember.ConvertAll(member => member.nickname)));
		if (m_draggablePanel == null)
			return;

		if (m_listMember.Count == 0)
		{
			m_draggablePanel.RemoveAll();
			return;
		}

		m_draggablePanel.Init(m_listMember.Count, FillRow);
	}

	void FillRow(UIListItem item, int index)
	{
		PbufGuildMember member = m_listMember[index];
		Transform row = item.Target.transform;

		SetRowText(row, "lbl_name", member.nickname);
		SetRowText(row, "lbl_grade", member.grade.ToString());
		SetRowText(row, "lbl_level", "LV " + member.level);
		SetRowText(row, "lbl_point", UtilityEx.SetCountComma(member.point));
		SetRowText(row, "lbl_last_login", GetLastLoginText(member.last_login));

		if (e_type == E_GUILD_SCROLL_TYPE.MEMBER_WAITING)
		{
			SetRowButton(row, "btn_approve", () => OnApproveRefuse(member, true));
			SetRowButton(row, "btn_refuse", () => OnApproveRefuse(member, false));
		}
		else
		{
			SetRowButton(row, "btn_info", () => OnMemberInfo(member));
			SetRowButton(row, "btn_manage", () => OnManageMember(member));
		}
	}

	void OnApproveRefuse(PbufGuildMember member, bool bApprove)
	{
		if (m_funcApproveRefuse != null)
			m_funcApproveRefuse(member.nickname, member.account_uid, bApprove);
	}

	void OnMemberInfo(PbufGuildMember member)
	{
		GuildSubsciberController controller = GetComponentInParent<GuildSubsciberController>();
		if (controller != null)
			controller.OnUserInfo(member.account_uid);
	}

	void OnManageMember(PbufGuildMember member)
	{
		GuildSubsciberController controller = GetComponentInParent<GuildSubsciberController>();
		if (controller != null)
			controller.OnManageMeber(member);
	}

	/// <summary>
	/// 0 means logged in now; otherwise the time since, in whole days, or hours and minutes.
	/// </summary>
	static string GetLastLoginText(long lastLogin)
	{
		if (lastLogin == 0)
			return GameDataManager.GetClass().GetStaticText(30000730);

		TimeSpan span = DateTime.Now - new DateTime(1970, 1, 1).ToLocalTime().AddSeconds(lastLogin);
		int nDays = Mathf.Abs(span.Days);
		if (nDays > 0)
			return nDays + GameDataManager.GetClass().GetStaticText(30000731);

		int nHours = Mathf.Abs(span.Hours);
		int nMinutes = Mathf.Abs(span.Minutes);
		if (nHours > 0)
			return string.Format(GameDataManager.GetClass().GetStaticText(30000732), nHours, nMinutes);

		return nMinutes + GameDataManager.GetClass().GetStaticText(30000733);
	}

	static void SetRowText(Transform row, string childPath, string text)
	{
		UILabel label = row.FindChildComponent<UILabel>(childPath);
		if (label != null)
			label.text = text;
	}

	static void SetRowButton(Transform row, string childPath, DeleFuncBtn func)
	{
		CButton btn = row.FindChildComponent<CButton>(childPath);
		if (btn != null)
			btn.m_btnFun = func;
	}
}
