/*
 * Drives the lobby friend screen and its four tabs. The tab chosen on the radio control decides
 * which scroll view, sub-panel and timer label are visible, and which list is requested from
 * Singleton<IFunNetworkManager>. Each request names a Recv handler; on ERR_SUCCEED the handler
 * stores the list or changed entry in MainGameManager, redraws counters and no-list labels through
 * UpdateFreindListCount, and rebuilds a view through UpdateScrollView. User actions (remove,
 * accept, reject, request, cancel, send or receive points, search) first check the current tab and
 * MainGameManager limits, then either send a request or show a popup. Init must run before the
 * buttons work and before GetClass returns this instance.
 */
using UnityEngine;
using the_nine_define;
using System.Collections.Generic;
using the_nine_messages_game_friend;
using the_nine_messages_result;

public class FriendController : LobbyUIControllerBase 
{
	/// <summary>
	/// Persists across Show calls: InitData reopens whichever tab was last selected, starting on
	/// MY_FRIEND.
	/// </summary>
	public E_FRIEND_TAP indexTap = E_FRIEND_TAP.MY_FRIEND;
	/// <summary>
	/// Seconds left in the accept-tab refresh cooldown. A value of 3 means idle; CheckRefreshTime
	/// counts it down to -1 before resetting it.
	/// </summary>
	int limit_refreshTime = 3;
	/// <summary>
	/// One countdown label per tab, indexed by tab value. Entries may be left null, and every use
	/// checks for that.
	/// </summary>
	public UILabel[] lbl_limit_time = new UILabel[4];

	public override E_LOBBY_UI_SUB_TYPE UI_TYPE
	{
		get { return E_LOBBY_UI_SUB_TYPE.FRIEND; }
	}
	/// <summary>
	/// Shows the gained point amount in RecvAcceptFriendAllPoint.
	/// </summary>
	public PopupGetFriendPoint popup_freindPoint;
	protected override void OnAwake()
	{
		base.OnAwake();	
	}

	protected override void OnStart()
	{	
		base.OnStart();		
	}

	public override void Init()
	{
		// Wires the tab control and the four buttons to this controller's handlers.
		m_radioTab.m_funcSelect = OnRadioChange;
		btn_sendAll.m_btnFun = OnSendAll;
		btn_acceptAll.m_btnFun = OnAcceptAll;
		btn_refresh.m_btnFun = UpdateRefreshFriendList;
		btn_search.m_btnFun = OnSearchUser;

		// Only the first Init claims the static slot. OnDestroy clears it unconditionally, so
		// GetClass returns null before Init and after destruction.
		if (s_instance == null) {
						s_instance = this; 
				} 
	}
	void OnDestroy()
	{
		s_instance = null;
	}
	static FriendController s_instance;
	public static FriendController GetClass()
	{		
		return s_instance;
	}
	public CRadioBtnCtrl m_radioTab;
	public FriendListScrollView[] scrollview_friend;
	public GameObject[] m_subUI;

	public CButton btn_sendAll;
	public CButton btn_acceptAll;
	public CButton btn_search;
	public CButton btn_refresh;
	public UIInput m_inputSearch;
	public UILabel lbl_friendCount, lbl_accept_waitfriendCount, lbl_req_waitfriendCount;

	//친구없음 멘트
	public UILabel[] lbl_nolist;
	public UILabel lbl_removeCount;
	public GameObject obj_newAcceptFriend;
	public GameObject obj_newPoint;
	public GameObject obj_loading;

	System.Action<bool> send_acceptPoinfCallback;

	public override void Show()
	{
		base.Show();
		InitData();
	}

	public override void Hide()
	{
		base.Hide();
	}

	/// <summary>
	/// Removals already used, taken from the server's remove_count in RecvFriendList and
	/// RecvRemoveFriend. RemoveFriend compares it against GetMaxRemoveFriendCount.
	/// </summary>
	int removeFriend_Count = 0;


	void InitData()
	{
		for (int i=0; i<lbl_nolist.Length; ++i) {
			// Text ids are consecutive from this base, one per no-list label, so label i shows
			// text 29090 + i.
			int index = 29090;
			string formatValue = GameDataManager.GetClass().GetText(index + i); 
			lbl_nolist[i].text = formatValue;
			lbl_nolist[i].gameObject.SetActive(false);
		}
		
		obj_loading.SetActive(false);
		//초기화
		m_radioTab.SetSelectWithOutCallback((int)indexTap);
		OnRadioChange((int)indexTap);
	}

	public void ForceVisibleNewAcceptFriend(bool b)
	{
		if (b) {
			//알림표시
			obj_newAcceptFriend.SetActive(true);
		}
		else
		{
			//알림숨김
			obj_newAcceptFriend.SetActive(false);
		}
	}

	public void ForceVisibleNewFriendPoint()
	{
		// The flag is derived from the pending count, so it is set and the badge shown only when
		// at least one friend has a point to receive.
		int count = MainGameManager.GetClass().b_newFriendPointCount;
		bool b = count > 0; 
		MainGameManager.GetClass().b_newFriendPoint = b;
		if (b) {
			//알림표시
			obj_newPoint.SetActive(true);
		}
		else
		{
			//알림숨김
			obj_newPoint.SetActive(false);
		}
	}

	void OnEnable() {
		// Loads the three atlases this screen draws from; OnDisable releases the same three.
		UIAtlasManager.Instance.LoadUIAtlasMat(E_ATLAS_TYPE.InvenAtlas);
		UIAtlasManager.Instance.LoadUIAtlasMat(E_ATLAS_TYPE.FriendUIAtlas);
		UIAtlasManager.Instance.LoadUIAtlasMat(E_ATLAS_TYPE.CommonBGAtlas);
	}
	
	void OnDisable() {
		// The manager may already be gone during teardown, so unloading is skipped then, but
		// unused assets are still released.
		if(UIAtlasManager.Instance != null) {
			UIAtlasManager .Instance.UnLoadUIAtlasMat(E_ATLAS_TYPE.InvenAtlas);
			UIAtlasManager .Instance.UnLoadUIAtlasMat(E_ATLAS_TYPE.FriendUIAtlas);
			UIAtlasManager .Instance.UnLoadUIAtlasMat(E_ATLAS_TYPE.CommonBGAtlas);
		}
		
		Resources.UnloadUnusedAssets();
	}

	#region UI_Event

	public void OnRadioChange(int value)
	{
		// The value doubles as an index into scrollview_friend, m_subUI and lbl_limit_time. Those
		// arrays must line up by tab, and m_subUI and lbl_limit_time must be at least as long as
		// scrollview_friend.
		indexTap = (E_FRIEND_TAP)value;

		for (int i=0; i<scrollview_friend.Length; ++i) {
			if(i==(int)indexTap)
			{
				m_subUI[i].SetActive(true);
				scrollview_friend[i].gameObject.SetActive(true);
				if(lbl_limit_time[i] != null)
					lbl_limit_time[i].gameObject.SetActive(true);
			}
			else
			{
				m_subUI[i].SetActive(false);
				scrollview_friend[i].gameObject.SetActive(false);
				if(lbl_limit_time[i] != null)
					lbl_limit_time[i].gameObject.SetActive(false);
			}
		}
		// Requests the list for the new tab, then redraws counters from whatever MainGameManager
		// holds at that moment.
		UpdateRefreshFriendList();
		UpdateFreindListCount();

		// Stops leftover scrolling and empties the view. The Recv handler refills it only when the
		// reply list is non-empty, so an empty reply leaves the view blank with its no-list label
		// shown.
		scrollview_friend[value].GetComponent<UIDraggablePanel2>().currentMomentum = Vector3.zero;	
		scrollview_friend[value].DelAllItem();
	}


	/// <summary>
	/// Runs once a second through InvokeRepeating from UpdateRefreshFriendList. Starting at 3, it
	/// shows 00:03, 00:02, 00:01 and 00:00 with the refresh button disabled and dimmed. On the
	/// fifth call the value is -1, so it re-enables the button, resets to 3 and stops itself.
	/// </summary>
	void CheckRefreshTime() {
		UILabel lbl_time = lbl_limit_time [(int)indexTap];
		{
			if ( limit_refreshTime < 0 ) {
				if (lbl_time != null)
					lbl_time.gameObject.SetActive(false);
				btn_refresh.gameObject.GetComponent<BoxCollider>().enabled  =true;
				btn_refresh.gameObject.GetComponent<UISprite>().alpha = 0.4f;
				
				limit_refreshTime = 3;
				CancelInvoke("CheckRefreshTime");
				// bOnceRefresh is false when refresh was pressed again during the countdown. In
				// that case the deferred accept-list request goes out now, but only if this tab's
				// view is still showing.
				if(scrollview_friend[(int)indexTap].gameObject.activeSelf && !bOnceRefresh)
					Singleton<IFunNetworkManager>.Instance.ReqAcceptFriendList(RecvAcceptFriendList);
			}
			else {
				if (lbl_time != null)
					lbl_time.gameObject.SetActive(true);
				btn_refresh.gameObject.GetComponent<BoxCollider>().enabled  =false;
				btn_refresh.gameObject.GetComponent<UISprite>().alpha = 0.1f;
				if (lbl_time != null)
					lbl_time.text = limit_refreshTime.ToString("00:00");
				limit_refreshTime--;
			}
			
		}
	}
	/// <summary>
	/// True when the accept list was requested at the start of the current countdown. A refresh
	/// attempt during the countdown sets it false, so CheckRefreshTime sends one more request at
	/// the end.
	/// </summary>
	bool bOnceRefresh = false;
	/// <summary>
	/// Called on every tab change and by the refresh button. The loading indicator is shown only
	/// for the accept tab, and RecvAcceptFriendList hides it again on success.
	/// </summary>
	void UpdateRefreshFriendList()
	{
		switch (indexTap) {
		case E_FRIEND_TAP.MY_FRIEND:
			obj_loading.SetActive(false);
			Singleton<IFunNetworkManager>.Instance.ReqFriendList(RecvFriendList);
			break;
		case E_FRIEND_TAP.RECOMMEND_FRIEND:
			// Clears the search flag so later request replies on this tab just redraw the
			// recommend view.
			isFindFriendRequest = false;
			obj_loading.SetActive(false);
			Singleton<IFunNetworkManager>.Instance.ReqRecommendFriendList(RecvRecommendFriendList);
			break;
		case E_FRIEND_TAP.ACCEPT_FRIEND:
			obj_loading.SetActive(true);
			// A value of 3 means no cooldown is running, so the timer starts and the request goes
			// out at once. Otherwise the press only marks that a request is owed when the
			// countdown ends.
			if(limit_refreshTime == 3 )
			{
				if(!IsInvoking("CheckRefreshTime"))
					InvokeRepeating("CheckRefreshTime",0f,1.0f);
				bOnceRefresh = true;					
				Singleton<IFunNetworkManager>.Instance.ReqAcceptFriendList(RecvAcceptFriendList);			
			}
			else
			{
				bOnceRefresh = false;
			}
			break;
		case E_FRIEND_TAP.REQUEST_FRIEND:
			obj_loading.SetActive(false);
			Singleton<IFunNetworkManager>.Instance.ReqRequestFriendList(RecvRequestFriendList);
			break;
		}		
	}

	/// <summary>
	/// Each counter label reads current/max; for example, 12 stored friends with a slot maximum of
	/// 50 gives 12/50.
	/// </summary>
	public void UpdateFreindListCount()
	{
		for (int i=0; i<lbl_nolist.Length; ++i) {
			lbl_nolist[i].gameObject.SetActive(false);
		}

		List<PbufFriend> list = MainGameManager.GetClass().m_listFriendInfo;
		lbl_friendCount.text = list.Count.ToString()+"/"+MainGameManager.GetClass().GetMaxFriendSlotCount();
		lbl_accept_waitfriendCount.text = MainGameManager.GetClass().m_listRequestFriendInfo.Count.ToString()+"/"+MainGameManager.GetClass().GetMaxFriendAcceptCount();
		lbl_req_waitfriendCount.text = MainGameManager.GetClass().m_listMineRequestFriendInfo.Count.ToString()+"/"+MainGameManager.GetClass().GetMaxFriendRequestCount();

		// Only the current tab's no-list label can be shown, since all of them were hidden above.
		if(indexTap == E_FRIEND_TAP.MY_FRIEND) {
			if(list.Count != 0) {
				lbl_nolist[(int)indexTap].gameObject.SetActive(false);
			}
			else {
				lbl_nolist[(int)indexTap].gameObject.SetActive(true);
			}
		}
		else if(indexTap == E_FRIEND_TAP.RECOMMEND_FRIEND){
			if(MainGameManager.GetClass().m_listRecommendFriendInfo.Count != 0) {
				lbl_nolist[(int)indexTap].gameObject.SetActive(false);
			}
			else {
				lbl_nolist[(int)indexTap].gameObject.SetActive(true);
			}
		}
		else if(indexTap == E_FRIEND_TAP.ACCEPT_FRIEND){
			if(MainGameManager.GetClass().m_listRequestFriendInfo.Count != 0) {
				lbl_nolist[(int)indexTap].gameObject.SetActive(false);
			}
			else {
				lbl_nolist[(int)indexTap].gameObject.SetActive(true);
			}
		}
		else if(indexTap == E_FRIEND_TAP.REQUEST_FRIEND){
			if(MainGameManager.GetClass().m_listMineRequestFriendInfo.Count != 0) {
				lbl_nolist[(int)indexTap].gameObject.SetActive(false);
			}
			else {
				lbl_nolist[(int)indexTap].gameObject.SetActive(true);
			}
		}


		// The send-all and receive-all buttons are active only while at least one friend entry has
		// the matching flag set.
		int acceptCount = 0;
		int sendCount = 0;
		for(int i=0; i<list.Count; ++i)
		{
			if(list[i].receive_point) {
				acceptCount++;
			}
			if(list[i].send_point) {
				sendCount++;
			}

		}
		btn_acceptAll.SetActiveButton(acceptCount>0);
		btn_sendAll.SetActiveButton(sendCount>0);

	}

	
	void UpdateScrollView(int index)
	{
		scrollview_friend[index].ResetData();
	}
	



	public void RemoveFriend(string uid, string name)
	{
		// Ignored unless the my-friend tab is showing.
		if (indexTap != E_FRIEND_TAP.MY_FRIEND)
			return;

		// Removal is capped by the server-reported count. Below the cap, a yes/no confirmation
		// sends the request; at or above it, a notice popup appears instead.
		if (removeFriend_Count < MainGameManager.GetClass().GetMaxRemoveFriendCount()) {
			YesNoPopup popup = SystemCommonPopupManager.Instance.GetPopup<YesNoPopup>();
			popup.Show ((okFlag) => {
				if (okFlag) {
					Singleton<IFunNetworkManager>.Instance.ReqRemoveFriend(uid, RecvRemoveFriend);
				}
			}, GameDataManager.GetClass().GetText(29004), name+GameDataManager.GetClass().GetText(29082));
		}
		else {
			OKPopup popup = SystemCommonPopupManager.Instance.GetPopup<OKPopup>();
			if(popup != null) {
				popup.Show ((okFlag) => {}, GameDataManager.GetClass().GetText(29004), GameDataManager.GetClass().GetText(29083));
			}
		}
	}

	public void AcceptFriend(string uid)
	{
		if (indexTap != E_FRIEND_TAP.ACCEPT_FRIEND)
			return;

		// Accepting is refused locally once the friend list is at its slot maximum.
		if(MainGameManager.GetClass().m_listFriendInfo.Count < MainGameManager.GetClass().GetMaxFriendSlotCount()) {
			Singleton<IFunNetworkManager>.Instance.ReqAcceptAcceptFriend(uid, RecvAcceptAcceptFriend);
		}
		else {
			OKPopup popup = SystemCommonPopupManager.Instance.GetPopup<OKPopup>();
			if(popup != null) {
				popup.Show ((okFlag) => {}, GameDataManager.GetClass().GetText(29004), GameDataManager.GetClass().GetText(29081));
			}
		}
	}

	public void RejectFriend(string uid)
	{
		if (indexTap != E_FRIEND_TAP.ACCEPT_FRIEND)
			return;
		Singleton<IFunNetworkManager>.Instance.ReqRefuseAcceptFriend(uid, RecvRefuseAcceptFriend);
	}

	public void RequestFriend(string uid)
	{
		// Also reached from a search result in RecvFindFriend, so a found user is only requested
		// while the recommend tab is current.
		if (indexTap != E_FRIEND_TAP.RECOMMEND_FRIEND)
			return;

		// Checks the outgoing-request cap first, then whether the uid is already a friend; each
		// failure shows its own notice.
		if(MainGameManager.GetClass().m_listMineRequestFriendInfo.Count < MainGameManager.GetClass().GetMaxFriendRequestCount()) {
			if(!MainGameManager.GetClass().isAlreadyFreind(uid)) {
				Singleton<IFunNetworkManager>.Instance.ReqRequestFriend(uid, RecvRequestFriend);
			}
			else {
				OKPopup popup = SystemCommonPopupManager.Instance.GetPopup<OKPopup>();
				if(popup != null) {
					popup.Show ((okFlag) => {}, GameDataManager.GetClass().GetText(29004), GameDataManager.GetClass().GetText(29089));
				}
			}
		}
		else {
			OKPopup popup = SystemCommonPopupManager.Instance.GetPopup<OKPopup>();
			if(popup != null) {
				popup.Show ((okFlag) => {}, GameDataManager.GetClass().GetText(29004), GameDataManager.GetClass().GetText(29079));
			}
		}

	}

	public void RequestCancelFriend(string uid)
	{
		if (indexTap != E_FRIEND_TAP.REQUEST_FRIEND)
			return;

		Singleton<IFunNetworkManager>.Instance.ReqCancelRequestFriend(uid, RecvCancelRequestFriend);
	}

	void OnSendAll()
	{
		Singleton<IFunNetworkManager>.Instance.ReqSendFriendPointAll(RecvSendFriendAllPoint);
	}

	void OnAcceptAll()
	{
		Singleton<IFunNetworkManager>.Instance.ReqReceiveFriendPointAll(RecvAcceptFriendAllPoint);
	}

	void OnSearchUser()
	{
		string input_str = m_inputSearch.value;
		
		if (!string.IsNullOrEmpty(input_str)){
			// The whole input must consist of Hangul syllables, ASCII letters, digits, underscore,
			// CJK ideographs, hyphen, or square, round or curly brackets.
			System.Text.RegularExpressions.Regex regilang = new System.Text.RegularExpressions.Regex(@"^(([가-힣]|[a-zA-Z0-9_]|[\u4e00-\u9fa5]|[\-\[\]\(\)\{\}])+)$");
			bool isspecialchar = regilang.IsMatch(input_str);
			if(isspecialchar) {
				// When the received-request count has reached its maximum, the search is not sent
				// and no message is shown.
				if(MainGameManager.GetClass().m_listRequestFriendInfo.Count < MainGameManager.GetClass().GetMaxFriendAcceptCount()) {
					Singleton<IFunNetworkManager>.Instance.ReqFindFriend(input_str, RecvFindFriend);
				}
			}
			else {
				//사용할 수 없는 특수문자입니다.
				OKPopup popup = SystemCommonPopupManager.Instance.GetPopup<OKPopup>();
				if(popup != null) {
					popup.Show (null, GameDataManager.GetClass().GetText(29004), GameDataManager.GetClass().GetText(29084));
				}
			}
		}
	}

	public void OnFriendInfo(string uid)
	{
		Singleton<IFunNetworkManager>.Instance.ReqFriendInfo(uid, RecvFriendInfo);
	}

	public void FriendInfoUIShow()
	{
		LobbySceneUIManager.GetClass().SetNowSelectUISubType(E_LOBBY_UI_SUB_TYPE.FRIEND_INFO);
		// Fixed index 13 into the lobby controller array is expected to hold the
		// FriendInfoController.
		FriendInfoController ctrl = LobbySceneUIManager.GetClass().m_uiControllers[13].GetComponent<FriendInfoController>();
		ctrl.FriendInfoSetting();
	}

	#endregion
	
	#region Recv



	void RecvFriendList(RequestIFun reqIFun)
	{
		// Every Recv handler returns silently when no reply object came back. Each acts only on
		// ERR_SUCCEED, apart from the specific codes handled in RecvAcceptAcceptFriend.
		if (reqIFun.m_objRecv == null)
			return;
		
		ResFriendList res = reqIFun.m_objRecv as ResFriendList;
		if(res.result==E_PROTO_RESULT.ERR_SUCCEED&&res.list!=null)
		{
			// The new-point count is rebuilt from scratch, adding one per friend whose
			// receive_point is set.
			MainGameManager.GetClass().b_newFriendPointCount = 0;
			MainGameManager.GetClass().m_listFriendInfo = res.list.friend_list;

			for(int i=0;i<res.list.friend_list.Count;++i)
			{
				if(res.list.friend_list[i].receive_point)
					MainGameManager.GetClass().b_newFriendPointCount++;
			}
			
			if(res.list.friend_list.Count>0)
				UpdateScrollView(0);

			removeFriend_Count = res.list.remove_count;
			// Remaining removals are shown as left/max; for example, a maximum of 5 with 2 used
			// gives 3/5.
			int can_removeCount = MainGameManager.GetClass().GetMaxRemoveFriendCount() - removeFriend_Count;
			lbl_removeCount.text = can_removeCount+"/"+MainGameManager.GetClass().GetMaxRemoveFriendCount();

			UpdateFreindListCount();
		}
	}

	void RecvRecommendFriendList(RequestIFun reqIFun)
	{
		if (reqIFun.m_objRecv == null)
			return;
		
		ResRecommendFriendList res = reqIFun.m_objRecv as ResRecommendFriendList;
		if(res.result==E_PROTO_RESULT.ERR_SUCCEED&&res.friend_list!=null)
		{
			MainGameManager.GetClass().m_listRecommendFriendInfo = res.friend_list;
			if(res.friend_list.Count>0)
				UpdateScrollView(1);

			UpdateFreindListCount();
		}
	}

	void RecvAcceptFriendList(RequestIFun reqIFun)
	{
		if (reqIFun.m_objRecv == null)
			return;
		
		ResAcceptFriendList res = reqIFun.m_objRecv as ResAcceptFriendList;
		if(res.result==E_PROTO_RESULT.ERR_SUCCEED&&res.friend_list!=null)
		{
			obj_loading.SetActive(false);
			// A successful accept-list fetch clears the new-request flag and hides its badge.
			MainGameManager.GetClass().b_newAcceptFriend = false;
			ForceVisibleNewAcceptFriend(false);
			MainGameManager.GetClass().m_listRequestFriendInfo = res.friend_list;
			if(res.friend_list.Count>0)
				UpdateScrollView(2);

			UpdateFreindListCount();
		}
	}

	void RecvRequestFriendList(RequestIFun reqIFun)
	{
		if (reqIFun.m_objRecv == null)
			return;
		
		ResRequestFriendList res = reqIFun.m_objRecv as ResRequestFriendList;
		if(res.result==E_PROTO_RESULT.ERR_SUCCEED&&res.friend_list!=null)
		{
			MainGameManager.GetClass().m_listMineRequestFriendInfo = res.friend_list;
			if(res.friend_list.Count>0)
				UpdateScrollView(3);

			UpdateFreindListCount();
		}
	}

	void RecvSendFriendPoint(RequestIFun reqIFun)
	{
		if (reqIFun.m_objRecv == null)
			return;
		
		ResSendFriendPoint res = reqIFun.m_objRecv as ResSendFriendPoint;
		if(res.result==E_PROTO_RESULT.ERR_SUCCEED)
		{
			// Swaps in the updated friend entry and reports one point sent to the quest manager.
			MainGameManager.GetClass().ReplaceFriend(res.friend);
			UpdateFreindListCount();
			MainGameManager.GetClass().GetQuestManager().SendFriendShip(1);		
		}
	}

	void RecvAcceptFriendAllPoint(RequestIFun reqIFun)
	{
		if (reqIFun.m_objRecv == null)
			return;
		
		ResReceiveAllFriendPoint res = reqIFun.m_objRecv as ResReceiveAllFriendPoint;
		
		if(res.result == E_PROTO_RESULT.ERR_SUCCEED)
		{
			// Resets the pending count before ForceVisibleNewFriendPoint, so the point badge and
			// flag are cleared.
			MainGameManager.GetClass().b_newFriendPointCount = 0;
			ForceVisibleNewFriendPoint();
			// The gain is the balance after UpdateMoney minus the balance before; for example, 100
			// before and 130 after shows 30 in the point popup. No change shows a notice instead.
			int nowPoint = MainGameManager.GetClass().GetMoney(E_MONEY_TYPE.EMT_FRIENDCASH);
			MainGameManager.GetClass().UpdateMoney(res.friend_point);
			int addFriendPoint = MainGameManager.GetClass().GetMoney(E_MONEY_TYPE.EMT_FRIENDCASH);

			if(addFriendPoint-nowPoint!= 0)
			{
				popup_freindPoint.Show(GameDataManager.GetClass().GetText(29004), GameDataManager.GetClass().GetStaticText (30000927),addFriendPoint-nowPoint);
			}
			else
			{
				OKPopup popup = SystemCommonPopupManager.Instance.GetPopup<OKPopup>();
				if(popup != null) {
					popup.Show ((okFlag) => {}, GameDataManager.GetClass().GetText(29004), GameDataManager.GetClass().GetText(29816));
				}
			}
			
			// Each returned entry replaces the stored friend with updated point flags, which
			// UpdateFreindListCount then uses to set the buttons.
			for(int i=0; i<res.friend_list.Count; ++i)
			{
				MainGameManager.GetClass().ReplaceFriend(res.friend_list[i]);
			}
			
			UpdateFreindListCount();
			UpdateScrollView(0);

			if(LobbySubTopBarController.GetClass() != null)
			{
				LobbySubTopBarController.GetClass().UpdateMoney();
			}
        }
    }

	void RecvSendFriendAllPoint(RequestIFun reqIFun)
	{
		if (reqIFun.m_objRecv == null)
			return;
		
		ResSendAllFriendPoint res = reqIFun.m_objRecv as ResSendAllFriendPoint;
		if(res.result == E_PROTO_RESULT.ERR_SUCCEED)
		{
			for(int i=0; i<res.friend_list.Count; ++i)
			{
				MainGameManager.GetClass().ReplaceFriend(res.friend_list[i]);
			}

			UpdateFreindListCount();
			UpdateScrollView(0);
			// Reports as many sends as friend entries came back.
			MainGameManager.GetClass().GetQuestManager().SendFriendShip(res.friend_list.Count);			

		}
	}

	void RecvRemoveFriend(RequestIFun reqIFun)
	{
		if (reqIFun.m_objRecv == null)
			return;
		
		ResRemoveFriend res = reqIFun.m_objRecv as ResRemoveFriend;
		
		if(res.result == E_PROTO_RESULT.ERR_SUCCEED)
		{
			MainGameManager.GetClass().RemoveFriendUid(res.friend_uid);
			// Takes the server's count rather than incrementing locally.
			removeFriend_Count = res.remove_count;

			int can_removeCount = MainGameManager.GetClass().GetMaxRemoveFriendCount() - removeFriend_Count;
			lbl_removeCount.text = can_removeCount+"/"+MainGameManager.GetClass().GetMaxRemoveFriendCount();

			UpdateFreindListCount();
			UpdateScrollView(0);
		}
	}

	bool isFindFriendRequest = false; 
	void RecvFindFriend(RequestIFun reqIFun)
	{
		if (reqIFun.m_objRecv == null)
			return;
		
		ResFindFriend res = reqIFun.m_objRecv as ResFindFriend;
		if(res.result == E_PROTO_RESULT.ERR_SUCCEED)
		{
			string req_name = res.friend.name;
			string my_name = MainGameManager.GetClass().NetUserInfoMine.User.nickname;
			// A search that finds the player's own nickname gets a notice instead of a request
			// prompt.
			if(req_name != my_name) {
				YesNoPopup popup = SystemCommonPopupManager.Instance.GetPopup<YesNoPopup>();
				popup.Show ((okFlag) => {
					if (okFlag) {
						// Set before RequestFriend so that RecvRequestFriend switches to the
						// request tab instead of redrawing the recommend view.
						isFindFriendRequest = true;
						RequestFriend(res.friend.account_uid);
						m_inputSearch.label.text = string.Empty;
					}
				}, GameDataManager.GetClass().GetText(29004), res.friend.name+GameDataManager.GetClass().GetText(29085));

			}
			else {
				OKPopup popup = SystemCommonPopupManager.Instance.GetPopup<OKPopup>();
				if(popup != null) {
					popup.Show ((okFlag) => {}, GameDataManager.GetClass().GetText(29004), GameDataManager.GetClass().GetText(29086));
				}
			}
		}
		else {
			//검색된 사용자가 없습니다.
			OKPopup popup = SystemCommonPopupManager.Instance.GetPopup<OKPopup>();
			if(popup != null) {
				popup.Show ((okFlag) => {}, GameDataManager.GetClass().GetText(29004), GameDataManager.GetClass().GetText(29087));
			}
		}
	}

	void RecvRequestFriend(RequestIFun reqIFun)
	{
		if (reqIFun.m_objRecv == null)
			return;
		
		ResRequestFriend res = reqIFun.m_objRecv as ResRequestFriend;
		if(res.result == E_PROTO_RESULT.ERR_SUCCEED)
		{
			MainGameManager.GetClass().RemoveRecommendFriendUid(res.request_friend.uid);

			UpdateFreindListCount();
			// A request started from the recommend list just redraws view 1. One started from
			// search switches to tab index 3 and reloads it through OnRadioChange.
			if(!isFindFriendRequest)
				UpdateScrollView(1);
			else
			{
				m_radioTab.SetSelectWithOutCallback(3);
				OnRadioChange(3);
			}
		}
	}

	void RecvAcceptAcceptFriend(RequestIFun reqIFun)
	{
		if (reqIFun.m_objRecv == null)
			return;
		
		ResAcceptAcceptFriend res = reqIFun.m_objRecv as ResAcceptAcceptFriend;
		if(res.result == E_PROTO_RESULT.ERR_SUCCEED) {
			// The accepted user moves from the received-request list into the local friend list
			// without refetching it.
			MainGameManager.GetClass().RemoveAcceptFriendUid(res.accept_friend_uid);
			MainGameManager.GetClass().m_listFriendInfo.Add(res.friend);
			
			UpdateFreindListCount();
			UpdateScrollView(2);
		}
		else if((int)res.result == 12017) {
			OKPopup popup = SystemCommonPopupManager.Instance.GetPopup<OKPopup>();
			if(popup != null) {
				popup.Show ((okFlag) => {}, GameDataManager.GetClass().GetText(29004), GameDataManager.GetClass().GetText(29089));
			}
		}
		else if((int)res.result == 12005) {
			// For result code 12005, the message depends on whether the local friend list is
			// already at the slot maximum.
			if (MainGameManager.GetClass().m_listFriendInfo.Count >= MainGameManager.GetClass().GetMaxFriendSlotCount ()) {
				OKPopup popup = SystemCommonPopupManager.Instance.GetPopup<OKPopup> ();
				if (popup != null) {
					popup.Show ((okFlag) => {}, GameDataManager.GetClass().GetText(29004), GameDataManager.GetClass().GetText(29244));
				}
			}
			else
			{
				OKPopup popup = SystemCommonPopupManager.Instance.GetPopup<OKPopup>();
				if(popup != null) {
					popup.Show ((okFlag) => {}, GameDataManager.GetClass().GetText(29004), GameDataManager.GetClass().GetText(29252));
				}
			}
			
		}
	}

	void RecvRefuseAcceptFriend(RequestIFun reqIFun)
	{
		if (reqIFun.m_objRecv == null)
			return;
		
		ResRefuseAcceptFriend res = reqIFun.m_objRecv as ResRefuseAcceptFriend;
		if(res.result == E_PROTO_RESULT.ERR_SUCCEED) {
			MainGameManager.GetClass().RemoveAcceptFriendUid(res.accept_friend_uid);

			UpdateScrollView(2);
			UpdateFreindListCount();
		}
	}

	void RecvCancelRequestFriend(RequestIFun reqIFun)
	{
		if (reqIFun.m_objRecv == null)
			return;
		
		ResCancelRequestFriend res = reqIFun.m_objRecv as ResCancelRequestFriend;
		if(res.result == E_PROTO_RESULT.ERR_SUCCEED) {
			
			MainGameManager.GetClass().RemoveRequestFriendUid(res.request_friend_uid);
			UpdateFreindListCount();
			UpdateScrollView(3);
		}
	}

	void RecvFriendInfo(RequestIFun reqIFun)
	{
		if (reqIFun.m_objRecv == null)
			return;

		ResFriendInfo res = reqIFun.m_objRecv as ResFriendInfo;
		if(res.result == E_PROTO_RESULT.ERR_SUCCEED) {
			// Stored before FriendInfoUIShow, so FriendInfoSetting on the info screen runs after
			// the data is in MainGameManager.
			MainGameManager.GetClass().pbufFriendCharacter = res.friend_info;
			FriendInfoUIShow();
		}
	}

	#endregion


}
