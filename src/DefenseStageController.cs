/*
 * Runs the defense stage lobby screen, where the player picks a difficulty slot and exactly two of
 * three defense characters, then starts the stage. The screen shows the party's summed combat
 * power, colored against the stage's recommended power. Init wires the three character buttons
 * once, and each Show rebuilds state through InitData and then SetLevel(0), which needs the town
 * id that InitData fills in. Character taps go through ChoiceCharacter into UpdateCharacterData
 * and slot taps go through SetLevel into UpdateStageData; both paths end in CompareCombatPower.
 * Starting sends a shop purchase and a stage-entry request, whose callbacks update the inventory
 * or change scene and clear KeyListener's isPlaySequence on failure.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using the_nine_define;
using the_nine_messages_game;
using the_nine_messages_game_town;
using the_nine_messages_result;

using Fun;

public class DefenseStageController : LobbyUIControllerBase
{
	public GameObject[] obj_selectIcon = new GameObject[3];
	public GameObject[] obj_smallSelectLevel = new GameObject[5];
	public CButton[] btn_select = new CButton[3];
	public PopupReadyForBattle m_readyForBattle;
	public DefenceStageLevelSlot[] levelRewardSlot = new DefenceStageLevelSlot[5];
	/// <summary>
	/// Stage rows for the current town, loaded in InitData; its count decides how many of the five
	/// reward slots receive data.
	/// </summary>
	private List<DTDefenseStageInfo> list_defenseStageInfo;
	public CButton btnStart;
	private UILabel lbl_total_combatPower;				// 총 전투력
	private UILabel lbl_advise_combatPower;				// 추천 전투력
	public CharViewController[] m_charView = new CharViewController[3];
	/// <summary>
	/// Zero-based slot index; the stage enum is one higher, so slot 0 asks for
	/// E_DEFENSE_STAGE_LEVEL value 1.
	/// </summary>
	private int select_stageLevel = 0;					// 선택한 단계
	
	private int town_id = 0;
	private int m_nBattleItemCount = 0;					// 입장 아이템 수

	/// <summary>
	/// Ids of the chosen defense characters, which ChoiceCharacter keeps at two or fewer; starting
	/// needs exactly two.
	/// </summary>
	private List<int> list_partyCharacterId = new List<int>();
	private UILabel[] lbl_select_msg = new UILabel[3];
	/// <summary>
	/// (level, combat power) per defense character, in the same order as btn_select, so
	/// UpdateCharacterData reads it with the matching button index.
	/// </summary>
	private List<KeyValuePair<int, uint>> characterStatusData = new List<KeyValuePair<int, uint>>();
	private UILabel[] lbl_char_lv = new UILabel[3];
	private UILabel[] lbl_char_combatPower = new UILabel[3];
	/// <summary>
	/// The player's own combat power, which is added to every party total.
	/// </summary>
	private uint my_combatpower = 0;
	private uint total_combatPower = 0;
	private int advise_combatpower = 0;

	public override E_LOBBY_UI_SUB_TYPE UI_TYPE
	{
		get{ return E_LOBBY_UI_SUB_TYPE.DEFENSE_STAGE; }
	}

	/// <summary>
	/// Unloads the five atlases that OnEnable loads, and does nothing when the atlas manager
	/// instance is null.
	/// </summary>
	void OnDisable()
	{
		if( UIAtlasManager.Instance != null )
		{
			UIAtlasManager.Instance.UnLoadUIAtlasMat( E_ATLAS_TYPE.GeneralItemInfoPopup );
			UIAtlasManager.Instance.UnLoadUIAtlasMat( E_ATLAS_TYPE.zefsmallLight );
			UIAtlasManager.Instance.UnLoadUIAtlasMat( E_ATLAS_TYPE.Light_Line_under );
			UIAtlasManager.Instance.UnLoadUIAtlasMat( E_ATLAS_TYPE.DefenceStageAtlas );
            UIAtlasManager.Instance.UnLoadUIAtlasMat(E_ATLAS_TYPE.PartyRaidUIAtlas);
		}
	}

	void OnEnable()
	{
		UIAtlasManager.Instance.LoadUIAtlasMat( E_ATLAS_TYPE.GeneralItemInfoPopup, false );
		UIAtlasManager.Instance.LoadUIAtlasMat( E_ATLAS_TYPE.zefsmallLight, false );
		UIAtlasManager.Instance.LoadUIAtlasMat( E_ATLAS_TYPE.Light_Line_under, false );
		UIAtlasManager.Instance.LoadUIAtlasMat( E_ATLAS_TYPE.DefenceStageAtlas, false );
        UIAtlasManager.Instance.LoadUIAtlasMat(E_ATLAS_TYPE.PartyRaidUIAtlas, false);
	}

	/// <summary>
	/// Binds labels and buttons by child path. Each button's index is set to a defense character
	/// id, so ChoiceCharacter receives the id rather than the slot. The id list must hold at least
	/// three entries or the indexing throws. The ready popup gets OnStartButton as its start
	/// callback.
	/// </summary>
	public override void Init()
	{
		List<int> characterList = MainGameManager.GetClass().GetDefenseCharaterIdList();
		for( int i = 0; i < lbl_char_lv.Length; ++i )
		{
			lbl_char_lv[i] = base.transform.FindChild( string.Format( "Status/lv_{0}", i ) ).GetComponent<UILabel>();
			lbl_char_combatPower[i] = base.transform.FindChild( string.Format( "Status/combatPower_{0}", i ) ).GetComponent<UILabel>();
			btn_select[i] = base.transform.FindChild( string.Format( "spr_flag_{0}", i ) ).GetComponent<CButton>();
			btn_select[i].m_nBtnIndex = characterList[i];
			btn_select[i].m_btnFunReleaseWithIndex = ChoiceCharacter;
			lbl_select_msg[i] = base.transform.FindChild( string.Format( "lbl_select_msg_{0}", i ) ).GetComponent<UILabel>();
			lbl_select_msg[i].text = string.Format( "{0}", GameDataManager.GetClass().GetText( 29271 ) );
		}
		lbl_advise_combatPower = base.transform.FindChild( "lbl_advise_power_value" ).GetComponent<UILabel>();
		lbl_total_combatPower = base.transform.FindChild( "lbl_party_power_value" ).GetComponent<UILabel>();
		lbl_total_combatPower.text = string.Empty;
		lbl_advise_combatPower.text = string.Empty;

		m_readyForBattle.Init( OnStartButton );
	}

	public override void Show()
	{
		base.Show ();

		// InitData must run first, because SetLevel reads town_id and the stage rows that InitData
		// loads.
		InitData();
		SetLevel( 0 );

		m_readyForBattle.Show();

		//start 버튼
		bool canStart = list_partyCharacterId.Count == 2;
		// InitData has just emptied the party, so canStart is false here and the start button
		// opens disabled.
		m_nBattleItemCount = 0;
		btnStart.SetActiveButton( canStart );


		//메인 페이지로
		LobbySubTopBarController.GetClass().sub_bg[0].SetActive(true);
		LobbySubTopBarController.GetClass().sub_bg[1].SetActive(false);
		// 열릴때마다 상단바 재배치를 해준다.
		LobbySubTopBarController.GetClass().OnEnable ();
	}

	public override void Hide()
	{
		base.Hide();
		// Turns off the character previews that InitData turned on.
		for( int i = 0; i < m_charView.Length; ++i )
		{
			m_charView[i].gameObject.SetActive( false );
		}
	}

	/// <summary>
	/// Resets the selection display and loads the stage rows for the selected character's town into
	/// the reward slots (at most five, the size of the slot array). It then fills the level and
	/// power labels and the previews for each defense character. The defense id list needs at least
	/// three entries for the label and preview loops.
	/// </summary>
	private void InitData()
	{
		for(int i = 0; i < obj_selectIcon.Length; i++ )
		{	
			obj_selectIcon[i].gameObject.SetActive(false);
			btn_select[i].SetBtnAlpha( 0.5f );
			lbl_select_msg[i].gameObject.SetActive(true);
		}
		list_partyCharacterId = new List<int>();
		town_id = MainGameManager.GetClass().GetSelectedCharacter().town_tid;
		list_defenseStageInfo = GameDataManager.GetClass().GetDefenseStageList( town_id );
		for( int i = 0; i < list_defenseStageInfo.Count; ++i)
		{
			levelRewardSlot[i].DataInit( list_defenseStageInfo[i] );
			levelRewardSlot[i]._stageIdCallBack = SetLevel;
		}

		PbufCharacter character = MainGameManager.GetClass().GetSelectedCharacter();
		NetUserInfo netUserInfo = MainGameManager.GetClass().NetUserInfoMine;

		// The party total starts as the player's own power alone, before any character is chosen.
		uint my_combatPower = character.GetCombatPower( netUserInfo );

		lbl_total_combatPower.text = string.Format( "{0}", UtilityEx.SetCountComma( my_combatPower ) );
		this.my_combatpower = my_combatPower;
		this.total_combatPower = my_combatPower;
		// 간단 정보창을 켜기 위한 추가작업
		List<int> defenceCharacterIdList = MainGameManager.GetClass().GetDefenseCharaterIdList();
		characterStatusData.Clear();
		for( int i = 0; i < defenceCharacterIdList.Count; ++i )
		{
			int level = MainGameManager.GetClass().GetDefenseCharacterLevel( defenceCharacterIdList[i] );
			uint combatPower = MainGameManager.GetClass().GetDefenseCharacterCombatPower( defenceCharacterIdList[i] );

			characterStatusData.Add( new KeyValuePair<int, uint>( level, combatPower ) );
			lbl_char_lv[i].text = string.Format( "LV {0}", characterStatusData[i].Key );
			lbl_char_combatPower[i].text = string.Format( "{0}", UtilityEx.SetCountComma( characterStatusData[i].Value ) );
		}
		for( int i = 0; i < m_charView.Length; ++i )
		{
			m_charView[i].gameObject.SetActive( true );
			// The job type is the character id minus one, so id 1 maps to job value 0.
			m_charView[i].SetSelectChar( 
				(E_CHAR_JOB_TYPE)(defenceCharacterIdList[i] - 1), 
				false, 
				0f, 
				CharViewController.eSET_CHARACTER_AFTER_MOTION.DEFENCE_TOWN );
			m_charView[i].RunEquipItemsForNormal( defenceCharacterIdList[i] );
		}
	}

	/// <summary>
	/// Colors the party total against a band of plus or minus 10% around the recommended power.
	/// With a recommendation of 10000 the band is 9000 to 11000: 11500 turns green, 9500 white and
	/// 8000 red. A recommendation of 0 makes both bounds 0, so any total is green.
	/// </summary>
	private void CompareCombatPower()
	{
		float useColor_Start = advise_combatpower + ( advise_combatpower * 0.1f );
		float useColor_End   = advise_combatpower - ( advise_combatpower * 0.1f );

		// 초록색
		if( (float)total_combatPower >= useColor_Start )
		{
			lbl_total_combatPower.color = Color.green;
		}
		// 흰색
		else if( (float)total_combatPower < useColor_Start && (float)total_combatPower >= useColor_End )
		{
			lbl_total_combatPower.color = Color.white;
		}
		// 빨강색
		else if( (float)total_combatPower < useColor_End )
		{
			lbl_total_combatPower.color = Color.red;
		}
	}
	private void UpdateStageData()
	{
		// The slot index is shifted up by one into the stage enum. The recommended power and
		// ticket count of that stage then feed the label and the ready popup.
		DTDefenseStageInfo tempInfo = GameDataManager.GetClass().GetDTDefenseStageInfo( town_id, (E_DEFENSE_STAGE_LEVEL)(select_stageLevel + 1) );
		
		advise_combatpower = tempInfo.nCombatPoint;
		lbl_advise_combatPower.text = string.Format( "{0}", UtilityEx.SetCountComma( advise_combatpower ) );

		m_readyForBattle.SetGoodsItem( E_TICKET_TYPE.STAGE, tempInfo.nTicketCount );
		CompareCombatPower();
	}

	/// <summary>
	/// Rebuilds the total from zero. For each chosen id it finds the button holding that id and
	/// adds the power stored at the same index, then adds the player's own power. Own power 5000
	/// with picks of 3000 and 2000 gives 10000.
	/// </summary>
	private void UpdateCharacterData()
	{
		total_combatPower = 0;
		for( int i = 0; i < list_partyCharacterId.Count; ++i )
		{
			for( int j = 0; j < btn_select.Length; ++j )
			{
				if( list_partyCharacterId[i] == btn_select[j].m_nBtnIndex )
				{
					total_combatPower += characterStatusData[j].Value;
				}
			}
		}
		total_combatPower += my_combatpower;
		
		bool canStart = list_partyCharacterId.Count == 2;
		btnStart.SetActiveButton( canStart );
		lbl_total_combatPower.text = string.Format( "{0}", UtilityEx.SetCountComma( total_combatPower ) );

		CompareCombatPower();
	}

	/// <summary>
	/// Highlights only the slot at level and hides the rest, so a level outside 0 to 4 hides them
	/// all. Reward slots also call this back when the player taps one.
	/// </summary>
	private void SetLevel( int level )
	{
		select_stageLevel = level;

		for(int i = 0; i < levelRewardSlot.Length; i++)
		{
			if( i == level )
			{
				levelRewardSlot[i].SelectIconShow( level );
				obj_smallSelectLevel[i].SetActive( true );
			}
			else
			{
				levelRewardSlot[i].SelectIconHide();
				obj_smallSelectLevel[i].SetActive( false );
			}
		}

		UpdateStageData();

		bool canStart = list_partyCharacterId.Count == 2;
		btnStart.SetActiveButton( canStart );
		// Tutorial
		Singleton<TutorialManager>.Instance.PlayTimeLimitContentTutorial( E_CONTENT_TYPE.DEFENSE_STAGE );
	}

	/// <summary>
	/// Toggles the tapped character. Below two picks, an unchosen id is added and a chosen one is
	/// removed. At two picks only removals take effect, so a third character can join only after
	/// one is deselected. Totals update after the loop, and the tutorial is triggered once the pair
	/// is full.
	/// </summary>
	private void ChoiceCharacter( int id )
	{
		for(int i = 0; i < obj_selectIcon.Length; i++ )
		{
			
			if( list_partyCharacterId.Count < 2 )
			{
				if( !list_partyCharacterId.Contains(id) )
				{
					if( btn_select[i].m_nBtnIndex == id )
					{
						btn_select[i].SetBtnAlpha( 1f );
						obj_selectIcon[i].SetActive( true );
						lbl_select_msg[i].gameObject.SetActive(false);
						m_charView[i].PlayDefenseSelectMotion();
						list_partyCharacterId.Add(id);
					}
				}
				else
				{
					if( btn_select[i].m_nBtnIndex == id )
					{
						btn_select[i].SetBtnAlpha( 0.5f );
						obj_selectIcon[i].SetActive( false );
						lbl_select_msg[i].gameObject.SetActive(true);
						list_partyCharacterId.Remove(id);
					}
				}
			}
			else
			{
				if( btn_select[i].m_nBtnIndex == id )
				{
					btn_select[i].SetBtnAlpha( 0.5f );
					obj_selectIcon[i].SetActive( false );
					lbl_select_msg[i].gameObject.SetActive(true);
					list_partyCharacterId.Remove(id);
				}
			}
		}

		UpdateCharacterData();
		if( list_partyCharacterId.Count == 2 )
		{
			// Tutorial
			Singleton<TutorialManager>.Instance.PlayTimeLimitContentTutorial( E_CONTENT_TYPE.DEFENSE_STAGE );
		}
	}

	private void OnBtnReadyForBattle()
	{
		m_readyForBattle.Show();
	}

	private void OnStartButton()
	{
		// Outside the content's open hours, confirming the popup sends the player back into the
		// town and sets the lobby start type to BASE.
		if( !GameDataManager.GetClass().InContentsTime( E_CONTENT_TYPE.DEFENSE_STAGE ) )
		{
			OKPopup popup = SystemCommonPopupManager.Instance.GetPopup<OKPopup>( null );
			if( popup != null )
			{
				popup.Show( (b) =>
				{
					// 로비로 보내야지
					// 타운 들어가
					Singleton<IFunNetworkManager>.Instance.SendEnterTown
						( MainGameManager.GetClass().GetSelectedCharacter().town_tid );
					// No.38207 디펜스로 바로 타운에 들어가지는 문제 수정
					MainGameManager.GetClass().m_lobbyStartSubType = E_LOBBY_UI_SUB_TYPE.BASE;

				},
				GameDataManager.GetClass().GetText( 29004 ),
				GameDataManager.GetClass().GetText( 29867 ),
				string.Empty
				);
			}
			
		}
		else
		{
			// 네트웍으로 보내고
			KeyListener.GetClass().isPlaySequence = true;
			// 네트워크 통신 전에 파티캐릭터 정보를 유지해 둔다.
			MainGameManager.GetClass().SetDefensePartyCharacters( list_partyCharacterId );

			// Stored on the game manager as the current stage type, one above the zero-based slot
			// index.
			E_DEFENSE_STAGE_LEVEL request_level = (E_DEFENSE_STAGE_LEVEL)( select_stageLevel + 1 );
			// 전장 타입
			MainGameManager.GetClass().m_eNowSelectDefenseLevel = request_level;
			PbufAccountInven inven = MainGameManager.GetClass().NetUserInfoMine.Inven;
			// Requests go out only while the consumable inventory has room. The purchase of the
			// items chosen in the ready popup and the entry request are sent one after the other,
			// without waiting for the purchase reply.
			if( !inven.isConsumItemFull() )
			{
				
				// 아이템 구매 우선.
				Singleton<IFunNetworkManager>.Instance.RequestBuyShopItems( m_readyForBattle.useStageItem, E_SHOP_TAB.USE_ITEmS_PARTYDEFENFSE, this.RecvBuyShopItems );
				// 디펜스 입장 정보 요청
				Singleton<IFunNetworkManager>.Instance.RequestEnterDefenseStage( list_partyCharacterId, request_level, this.RecvEnterDefenseStage );
			}
			else
			{
				// When the inventory is full, the sequence flag set above is cleared and a notice
				// is shown instead of any request.
				KeyListener.GetClass().isPlaySequence = false;
				OKPopup popup = SystemCommonPopupManager.Instance.GetPopup<OKPopup>( null );
				if( popup != null )
				{
					popup.Show( (b) =>
					{
						return;
					}, 
					GameDataManager.GetClass().GetText( 29004 ), 
					GameDataManager.GetClass().GetText( 29915 ), 
					string.Empty );
				}
			}
		}
	}

	/// <summary>
	/// Handles the entry reply. On success it stores the updated ticket and loads the defense
	/// battle scene; on failure it clears the sequence flag that OnStartButton set. A null payload
	/// returns with nothing changed.
	/// </summary>
	private void RecvEnterDefenseStage
		( RequestIFun reqIFun )
	{
		if( reqIFun.m_objRecv == null )
		{
			return;
		}

		ResEnterDefenseStage response = reqIFun.m_objRecv as ResEnterDefenseStage;
		if( response.result == E_PROTO_RESULT.SUCCESS )
		{
			MainGameManager.GetClass().UpdateTicket( response.ticket );
			MainGameManager.GetClass().RunSceneChaneForCreateFade( E_SCENE_TYPE.DEFENSE_STAGE, "BattleSceneBase" );
			// Tutorial
			Singleton<TutorialManager>.Instance.PlayTimeLimitContentTutorial( E_CONTENT_TYPE.DEFENSE_STAGE );
		}
		else
		{
			KeyListener.GetClass().isPlaySequence = false;
		}		
	}

	/// <summary>
	/// Applies a successful purchase: money, bought currencies and tickets go to the manager, then
	/// consumable, equipment and jewel items go to the inventory. A failed purchase clears the
	/// sequence flag.
	/// </summary>
	private void RecvBuyShopItems
		( RequestIFun reqIFun )
	{
		if( reqIFun.m_objRecv == null )
		{
			return;
		}

		ResBuyShopItems response = reqIFun.m_objRecv as ResBuyShopItems;

		FunDebug.Log( "Received an echo message: {0}", response.result );
		if( response.result == E_PROTO_RESULT.SUCCESS )
		{
			PbufAccountInven inven = MainGameManager.GetClass().NetUserInfoMine.Inven;
			MainGameManager gameManager = MainGameManager.GetClass();

			gameManager.UpdateMoneyList( response.money );
			gameManager.UpdateMoneyList( response.buy_moneys );
			gameManager.UpdateTicketList( response.tickets );

			inven.AcquireConsumeItemList( response.consumes );
			inven.AcquireEquipItemList( response.equips, true, true );
			inven.AcquireJewelItemList(response.jewels, true, true );
		}
		else
		{
			KeyListener.GetClass().isPlaySequence = false;
		}
	}
}
