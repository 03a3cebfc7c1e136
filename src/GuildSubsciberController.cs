/*
 * Runs a guild panel with radio tabs. Show picks which tab buttons the player's guild position
 * allows, sets the new-item markers and opens tab 0. Switching tabs toggles the matching obj_tap
 * entries; the member and applicant tabs clear their scroll view and ask the server for a list,
 * which a response callback then draws. The member list is kept in listMember and sorted again
 * whenever the sort choice in the popup list changes. Init must run first, because it wires the
 * callbacks and looks up the child components that the other methods use.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using the_nine_messages_game_guild;
using the_nine_messages_result;

public class GuildSubsciberController : MonoBehaviour
{
	public PopupListControl m_popupListControl;
	public CRadioBtnCtrl m_radioTab;
	
	// Tab content objects
	public GameObject[] obj_tap;
	
	// New alert markers
	public GameObject[] obj_new;

	/// <summary>
	/// Child controllers and scroll views are looked up by path in Init and stay null until it
	/// runs.
	/// </summary>
	GuildInfoController m_infoController;
	ManagedMemberController m_memberController;
	ManageGuildMemberPopup m_managerGuildMemeberPopup;
	GuildScrollView m_scrollView_member;
	GuildScrollView m_scrollView_awaiter;

	UILabel lbl_empty_awaiter;
	
	/// <summary>
	/// Holds the last member list the server returned. It starts empty, so a re-sort before any
	/// response draws nothing, and ArrangeMemberByTime replaces it with a new list.
	/// </summary>
	List<PbufGuildMember> listMember = new List<PbufGuildMember>();
	/// <summary>
	/// Account id of the applicant chosen in the approve/refuse popup, read by both response
	/// handlers to know which entry to remove.
	/// </summary>
	string approve_refuse_user_uid = string.Empty;

	/// <summary>
	/// Index of member sort type ※ 0: last login, 1: grade, 2: level, 3: point, 4: last login
	/// </summary>
	public int m_NowClassifyType = 0;
	
	int m_nowTapType;
	
	/// <summary>
	/// Set in Show and read by TapButtonActive to decide which tab buttons appear.
	/// </summary>
	E_GUILD_POSITION my_position;

	/// <summary>
	/// Hooks the tab and sort-list callbacks, finds the child views by fixed hierarchy paths and
	/// initialises the sub-controllers. A renamed child object makes FindChild return null and this
	/// method throw.
	/// </summary>
	public void Init()
	{
		m_radioTab.m_funcSelect = OnRadioChange;
		m_popupListControl.SelectAction = OnSelectGradeCategory;

		lbl_empty_awaiter = transform.FindChild("empty_awaiter").GetComponent<UILabel>();

		m_scrollView_member = transform.FindChild("Member/ScrollView_Member/ScrollView_Member").GetComponent<GuildScrollView>();
		m_scrollView_awaiter = transform.FindChild("Waiting/ScollView_Awaiter/ScrollView_Awaiter").GetComponent<GuildScrollView>();

		m_memberController = transform.FindChild ("ManageGuild").GetComponent<ManagedMemberController>();
		m_memberController.Init();
		
		m_infoController = obj_tap[0].GetComponent<GuildInfoController>();
		m_infoController.Init();

		m_managerGuildMemeberPopup = transform.FindChild ("ManageMemeberPopup").GetComponent<ManageGuildMemberPopup>();
		m_managerGuildMemeberPopup.Init();
	}

	/// <summary>
	/// Called by the popup list with the chosen sort index; redraws the member view from the cached
	/// list without a new server request.
	/// </summary>
	public void OnSelectGradeCategory(int num)
	{
		m_NowClassifyType = num;
		RefreshList();
	}

	/// <summary>
	/// Puts members with last_login of 0 first, keeping their order from the server, then appends
	/// everyone else sorted by last_login from largest to smallest.
	/// </summary>
	void ArrangeMemberByTime()
	{
		List<PbufGuildMember> active_members = new List<PbufGuildMember>();
		List<PbufGuildMember> except_active_members = new List<PbufGuildMember>();

		for(int i=0; i<listMember.Count; ++i)
		{
			// When Last Login field is zero, it means account is still activated
			if(listMember[i].last_login == 0)
			{
				active_members.Add(listMember[i]);
			}
			else
			{
				except_active_members.Add(listMember[i]);
			}
		}

		// Sort by last login descending form within the unactive members
		except_active_members.Sort(
			delegate(PbufGuildMember a, PbufGuildMember b)
			{
				// Returns 1 when a is smaller, so larger values come first: members with 300 and
				// 100 end up ordered 300, then 100.
				if ((int)a.last_login < (int)b.last_login)
					return 1;
				else if ((int)a.last_login > (int)b.last_login)
					return -1;
				else
					return 0;
			}
		);

		// Contatenate except active members into active members
		for(int i=0; i<except_active_members.Count; ++i)
		{
			active_members.Add(except_active_members[i]);
		}

		// Update new ordered list
		listMember = active_members;
	}
	
	/// <summary>
	/// Sorts listMember in place by the current m_NowClassifyType and redraws the member view.
	/// Values 0 and 4 both use the login ordering; any other value leaves the order as it is but
	/// still redraws.
	/// </summary>
	void RefreshList()
	{
		// Sort by last login time
		if (m_NowClassifyType == 0)
		{
			ArrangeMemberByTime();
		}
		
		// Sort by guild grade
		else if (m_NowClassifyType == 1)
		{
			// Higher grade comes first. List.Sort is not stable, so members with equal grade may
			// change relative order on each refresh.
			listMember.Sort( 
				delegate(PbufGuildMember a,PbufGuildMember b)
				{
					if (a.grade < b.grade)
						return 1;
					else if (a.grade > b.grade)
						return -1;
					else
						return 0;
				}
			);
		}
		
		// Sort by level
		else if (m_NowClassifyType == 2)
		{
			listMember.Sort(
					delegate(PbufGuildMember a, PbufGuildMember b)
					{
						if (a.level < b.level)
							return 1;
						else if (a.level > b.level)
							return -1;
						else
							return 0;
					}
				);
		}
		
		// Sort by point
		else if (m_NowClassifyType == 3)
		{
			listMember.Sort(
					delegate(PbufGuildMember a, PbufGuildMember b)
					{
						if (a.point < b.point)
							return 1;
						else if (a.point > b.point)
							return -1;
						else
							return 0;
					}
				);
		}
		
		// Sort by the logined time.
		else if (m_NowClassifyType == 4)
		{
			ArrangeMemberByTime();
		}
		
		// Clears the old rows before handing over the list, so rows are never drawn twice.
		m_scrollView_member.DelAllItem ();
		m_scrollView_member.GuildMemberResetData(listMember);
	}

	/// <summary>
	/// Radio callback for a tab change; value is the tab index and is also used as the obj_tap
	/// index.
	/// </summary>
	public void OnRadioChange(int value)
	{
		m_nowTapType = value;

		// Closes the sort list and shows the current sort choice again. The empty-applicant label
		// is hidden until an applicant-list response decides whether to show it.
		m_popupListControl.HideRadioBtnCtrl();
		m_popupListControl.SetSelect(m_NowClassifyType);
		lbl_empty_awaiter.gameObject.SetActive(false);

		// Zeroing momentum stops a scroll that is still moving from carrying on into the newly
		// shown tab.
		m_scrollView_awaiter.GetComponent<UIDraggablePanel2>().currentMomentum = Vector3.zero;
		m_scrollView_member.GetComponent<UIDraggablePanel2>().currentMomentum = Vector3.zero;
		
		// Activate only the selected tab (tabs 2, 3 and 4 are skipped)
		for(int i=0; i<obj_tap.Length; i++)
		{
			if( 2 == i || 3 == i || 4 == i ) continue;
			
			if( obj_tap[i] != null )
			{
				if(i == value)
				{
					obj_tap[i].SetActive(true);
				}
				else
				{
					obj_tap[i].SetActive(false);
				}
			}
		}
		
		// Only tab 1 (members) and tab 6 (awaiters) fetch from the server; tab 0 (info) is drawn
		// from the guild held now. Other tabs only switch which objects are visible.
		if( value == 1 )
		{
			RefreshGuildMemberList();
		}
		else if( value == 6 )
		{
			RefreshAwaiterList();
		}
		else if( value == 0 )
		{
			m_infoController.Show();
		}
	}

	public void Show(E_GUILD_POSITION myPos)
	{
		this.gameObject.SetActive(true);
		my_position = myPos;
		
		TapButtonActive();
		
		ShowNew();
		
		// Selects tab 0 without firing the callback, then calls the handler directly, so the tab
		// is opened exactly once.
		m_radioTab.SetSelectWithOutCallback(0);
		OnRadioChange(0);
	}
	
	/// <summary>
	/// Marker 0 shows when an attendance reward can be claimed, marker 1 when there are new
	/// applicants.
	/// </summary>
	void ShowNew()
	{	// 출석, 심사목록
		bool get_attendance = MainGameManager.GetClass().isAbleGetGuildAttendanceReward();
		bool awaiter = MainGameManager.GetClass().bNewGuildAwaiter;

		obj_new[0].SetActive( get_attendance );
		obj_new[1].SetActive( awaiter );
	}
	
	/// <summary>
	/// Buttons 0 and 1 are always visible and 2 to 4 are always hidden. Buttons 5 and 6 show only
	/// for the master, so a non-master can never open the applicant tab.
	/// </summary>
	void TapButtonActive()
	{
		for(int i=0; i<5; i++)
		{			
			m_radioTab.m_radioBtns[i].gameObject.SetActive(true);
		}
		
		if(my_position == E_GUILD_POSITION.MASTER)
		{
			m_radioTab.m_radioBtns[2].gameObject.SetActive(false);
			m_radioTab.m_radioBtns[3].gameObject.SetActive(false);
			m_radioTab.m_radioBtns[4].gameObject.SetActive(false);
			
			m_radioTab.m_radioBtns[5].gameObject.SetActive(true);
			m_radioTab.m_radioBtns[6].gameObject.SetActive(true);
		}
		else
		{
			m_radioTab.m_radioBtns[2].gameObject.SetActive(false);
			m_radioTab.m_radioBtns[3].gameObject.SetActive(false);
			m_radioTab.m_radioBtns[4].gameObject.SetActive(false);
			
			m_radioTab.m_radioBtns[5].gameObject.SetActive(false);
			m_radioTab.m_radioBtns[6].gameObject.SetActive(false);
		}		
	}

	public void GetGuildInfo()
	{
		// Results arrive in RecvGuildInfo, which stores the guild in the player's data.
		Singleton<IFunNetworkManager>.Instance.RequestGuildInfo(RecvGuildInfo);
	}

	public void OnUserInfo(string uuid)
	{
		// Asks for one member's details; RecvGuildMemberInfo then swaps this panel for the friend
		// info view.
		Singleton<IFunNetworkManager>.Instance.RequestGuildMemberInfo(uuid, RecvGuildMemberInfo);
	}
	
	public void OnManageMeber(PbufGuildMember member)
	{
		m_managerGuildMemeberPopup.Show(member);
	}

	/// <summary>
	/// The view is emptied right away, so the old rows are gone while the new list loads.
	/// </summary>
	public void RefreshGuildMemberList()
	{
		m_scrollView_member.gameObject.SetActive(true);
		m_scrollView_member.DelAllItem();
		
		Singleton<IFunNetworkManager>.Instance.RequestGuildMemberList(RecvGuildMemberList);
	}

	/// <summary>
	/// Redraws from the cached list without a server request; the null check keeps it safe if a
	/// response has set listMember to null.
	/// </summary>
	public void ReArrangeGuildMemberList()
	{
		if( listMember != null )
		{
			m_scrollView_member.gameObject.SetActive(true);
			m_scrollView_member.DelAllItem();
			
			RefreshList();
		
			m_scrollView_member.e_type = E_GUILD_SCROLL_TYPE.MEMBER;
			m_scrollView_member.GuildMemberResetData(listMember);
		}
	}

	void RefreshAwaiterList()
	{
		m_scrollView_awaiter.gameObject.SetActive(true);
		m_scrollView_awaiter.DelAllItem();
		
		Singleton<IFunNetworkManager>.Instance.RequestGuildAwaiterList( RecvGuildAwaiterList );
	}

	/// <summary>
	/// Handler given to each applicant row. The text ids pick the approve or refuse message, and
	/// name is put into it.
	/// </summary>
	void OnApproveRefuseUser(string name, string accoutUid, bool isApprove)
	{
		approve_refuse_user_uid = accoutUid;

		// Initialize string
		string string_message = string.Empty;

		if(isApprove)
			string_message = string.Format(GameDataManager.GetClass().GetText(30000756), name);
		else
			string_message = string.Format(GameDataManager.GetClass().GetText(30000757), name);

		YesNoPopup popup = SystemCommonPopupManager.Instance.GetPopup<YesNoPopup>(null);
		popup.Show
		(
			(bool b) =>
			{
				// The request is sent only when the player confirms; saying no leaves everything
				// as it was.
				if (b)
				{
					if(isApprove)
						Singleton<IFunNetworkManager>.Instance.RequestApproveJoinGuild(accoutUid, RecvApproveJoinGuild );
					else
						Singleton<IFunNetworkManager>.Instance.RequestRefuseJoinGuild(accoutUid, RecvRefuseJoinGuild );
				}
			}
			, GameDataManager.GetClass().GetText(29004)
			, string_message
			, string.Empty
		);	
	}

	public void Hide()
	{
		this.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Ignores empty responses and non-success results. On success it updates the player's stored
	/// guild data, and redraws the info tab and markers only when that tab is visible.
	/// </summary>
	void RecvGuildInfo( RequestIFun reqIFun )
	{
		if(reqIFun.m_objRecv == null) return;
		
		ResGuildInfo resMsg = reqIFun.m_objRecv as ResGuildInfo;
		
		if(resMsg.result == E_PROTO_RESULT.ERR_NONE)
		{
			MainGameManager.GetClass().NetUserInfoMine.Guild = resMsg.guild;
			MainGameManager.GetClass().NetUserInfoMine.GuilMemberInfoMine = resMsg.my_info;
			
			if(obj_tap[0].activeSelf)
			{
				m_infoController.Show();
				ShowNew();
			}
		}
	}
	
	/// <summary>
	/// On success, stores the new list, sorts it by the current choice and draws it into the member
	/// view.
	/// </summary>
	void RecvGuildMemberList(RequestIFun reqIFun)
	{
		if(reqIFun.m_objRecv == null) return;
		
		ResGuildMemberList resMsg = reqIFun.m_objRecv as ResGuildMemberList;
		if(resMsg.result == E_PROTO_RESULT.ERR_NONE)
		{
			listMember = resMsg.members;
			
			RefreshList();
		
			m_scrollView_member.e_type = E_GUILD_SCROLL_TYPE.MEMBER;
			m_scrollView_member.GuildMemberResetData(listMember);
		}
	}
	
	void RecvGuildMemberInfo( RequestIFun reqIFun )
	{
		if(reqIFun.m_objRecv == null) return;
		
		ResGuildMemberInfo resMsg = reqIFun.m_objRecv as ResGuildMemberInfo;
		
		if(resMsg.result == the_nine_messages_result.E_PROTO_RESULT.ERR_NONE)
		{
			// Stores the member's character so the friend info view can read it.
			MainGameManager.GetClass().pbufFriendCharacter = resMsg.member_info;
			
			// The sub type is set before the bar is turned off and on, so its OnDisable and
			// OnEnable run with the new value already in place.
			LobbySubTopBarController.GetClass().default_ui_sub_type = E_LOBBY_UI_SUB_TYPE.FRIEND_INFO;
			LobbySubTopBarController.GetClass().gameObject.SetActive( false );
			LobbySubTopBarController.GetClass().gameObject.SetActive( true );
			
			GuildController.GetClass().m_SubController.Hide();
			
			GuildController.GetClass().m_friendInfoController.Show();
			
			NetUserInfo m_userData = MainGameManager.GetClass().CreateFriendUserInfo(resMsg.member_info, resMsg.member_info.account_uuid);
			
			GuildController.GetClass().m_friendInfoController.InitData( m_userData );
		}
	}

	void RecvGuildAwaiterList( RequestIFun reqIFun )
	{
		if(reqIFun.m_objRecv == null) return;
		
		ResGuildAwaiterList resMsg = reqIFun.m_objRecv as ResGuildAwaiterList;
		
		if(resMsg.result == the_nine_messages_result.E_PROTO_RESULT.ERR_NONE)
		{
			// The empty label shows only when the server returns zero applicants.
			bool isEmpty = (resMsg.awaiters.Count == 0);
			lbl_empty_awaiter.gameObject.SetActive( isEmpty );
			
			m_scrollView_awaiter.e_type = E_GUILD_SCROLL_TYPE.MEMBER_WAITING;
			m_scrollView_awaiter.GuildAwaiterResetData(resMsg.awaiters, OnApproveRefuseUser);
		}
	}

	void RecvApproveJoinGuild( RequestIFun reqIFun )
	{
		if(reqIFun.m_objRecv == null) return;
		
		ResApproveJoinGuild resMsg = reqIFun.m_objRecv as ResApproveJoinGuild;
		
		if(resMsg.result == the_nine_messages_result.E_PROTO_RESULT.ERR_NONE)
		{
			m_scrollView_awaiter.RemoveAwaiter(approve_refuse_user_uid);
			
			// The applicant marker is recalculated from the rows still left, so it goes off once
			// the last applicant is approved.
			MainGameManager.GetClass().bNewGuildAwaiter = m_scrollView_awaiter.isHaveAwaiter();
			ShowNew();
		}
	}
	
	void RecvRefuseJoinGuild( RequestIFun reqIFun )
	{
		if(reqIFun.m_objRecv == null) return;
		
		ResRefuseJoinGuild resMsg = reqIFun.m_objRecv as ResRefuseJoinGuild;
		
		if(resMsg.result == the_nine_messages_result.E_PROTO_RESULT.ERR_NONE)
		{
			// Removes the refused applicant's row using the id kept from the popup.
			m_scrollView_awaiter.RemoveAwaiter(approve_refuse_user_uid);
		}
	}
}
