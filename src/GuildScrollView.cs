using System;
using System.Collections.Generic;
using UnityEngine;
using the_nine_messages_game_guild;

/// <summary>
/// A list of guild members (e_type MEMBER) or of players waiting to join (MEMBER_WAITING), one row
/// per member: grade, level, guild points and last login, with the info and manage buttons on a
/// member row and approve and refuse on a waiting row. It sits under the guild member screen
/// (GuildSubsciberController), which the member buttons call. Under the no-guild screen it lists
/// guilds (RECOMMANG, WAITING: the player's join requests), a row per guild with its name, master
/// and one button, join or cancel.
/// </summary>
public class GuildScrollView : MonoBehaviour
{
	public E_GUILD_SCROLL_TYPE e_type = E_GUILD_SCROLL_TYPE.NONE;

	// the panel on this object when unset
	public UIDraggablePanel2 m_draggablePanel;

	List<PbufGuildMember> m_listMember = new List<PbufGuildMember>();
	Action<string, string, bool> m_funcApproveRefuse;
	List<PbufGuild> m_listGuild = new List<PbufGuild>();
	Action<PbufGuild> m_funcGuild;

	void Awake()
	{
		if (m_draggablePanel == null)
			m_draggablePanel = GetComponent<UIDraggablePanel2>();
	}

	public void DelAllItem()
	{
		m_listMember.Clear();
		m_listGuild.Clear();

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
	/// Guild rows (RECOMMANG, WAITING); funcGuild gets the guild of the row whose button was pressed.
	/// </summary>
	public void GuildResetData(List<PbufGuild> listGuild, Action<PbufGuild> funcGuild)
	{
		DelAllItem();

		m_funcGuild = funcGuild;
		m_listGuild.AddRange(listGuild);
		RefreshRows();
	}

	bool IsGuildList()
	{
		return e_type == E_GUILD_SCROLL_TYPE.RECOMMANG || e_type == E_GUILD_SCROLL_TYPE.WAITING;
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
		List<string> listName = IsGuildList() ? m_listGuild.ConvertAll(guild => guild.info.name) : m_listMember.ConvertAll(member => member.nickname);
		Debug.Log("GuildScrollView " + e_type + ": " + string.Join(", ", listName));
		if (m_draggablePanel == null)
			return;

		if (listName.Count == 0)
		{
			m_draggablePanel.RemoveAll();
			return;
		}

		m_draggablePanel.Init(listName.Count, FillRow);
	}

	void FillRow(UIListItem item, int index)
	{
		if (IsGuildList())
		{
			FillGuildRow(item.Target.transform, m_listGuild[index]);
			return;
		}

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

	void FillGuildRow(Transform row, PbufGuild guild)
	{
		SetRowText(row, "lbl_name", guild.info.name);
		SetRowText(row, "lbl_master", guild.master_name);
		SetRowButton(row, e_type == E_GUILD_SCROLL_TYPE.RECOMMANG ? "btn_join" : "btn_cancel", () => m_funcGuild(guild));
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

		TimeSpan span = DateTime.Now - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(lastLogin).ToLocalTime();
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
