/*
 * Runs the party setup screen for an AI party raid stage: the player picks up to two friends from
 * a recommended tab or a friend list tab, compares the combined combat power with the stage's
 * advice, and starts the battle. Show reads the chosen stage, fills the player's own info,
 * subscribes CompareCombatPower to money updates and clears earlier picks; Hide unsubscribes, so
 * the two calls go in pairs. AddSelectFriendList toggles a friend in fin_select_friend and keeps
 * the two member panels and the friend power sum in step. BattleStart sends a shop purchase and an
 * enter request, and the enter reply pairs the returned friend data with friends_uid by position
 * before changing scene.
 */
using UnityEngine;
using System.Collections;
using the_nine_define;
using System.Collections.Generic;


public class PartyComposeBase : MonoBehaviour {

	public UILabel lbl_select_friend_count;
	public UILabel lbl_advise_combatPower;
	public UILabel lbl_party_combatPower;
	public UILabel lbl_no_friend_msg;

	public CRadioBtnCtrl m_radioTab ;
	public CButton btn_battleStart;

	/// <summary>
	/// These are the two panels for picked friends; panel i shows fin_select_friend[i].
	/// </summary>
	public MemberInfoSlot[] m_memberSmallInfo = new MemberInfoSlot[2];
	public GameObject[] m_scrollViews;

	public GameObject[] obj_mySmallInfo;
	public GameObject[] obj_raid_level;

	public PopupReadyForBattle m_readyForBattle;

	/// <summary>
	/// Slots that currently show a selection mark, collected by AddMemberSlot so that ResetData can
	/// clear them.
	/// </summary>
	private List<MemberInfoSlot> list_memberSlot = new List<MemberInfoSlot>();
	
	private List<the_nine_messages_game_friend.PbufFriendInfo> fin_select_friend = new List<the_nine_messages_game_friend.PbufFriendInfo>();


	#region Declare Member Value
	private int stage_id;
	private int indexTap = 0;

	private int my_combatPower;
	/// <summary>
	/// This is the sum of the picked friends' combat power only. The player's own power is kept in
	/// my_combatPower and added in CompareCombatPower.
	/// </summary>
	private int paryt_total_combatPower = 0;

	private int m_nBattleItemCount = 0;

	/// <summary>
	/// Filled by BattleStart and read by RecvEnterPartyRaidStage, whose friend entries are matched
	/// to these uids by index.
	/// </summary>
	private List<string> friends_uid = new List<string>();

	private DTAiPartyRaidStageInfo dtStageInfo;

	#endregion

	void OnDisable()
	{
		if (UIAtlasManager.Instance != null) {
			UIAtlasManager.Instance.UnLoadUIAtlasMat (E_ATLAS_TYPE.CommonBGAtlas);
		}
	}

	void OnEnable () {
		UIAtlasManager.Instance.LoadUIAtlasMat (E_ATLAS_TYPE.CommonBGAtlas, false);		
	}

	public int SelectFriendCount() {
		return fin_select_friend.Count;
	}

	public void Init () {
		lbl_no_friend_msg.text = GameDataManager.GetClass ().GetText (29077);

		m_radioTab.m_funcSelect = OnRadioChange;
		// BattleStart runs when the ready popup reports a start.
		m_readyForBattle.Init (BattleStart);
	}

	void ResetData () {

		// Panels are cleared without the scale animation, and only when something was picked.
		if(fin_select_friend.Count > 0)
		{
			for(int i =0; i < m_memberSmallInfo.Length; i++)
			{
				m_memberSmallInfo[i].ShowYesNoData(false , false);
			}
		}

		if(list_memberSlot.Count > 0)
		{	
			for(int k = 0; k < list_memberSlot.Count; k++ )
			{
				list_memberSlot[k].SetSelectMark(false);
			}
		}

		fin_select_friend.Clear();
		list_memberSlot.Clear();

		m_readyForBattle.btn_start.SetActiveButton(false);
	}

	public void Show ()
	{
		PartyRaidController.GetClass ().n_step = 2;

		this.gameObject.SetActive(true);
		m_readyForBattle.Show();

		paryt_total_combatPower = 0;
		m_nBattleItemCount = 0;

		// The stage comes from MainGameManager, so it must be set before Show is called.
		stage_id = MainGameManager.GetClass().m_nNowSelectAiPartyRaidStageTid;

		dtStageInfo = GameDataManager.GetClass().GetDTAiPartyRaidStageInfo(stage_id);

		if(dtStageInfo != null)
		{
			DTStageClearReward dt =  GameDataManager.GetClass().GetDTStageClearReward(dtStageInfo.nClearRewardTableTid);
			List<DTJewelInfo> dgreward = new List<DTJewelInfo>();
			
			for(int k = 0; k < dt.m_arrRewardItem.Length; k++)
			{
				DTJewelInfo dgReward = GameDataManager.GetClass().GetDTJewelInfo(dt.m_arrRewardItem[k].RewardItemTid);
				
				if(dgReward != null)
					dgreward.Add(dgReward);
				else
					continue;
			}


			lbl_advise_combatPower.text = UtilityEx.SetCountComma(dtStageInfo.nAdviceAttack + dtStageInfo.nAdviceDefence);

			lbl_select_friend_count.text = "0" + "/2";
		}

		SetRaidLevel();

		MyDataInit();

		// This pairs with the removal in Hide; calling Show twice without Hide subscribes the
		// handler twice.
		MainGameManager.GetClass ().UpdateMoneyEvent += CompareCombatPower;

		ResetData();

		CompareCombatPower();

		m_readyForBattle.btn_start.SetActiveButton(false);

	}

	void SetRaidLevel()
	{
		// Levels are 1-based: level 1 shows the first marker and hides the rest. A level outside
		// the array leaves every marker hidden.
		int lv = (int)dtStageInfo.m_nlevel-1;

		for(int i =0; i < obj_raid_level.Length; i++)
		{
			if(i == lv)
			{
				obj_raid_level[i].SetActive(true);
			}else
			{
				obj_raid_level[i].SetActive(false);
			}
		}
	}

	void MyDataInit ()
	{
		// obj_mySmallInfo is read by position: icon sprite, nickname label, level label, combat
		// power label.
		UISprite spr = obj_mySmallInfo[0].GetComponent<UISprite>();

		the_nine_messages_game.PbufCharacter ch = MainGameManager.GetClass ().GetSelectedCharacter ();
		DTCharacterInfo info = GameDataManager.GetClass ().GetDTCharacterInfo ((ch.char_id));

		UtilityEx.SetAtlasAndSpr(info.nIconAtlasResTid, spr, info.strIconName02, false);
	
		NetUserInfo userInfo = MainGameManager.GetClass().NetUserInfoMine;

		my_combatPower = (int)PbufCharacterExtensions.GetCombatPower(ch, userInfo);




		obj_mySmallInfo[1].GetComponent<UILabel>().text = MainGameManager.GetClass().NetUserInfoMine.User.nickname;
		obj_mySmallInfo[2].GetComponent<UILabel>().text = "LV "+ch.level;

		obj_mySmallInfo[3].GetComponent<UILabel>().text = GameDataManager.GetClass().GetStaticText(30000728) + UtilityEx.SetCountComma(my_combatPower);

		CompareCombatPower();
	}

	public void OnRadioChange( int value )
	{
		indexTap = value;

		// Only the active tab sends a list request.
		for (int i = 0; i < m_scrollViews.Length; i++)
		{
			if(i == indexTap)
			{
				m_scrollViews[i].SetActive(true);
				GetFriendListInit(i);
			}else{
				m_scrollViews[i].SetActive(false);
			}
		}

		// Zeroing the momentum stops any scrolling left over in the newly shown view.
		m_scrollViews[indexTap].GetComponent<UIDraggablePanel2>().currentMomentum = Vector3.zero;
	}

	public void NoFriendMsg (bool b)
	{
		lbl_no_friend_msg.gameObject.SetActive(b);	
	}
	
	private void GetFriendListInit(int type) {
		// Tab 0 requests recommended friends and tab 1 requests the friend list; any other tab
		// sends no request.
		switch(type) {
		case 0:
			NoFriendMsg(false);

			Singleton<IFunNetworkManager>.Instance.ReqRecommendFriendList (RecvRecommendFriendList);
		break;
		case 1:
			Singleton<IFunNetworkManager>.Instance.ReqFriendList (RecvFriendList);
			break;
		default:
			break;
		}
	}

	public void Hide () {
		this.gameObject.SetActive(false);
		m_readyForBattle.gameObject.SetActive(false);

		MainGameManager.GetClass ().UpdateMoneyEvent -= CompareCombatPower;
	}

	public bool isCheckFriendUid (string uid)
	{
		for(int i =0; i < fin_select_friend.Count; i++)
		{
			if(fin_select_friend[i].account_uid  == uid)
			{
				return true;
			}
		}

		return false;
	}

	public IEnumerator AddSelectFriendList(the_nine_messages_game_friend.PbufFriendInfo fr)
	{
		// Picking the same friend again removes them, and adds beyond two are ignored. For
		// example, with A and B picked, removing A leaves [B]: panel 1 animates to empty and panel
		// 0 is refilled with B, so picks always fill the panels from the front.
		if(!fin_select_friend.Contains(fr))
		{
			if(fin_select_friend.Count < 2)
			{
				fin_select_friend.Add(fr);
				m_memberSmallInfo[fin_select_friend.Count - 1].SetMember(fr);
				m_memberSmallInfo[fin_select_friend.Count - 1].ShowYesNoData(true, false);
				paryt_total_combatPower += fr.combat_power;
			}
		}else if(fin_select_friend.Contains(fr))
		{
			fin_select_friend.Remove(fr);
			paryt_total_combatPower -= fr.combat_power;
			m_memberSmallInfo[fin_select_friend.Count].ShowYesNoData(false, true);

			for( int i =0; i < fin_select_friend.Count; i++)
			{
				m_memberSmallInfo[i].SetMember(fin_select_friend[i]);
			}
		}

		// The button, the power colour and the tutorial update one frame after the list changes.
		yield return null;

		if(fin_select_friend.Count >= 2)
		{
			m_readyForBattle.btn_start.SetActiveButton(true);
		}else
		{
			m_readyForBattle.btn_start.SetActiveButton(false);
		}

		CompareCombatPower();		

		// The tutorial is requested each time the count reaches exactly two.
		if(fin_select_friend.Count == 2)
		{
			Singleton<TutorialManager>.Instance.PlayTutorial( eMain_Tutorial_Steps.Party_Raid );
		}

		yield return null;
	}

	public void AddMemberSlot(MemberInfoSlot slot)
	{
		// Slots for friends who are already picked are recorded and marked, and other slots have
		// their mark cleared, so reused slots show the right state.
		bool isContent = isCheckFriendUid(slot.uId);

		if(isContent)
		{
			list_memberSlot.Add(slot);
		}

		slot.SetSelectMark(isContent);
	}

	void CompareCombatPower ()
	{
		DTAiPartyRaidStageInfo info = GameDataManager.GetClass().GetDTAiPartyRaidStageInfo(stage_id);

		// The thresholds sit 10% either side of nAdviceAttack alone. With a value of 1000, a total
		// of 1100 or more is green, 900 to 1099 is white, and below 900 is red.
		float plus_advise = info.nAdviceAttack + (float)((float)info.nAdviceAttack * 0.1f);
		float minus_advise = info.nAdviceAttack - (float)((float)info.nAdviceAttack * 0.1f);

		int total_combatPower = paryt_total_combatPower + my_combatPower;
		
		if(total_combatPower >= plus_advise)
		{
			lbl_party_combatPower.color = Color.green;
		}
		else if(total_combatPower < plus_advise &&  total_combatPower >= minus_advise)
		{
			lbl_party_combatPower.color = Color.white;
		}
		else if(total_combatPower < minus_advise)
		{
			lbl_party_combatPower.color = Color.red;
		}

		lbl_party_combatPower.text = UtilityEx.SetCountComma((paryt_total_combatPower+my_combatPower));
		lbl_select_friend_count.text = fin_select_friend.Count + "/2";

		int count = MainGameManager.GetClass().GetTicketCount(E_TICKET_TYPE.AI_PARTY_RAID_TICKET);


		// The ready effect needs both two picks and enough raid tickets for the stage.
		bool flag_raid_rebirth_btn = false;

		if(count >= info.nTicketCount)
		{
			flag_raid_rebirth_btn = true;
		}

		if(fin_select_friend.Count == 2 && flag_raid_rebirth_btn)
		{
			m_readyForBattle.obj_startPossibleEffect.SetActive(true);
		}else
		{
			m_readyForBattle.obj_startPossibleEffect.SetActive(false);
		}

		m_readyForBattle.SetGoodsItem (E_TICKET_TYPE.AI_PARTY_RAID_TICKET, info.nTicketCount);
	}

	void BattleStartReady ()
	{
		m_readyForBattle.Show ();
	}

	void BattleStart ()
	{
		
		friends_uid.Clear ();

		for (int i = 0; i < fin_select_friend.Count; i++) {
			friends_uid.Add(fin_select_friend[i].account_uid);
		}

		if (dtStageInfo != null) {
				the_nine_messages_game.PbufAccountInven inven = MainGameManager.GetClass ().NetUserInfoMine.Inven;
				// A full jewel inventory shows a message and stops before any request is sent.
				if (PbufAccountInvenExtensions.JewelInvenIsFull (inven)) {
					OKPopup popup = SystemCommonPopupManager.Instance.GetPopup<OKPopup> ();
					if (popup != null) {
						popup.Show (null, GameDataManager.GetClass ().GetText (29004), GameDataManager.GetClass ().GetText (29812), string.Empty);
					}
					return;
				}

				// This is set before the requests; RecvEnterPartyRaidStage clears it again and
				// re-enables the start button if entry fails.
				KeyListener.GetClass().isPlaySequence = true;

				m_readyForBattle.btn_start.SetActiveButton(false);
				m_readyForBattle.obj_startPossibleEffect.SetActive(false);

				// The purchase and the entry request are sent together with the same useStageItem,
				// and RecvBuyShopItems handles the purchase reply.
				Singleton<IFunNetworkManager>.Instance.RequestBuyShopItems (m_readyForBattle.useStageItem, E_SHOP_TAB.STAGE, RecvBuyShopItems);

				Singleton<IFunNetworkManager>.Instance.ReqEnterPartyRaidStage (friends_uid, m_readyForBattle.useStageItem, (int)dtStageInfo.m_dungeonType, dtStageInfo.m_nlevel, stage_id , RecvEnterPartyRaidStage);
		}


	}


	void RecvFriendList (RequestIFun reqIFun) {
		// A missing reply is ignored and the UI does not change.
		if (reqIFun.m_objRecv == null) {
			return;
		}
		the_nine_messages_game_friend.ResFriendList resFriendList = reqIFun.m_objRecv as the_nine_messages_game_friend.ResFriendList;


		if (resFriendList.result == the_nine_messages_result.E_PROTO_RESULT.PROTO_RESULT_OK) {
			if(resFriendList.list != null)
			{
				MainGameManager.GetClass().m_listFriendInfo = resFriendList.list.friend_list;

				// An empty list shows the no-friend text instead of refreshing the view.
				if(resFriendList.list.friend_list.Count > 0)
				{
					lbl_no_friend_msg.gameObject.SetActive(false);
					m_scrollViews[1].GetComponent<PartyMemberScrollView>().ResetData();
				}else
				{
					NoFriendMsg(true);
				}

			}
		}
	}

	void RecvRecommendFriendList (RequestIFun reqIFun) {
		if (reqIFun.m_objRecv == null) {
			return;
		}
		the_nine_messages_game_friend.ResRecommendFriendList resRecommend = reqIFun.m_objRecv as the_nine_messages_game_friend.ResRecommendFriendList;

		if (resRecommend.result == the_nine_messages_result.E_PROTO_RESULT.PROTO_RESULT_OK) {
			if(resRecommend.friend_list != null)
			{
				MainGameManager.GetClass().m_listRecommendFriendInfo = resRecommend.friend_list;

				// An empty recommendation list leaves the view as it was and shows no message.
				if(resRecommend.friend_list.Count > 0)
				{
					m_scrollViews[0].GetComponent<PartyMemberScrollView>().ResetData();
				}
			}
		}
	}

	void RecvEnterPartyRaidStage (RequestIFun reqIFun) {
		if (reqIFun.m_objRecv == null) {
			return;
		}
		the_nine_messages_game_friend.ResEnterPartyRaidStage resPartyRaid = reqIFun.m_objRecv as the_nine_messages_game_friend.ResEnterPartyRaidStage;
		
		if (resPartyRaid.result == the_nine_messages_result.E_PROTO_RESULT.PROTO_RESULT_OK) {

			
			MainGameManager.GetClass().UpdateTicket(resPartyRaid.ticket);

			MainGameManager.GetClass().m_listSelectPartyUserInfoForAiPartyRaid.Clear();

			for(int i =0; i < resPartyRaid.friend.Count; i++)
			{
				// friends_uid[i] must line up with resPartyRaid.friend[i].
				NetUserInfo netInfo = MainGameManager.GetClass().CreateFriendUserInfo( resPartyRaid.friend[i], friends_uid[i]);

				MainGameManager.GetClass().m_listSelectPartyUserInfoForAiPartyRaid.Add(netInfo);
			}

			MainGameManager.GetClass().RunSceneChaneForCreateFade(E_SCENE_TYPE.FRIEND_RAID, "BattleSceneBase");
		}else
		{
			KeyListener.GetClass().isPlaySequence = false;
			m_readyForBattle.btn_start.SetActiveButton(true);
		}
	}

	void RecvBuyShopItems (RequestIFun reqIFun) {
		
		if (reqIFun.m_objRecv == null) {
			return;
		}
		
		the_nine_messages_game.ResBuyShopItems resShopItem =  reqIFun.m_objRecv as the_nine_messages_game.ResBuyShopItems;

		Fun.FunDebug.Log("Received an echo message: {0}", resShopItem.result);
		// On success, each part of the purchase is applied to money, tickets and inventory; on
		// failure, the chosen stage items are cleared.
		if (resShopItem.result == the_nine_messages_result.E_PROTO_RESULT.PROTO_RESULT_OK) {
			
			the_nine_messages_game.PbufAccountInven inven = MainGameManager.GetClass().NetUserInfoMine.Inven;
			
			MainGameManager master = MainGameManager.GetClass();
			
			master.UpdateMoneyList(resShopItem.money);
			master.UpdateMoneyList(resShopItem.buy_moneys);
			
			//tickets
			master.UpdateTicketList(resShopItem.tickets);
			
			//consumes
			PbufAccountInvenExtensions.AcquireConsumeItemList(inven, resShopItem.consumes);
			
			
			//equips
			PbufAccountInvenExtensions.AcquireEquipItemList(inven, resShopItem.equips, true, true);
			
			
			//DG jewels
			PbufAccountInvenExtensions.AcquireJewelItemList(inven, resShopItem.jewels, true, true);
		}else
		{
			MainGameManager.GetClass().ClearStageItem();
		}
	}
}
