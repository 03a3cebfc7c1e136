/*
 * Shows the details of one equipment item in a popup and turns its buttons into network requests
 * or calls to popups owned by other code. SetInvenItemInfo must run first: it stores the item,
 * looks up its table row, fills labels, the experience bar, set icons and jewel slots, and records
 * the character's combat power. The button handlers read that stored item. Equip, unequip and sell
 * send requests, and their Recv callbacks update the local inventory and character, compare combat
 * power with the recorded value, notify the owner through the delegate fields and hide the popup.
 */
using UnityEngine;
using ProtoBuf;
using Fun;
using System.Collections.Generic;
using the_nine_define;
using the_nine_messages_game_item;
using the_nine_messages_game;

public class ItemInfoPopup : MonoBehaviour
{
	public CButton m_btnExit;
	public CButton m_btnUnEquip;
	public CItemSlot m_itemSlot;

	public UILabel m_labelName;
	public UILabel m_labelType;
	public UILabel m_labelLv;
	public UILabel m_labelExp;

	public UISprite m_sprExpBar;

	public CButton m_btnLvUp;
	public CButton m_btnUpGrade;
	public CButton m_btnCombin;
	public CButton m_btnBojuSetting;
	public CButton m_BtnShowSetitmeInfo;

	public CButton m_btnEquip;
	public CButton m_btnSell;
	public CButton m_btnWeaponBlessing;
	
	public UILabel[] m_labelInfoNames;
	public UILabel[] m_labelInfoValues;


	//============================
	// info
	//============================

	public PbufEquipItem m_equipItem;
	/// <summary>
	/// Table row for m_equipItem.tid. It is refreshed only by SetInvenItemInfo, and every handler
	/// below reads it without a null check.
	/// </summary>
	public DTEquipItemInfo m_dtEquipItemInfo;

	/// <summary>
	/// Owner callbacks. They run after the server confirms an equip or unequip, and they receive
	/// the item that was displayed.
	/// </summary>
	public DeleFuncObject m_funcEquipWithInvenItemInfo;
	public DeleFuncObject m_funcUnEquipWithInvenItemInfo;
    public System.Action<PbufEquipItem> m_funcShowItemLevelupPopup;
    public System.Action<PbufEquipItem> m_funcShowGradeupPopup;
    public System.Action<PbufEquipItem> m_funcShowItemComposePopup;

	public System.Action<PbufEquipItem> m_funcJewelEquipPopup;
	public System.Action<PbufEquipItem,List<PbufEquipItem>> m_funShowSetItemPopup;
	/// <summary>
	/// Invoked without a null check in RecvSellEquipItem, so it must be assigned before a sale can
	/// succeed.
	/// </summary>
	public System.Action m_funcRefreshItemList;
	public UILabel m_lblCombatPower;

	public SimpleSellPopup m_sellConfirmPopup;

	public JewelSlotListItem[] m_jewelSlots;

	public Transform m_setIconRoot;
	public GameObject[] m_setIcons;
	public UILabel m_lbl_setName;

	public InvenOptionScrollView m_scrollView;

	/// <summary>
	/// Set just before an equip or unequip request. RecvUnEquipItem reads it to decide whether to
	/// clear the character's slot and report the combat power change.
	/// </summary>
	private bool isEquip;
	/// <summary>
	/// Combat power captured when the item is shown. The Recv callbacks compare it with the value
	/// after the change.
	/// </summary>
	private int beforeCombatPower;
	private int afterCombatPower;
	//============================
	// Base
	//============================

	void Start()
	{
		// Each handler is attached only when its button is assigned in the scene.
		// SetInvenItemInfo, however, uses several of these buttons without checking them.
		if( m_btnExit != null )
		{
			m_btnExit.m_btnFun = Hide;
		}

		if( m_btnUnEquip != null )
		{
			m_btnUnEquip.m_btnFun = OnBtnUnEquip;
		}

		if (m_btnLvUp != null)
		{
			m_btnLvUp.m_btnFun = OnBtnLvUp;
		}

		if (m_btnUpGrade != null)
		{
			m_btnUpGrade.m_btnFun = OnBtnUpGrade;
		}

		if (m_btnCombin != null)
		{
			m_btnCombin.m_btnFun = OnBtnCombin;
		}

		if( m_btnBojuSetting != null )
		{
			m_btnBojuSetting.m_btnFun = OnBtnBojuSetting;
		}

		if( m_BtnShowSetitmeInfo != null )
		{
			m_BtnShowSetitmeInfo.m_btnFun = OnBtnShowSetitemInfo;
		}

		if( m_btnEquip != null )
		{
			m_btnEquip.m_btnFun = OnBtnEquip;
		}

		if( m_btnSell != null )
		{
			m_btnSell.m_btnFun = OnBtnSell;
		}

		if( m_btnWeaponBlessing != null )
		{
			m_btnWeaponBlessing.m_btnFun = OnBtnWeaponBlessing;
		}
	}
	/// <summary>
	/// Registers this popup with KeyListener and loads the level-up atlas for as long as the popup
	/// is enabled. OnDisable undoes both steps.
	/// </summary>
	void OnEnable()
	{
		KeyListener.GetClass().AddPopupObj(gameObject);	
		UIAtlasManager.Instance.LoadUIAtlasMat(E_ATLAS_TYPE.ItemLevelupAtlas);
	}

	void OnDisable()
	{
		// Only the unload checks the manager instance for null. The load in OnEnable does not.
		if(UIAtlasManager.Instance != null)
		{
			UIAtlasManager.Instance.UnLoadUIAtlasMat(E_ATLAS_TYPE.ItemLevelupAtlas);
		}
		KeyListener.GetClass().RemovePopup(gameObject);
	}

	/// <summary>
	/// Must be called before any button is used, because the handlers rely on m_equipItem,
	/// m_dtEquipItemInfo and beforeCombatPower, which are set here.
	/// </summary>
	public void SetInvenItemInfo( PbufEquipItem info )
	{
		m_equipItem = info;
		
		
		// A null item is stored, and the widgets keep whatever the previous item put there.
		if (m_equipItem == null)
		{
			return;
		}
		
		
		
		
		
		m_itemSlot.SetItemID( m_equipItem, E_CATEGORY_TYPE.EQUIP_ITEM, false );
		
		PbufAccountInven inven = MainGameManager.GetClass().NetUserInfoMine.Inven;
		PbufCharacter charInfo = MainGameManager.GetClass().GetSelectedCharacter();
		// Snapshot of the selected character's combat power before any change, kept for the popup
		// shown after equip or unequip.
		beforeCombatPower = (int)charInfo.GetCombatPower(MainGameManager.GetClass().NetUserInfoMine);
		afterCombatPower = 0;
		
		m_dtEquipItemInfo = GameDataManager.GetClass().GetDTEquipItemInfo( m_equipItem.tid );
		
		m_labelName.text = GameDataManager.GetClass().GetText( m_dtEquipItemInfo.nTidForName );
		
		m_lblCombatPower.text = string.Format(GameDataManager.GetClass().GetStaticText(30000710),info.GetEquipItemCombatPower(inven));
		
		
		m_labelType.text = GameDataManager.GetClass().GetEnumText( m_dtEquipItemInfo.m_equipType );


		
		// 강화
		int nMaxLv = m_dtEquipItemInfo.nMaxLv;
		
		// The next level is capped at nMaxLv. For level 4 with max 10 it looks up level 5. For
		// level 10 with max 10 it looks up level 10, so both rows match, the needed span is 0 and
		// the bar reads full.
		DTEquipItemLevelInfo curLevInfo = GameDataManager.GetClass().GetEquipItemLevelInfo( m_dtEquipItemInfo.m_grade, Mathf.Clamp(m_equipItem.level + 1, m_equipItem.level + 1, nMaxLv) );
		
		DTEquipItemLevelInfo backLevInfo = GameDataManager.GetClass().GetEquipItemLevelInfo( m_dtEquipItemInfo.m_grade, m_equipItem.level );


		float fNeedExpForCurLevel = (float)curLevInfo.nExpNeed;
		float fHaveExp = (float)m_equipItem.exp;

		// Both values become relative to the current level's threshold. With thresholds 100 and
		// 250 and exp 175, the span is 150 and the progress is 75, giving 0.5 and "50.00%".
		fNeedExpForCurLevel -= backLevInfo.nExpNeed;
		fHaveExp -= backLevInfo.nExpNeed;

		if( fHaveExp < 0 )
		{
			fHaveExp = 0;
		}

		// A zero span (the max-level case) counts as 100% and avoids dividing by zero.
		float fExpPer = fNeedExpForCurLevel == 0 ? 1f : fHaveExp / fNeedExpForCurLevel;


		m_labelLv.text = m_equipItem.level.ToString() + "/" + nMaxLv.ToString();
		// "MAX" is shown only at the maximum level with a full bar. Any other case prints the
		// percentage with two decimals.
		if ( m_equipItem.level == nMaxLv && fExpPer >= 1 )
		{
			m_labelExp.text = string.Format("MAX");
		}
		else
		{
			m_labelExp.text = string.Format("{0}%", (fExpPer * 100).ToString("0.00"));
		}
		m_sprExpBar.fillAmount = fExpPer;



		// 장착중

		if( m_btnSell != null )
		{
			// An equipped item cannot be sold, so its sell button is disabled. OnBtnSell also
			// checks this.
			if( m_equipItem.isEquipItem() == true )
			{
				m_btnSell.SetActiveButton( false );
			}
			else
			{
				m_btnSell.SetActiveButton( true );
			}
		}


		// 버튼
		bool bIsMaxLv = GameDataManager.GetClass().EquipItemIsMaxLevel( info.level, m_dtEquipItemInfo.nMaxLv );
		bool bIsFinalGrade = m_dtEquipItemInfo.m_grade.IsFinalGrade();
		bool bIsInvenSameType = m_dtEquipItemInfo.m_classType == charInfo.class_type || m_dtEquipItemInfo.m_classType == E_CHAR_JOB_TYPE.NONE;
		bool blockedByTutorial = Singleton<TutorialManager>.Instance.GetTutorialStep() > 2;


		// The level-up button is enabled below max level. The jewel and set buttons follow flags
		// in the table row.
		m_btnLvUp.SetActiveButton( !bIsMaxLv );
		m_btnBojuSetting.SetActiveButton (m_dtEquipItemInfo.m_bUseJewelSlot);
		m_BtnShowSetitmeInfo.SetActiveButton( m_dtEquipItemInfo.IsSetItem() );

		m_setIconRoot.gameObject.SetActive( m_dtEquipItemInfo.IsSetItem() );
		m_lbl_setName.text=string.Empty;
		if( m_dtEquipItemInfo.IsSetItem() )
		{
			// All set icons are hidden first, and then only the pieces returned for this set are
			// switched back on.
			for( int i = 0; i < m_setIcons.Length; i++ )
			{
				if( m_setIcons[i]!=null )
				{
					m_setIcons[i].SetActive( false );
				}
			}
			
			// Returns the set pieces for this item's tid. Each piece with a table row turns on its
			// icon and rewrites the set name, so the last piece decides the text.
			List<PbufEquipItem> list = charInfo.GetSetItemEntry( inven, m_dtEquipItemInfo.nTid ) ;
			for( int i = 0; i < list.Count; i++ )
			{
				DTEquipItemInfo itemInfo = GameDataManager.GetClass().GetDTEquipItemInfo(list[i].tid);
			
				if( itemInfo != null )
				{
					DTSetItemInfo tnInfo = GameDataManager.GetClass().GetDTSetItemInfo(itemInfo.nSetItemTableTid);
					m_lbl_setName.text = tnInfo.GetName() + " " + GameDataManager.GetClass().GetText(900000);
					// The icon array is indexed by equip type value, so it needs an entry for
					// every type a set piece can have.
					m_setIcons[(int)itemInfo.m_equipType].SetActive(true);
					
				}
			}
		}



		if( m_dtEquipItemInfo.m_equipType == E_EQUIP_TYPE.E_EQUIP_WEAPON )
		{
			m_btnWeaponBlessing.SetActiveButton(true);
		}
		else
		{
			m_btnWeaponBlessing.SetActiveButton(false);
		}
		
		// Items for the selected character's class, or for no class, show either Equip or UnEquip
		// depending on whether they are equipped. Items for other classes show neither button.
		if( bIsInvenSameType == true )
		{
			// 타입이 같은 거만
			if( m_btnEquip != null )
			{
				if( m_equipItem.isEquipItem() == true )
				{
					m_btnEquip.gameObject.SetActive( false );
					m_btnUnEquip.gameObject.SetActive( true );
					// UnEquip is clickable only when the tutorial step is above 2.
					if( blockedByTutorial == true )
						m_btnUnEquip.SetActiveButton( true );
					else
						m_btnUnEquip.SetActiveButton( false );
				}
				else
				{
					m_btnEquip.gameObject.SetActive( true );
					m_btnUnEquip.gameObject.SetActive( false );
				}
			}
		}
		else
		{
			// 타입이 다르면 빈칸으로
			if( m_btnEquip != null )
			{
				m_btnEquip.gameObject.SetActive( false );
				m_btnUnEquip.gameObject.SetActive( false );				
			}
		}
		
		if( m_scrollView != null )
		{
			// Passes both the shown item and the item the character has equipped in the same equip
			// type to the option view.
			PbufEquipItem equippedItem = inven.GetEquipItem( charInfo.class_type, m_dtEquipItemInfo.m_equipType, charInfo );
			
			m_scrollView.ResetData(m_equipItem,equippedItem);

		}
		
		for(int i =0 ; i < m_jewelSlots.Length;++i)
		{
			JewelSlotListItem slot = m_jewelSlots[i];
			if( slot != null )
			{
				slot.Init();
				
				E_BOJU_TYPE jewelType = m_dtEquipItemInfo.GetJewelSlotType(i);
				slot.SetJewelType( jewelType, true ) ;
				
				// Slot i shows the socket entry whose key equals i. If there is no such entry, it
				// shows an empty string.
				var otherItem = m_equipItem.map_jewel_socket.Find( socket=>socket.key == i );
				
				if( otherItem != null )
				{
					slot.SetItem(otherItem.value);
				}
				else
				{
					slot.SetItem(string.Empty);
				}
			}
		}
		
		// Tutorial steps are requested each time an item is displayed.
		Singleton<TutorialManager>.Instance.PlayTutorial(eMain_Tutorial_Steps.Weapon_Levelup);
		Singleton<TutorialManager>.Instance.PlayTutorial(eMain_Tutorial_Steps.Use_Soul_Stone);
		Singleton<TutorialManager>.Instance.PlayTutorial(eMain_Tutorial_Steps.Use_Jewel);
	}

	/// <summary>
	/// Besides hiding this popup, Hide closes the set item info popup held by InvenBaseController,
	/// if that controller exists.
	/// </summary>
	void Hide()
	{
		gameObject.SetActive( false );
		
		if( InvenBaseController.GetClass() != null )
		{
			InvenBaseController.GetClass().CloseSetItemInfoPopup();	
		}
	}

	void OnBtnUnEquip()
	{
		PbufCharacter charInfo = MainGameManager.GetClass().GetSelectedCharacter();
		// True only when the item's equipped value matches the selected character's id.
		// RecvUnEquipItem uses this to decide whether the character's slot changes.
		isEquip = m_equipItem.equipped == charInfo.char_id;
		
		Singleton<IFunNetworkManager>.Instance.RequestUnEquipItem( m_equipItem.uid, RecvUnEquipItem );
	}

	void OnBtnLvUp()
	{
		// Checked again here because the button state may be stale. The level-up popup opens only
		// below max level.
		bool bIsMaxLv = GameDataManager.GetClass().EquipItemIsMaxLevel( m_equipItem.level, m_dtEquipItemInfo.nMaxLv );
		
		if( bIsMaxLv == true )
		{
			return;
		}
        if (m_funcShowItemLevelupPopup != null)
        {
            m_funcShowItemLevelupPopup(m_equipItem);
        }
	}

	void OnBtnUpGrade()
	{
		var item = MainGameManager.GetClass().NetUserInfoMine;
		// A full equipment inventory is checked before any level or grade rule, so its message
		// takes precedence.
		if (PbufAccountInvenExtensions.EquipInvenIsFull(item.Inven))
		{
			OKPopup popup = SystemCommonPopupManager.Instance.GetPopup<OKPopup>();
			if( popup != null )
				popup.Show(null, GameDataManager.GetClass().GetText( 29004 ), GameDataManager.GetClass().GetText( 29966 ), string.Empty);
			return;
		}
		
		bool bIsMaxLv = GameDataManager.GetClass().EquipItemIsMaxLevel( m_equipItem.level, m_dtEquipItemInfo.nMaxLv );
		bool bIsFinalGrade = m_dtEquipItemInfo.m_grade.IsFinalGrade();

		// The grade-up needs max level and a grade that is not final. Otherwise a message explains
		// which rule failed.
		if( bIsMaxLv == false )
		{
			OKPopup popup = SystemCommonPopupManager.Instance.GetPopup<OKPopup>();
			if( popup != null )
				popup.Show(null, GameDataManager.GetClass().GetText( 29004 ), GameDataManager.GetClass().GetText( 29865 ), string.Empty);
		}
		else if( bIsFinalGrade == true )
		{
			OKPopup popup = SystemCommonPopupManager.Instance.GetPopup<OKPopup>();
			if( popup != null )
				popup.Show(null, GameDataManager.GetClass().GetText( 29004 ), GameDataManager.GetClass().GetText( 29864 ), string.Empty);
		}
		else
		{
            if (m_funcShowGradeupPopup != null)
            {
                m_funcShowGradeupPopup(m_equipItem);
            }
		}
	}
	
	void OnBtnCombin()
	{
		var item = MainGameManager.GetClass().NetUserInfoMine;
		// Same order as OnBtnUpGrade: full inventory, then max level, then final grade. Only the
		// message texts and the opened popup differ.
		if (PbufAccountInvenExtensions.EquipInvenIsFull(item.Inven))
		{
			OKPopup popup = SystemCommonPopupManager.Instance.GetPopup<OKPopup>();
			if( popup != null )
				popup.Show(null, GameDataManager.GetClass().GetText( 29004 ), GameDataManager.GetClass().GetText( 29965 ), string.Empty);
			return;
		}
		
		bool bIsMaxLv = GameDataManager.GetClass().EquipItemIsMaxLevel( m_equipItem.level, m_dtEquipItemInfo.nMaxLv );
		bool bIsFinalGrade = m_dtEquipItemInfo.m_grade.IsFinalGrade();
		
		if( bIsMaxLv == false )
		{
			OKPopup popup = SystemCommonPopupManager.Instance.GetPopup<OKPopup>();
			if( popup != null )
				popup.Show(null, GameDataManager.GetClass().GetText( 29004 ), GameDataManager.GetClass().GetText( 29861 ), string.Empty);
		}
		else if( bIsFinalGrade == true )
		{
			OKPopup popup = SystemCommonPopupManager.Instance.GetPopup<OKPopup>();
			if( popup != null )
				popup.Show(null, GameDataManager.GetClass().GetText( 29004 ), GameDataManager.GetClass().GetText( 29863 ), string.Empty);
		}
		else
		{
            if (m_funcShowItemComposePopup != null)
            {
                m_funcShowItemComposePopup(m_equipItem);
            }
		}
	}
	
	void OnBtnBojuSetting()
	{
		// Guards against the button being used on an item whose table row has no jewel slots.
		if (m_dtEquipItemInfo.m_bUseJewelSlot == false)
			return;
			
		if( m_funcJewelEquipPopup != null )
		{
			m_funcJewelEquipPopup(m_equipItem);
		}
	}

	void OnBtnShowSetitemInfo()
	{
		if (m_dtEquipItemInfo.IsSetItem() == false)
			return;

		if( m_funShowSetItemPopup != null )
		{
			PbufAccountInven inven = MainGameManager.GetClass().NetUserInfoMine.Inven;
			PbufCharacter charInfo = MainGameManager.GetClass().GetSelectedCharacter();

			// The set list is fetched fresh at click time instead of reusing the one built in
			// SetInvenItemInfo.
			List<PbufEquipItem> list = charInfo.GetSetItemEntry(inven,m_equipItem.tid);

			m_funShowSetItemPopup(m_equipItem,list);
		}
	}

	void OnBtnEquip()
	{
		PbufCharacter charInfo = MainGameManager.GetClass().GetSelectedCharacter();
		// Repeats the class check from SetInvenItemInfo and refuses items that are already
		// equipped before sending the request.
		bool bIsInvenSameType = m_dtEquipItemInfo.m_classType == charInfo.class_type || m_dtEquipItemInfo.m_classType == E_CHAR_JOB_TYPE.NONE;
		if( bIsInvenSameType == false )
		{
			return;
		}
		
		if( m_equipItem.isEquipItem() )
		{
			return;
		}

		isEquip = charInfo.CheckEquipItem(m_equipItem.uid);
		Singleton<IFunNetworkManager>.Instance.RequestEquipItem( m_equipItem.uid, RecvEquipItem );
	}

	void OnBtnSell()
	{
		// Equipped items cannot be sold. The request is sent only after the confirm popup answers
		// yes, and it sells this single uid.
		if( m_equipItem.isEquipItem() )
		{
			return;
		}

		var itemInfo = GameDataManager.GetClass().GetDTEquipItemInfo(m_equipItem.tid);
		
		m_sellConfirmPopup.Show ( 
			(bool yes) => {
							if ( yes )
								Singleton<IFunNetworkManager>.Instance.RequestSellEquipItem(new List<string>() {m_equipItem.uid}, RecvSellEquipItem);
							},
				GameDataManager.GetClass().GetText(29048),
				GameDataManager.GetClass().GetText(29051),
			itemInfo.nSellPrice );
	}

	void OnBtnWeaponBlessing()
	{
		if (m_dtEquipItemInfo.m_equipType != E_EQUIP_TYPE.E_EQUIP_WEAPON)
			return;
		
		if ( m_equipItem != null )
		{
			// The blessing controller is put into equip mode with this item's uid before any
			// scene-specific switch.
			WeaponBlessingBaseController.GetClass().m_bEquipMode = true;
			WeaponBlessingBaseController.GetClass().m_equipModeSelectItemUId = m_equipItem.uid;

			// Each lobby type opens the blessing view differently. The two PvP lobbies also hide
			// the inventory and its character view. In any other scene, only the controller fields
			// above change.
			if (MainGameManager.GetClass().m_nowSceneType == E_SCENE_TYPE.LOBBY )
			{
				LobbySceneUIManager.GetClass().SetNowSelectUISubType(E_LOBBY_UI_SUB_TYPE.WEAPON_BLESSING);
				WeaponBlessingBaseController.GetClass().SetEquipItemInfo (m_dtEquipItemInfo);
			}
			else if (MainGameManager.GetClass().m_nowSceneType == E_SCENE_TYPE.LOBBY_PVP)
			{
				WeaponBlessingBaseController.GetClass().Show();
				LobbySubTopBarController.GetClass().default_ui_sub_type = E_LOBBY_UI_SUB_TYPE.WEAPON_BLESSING;
				LobbySubTopBarController.GetClass().InitSubTypeInfo();
				WeaponBlessingBaseController.GetClass().SetEquipItemInfo (m_dtEquipItemInfo);
				ChallengePvpController.GetClass().m_weaponBlessingView.gameObject.SetActive(true);
				InvenBaseController.GetClass().m_charView.gameObject.SetActive(false);
				InvenBaseController.GetClass().gameObject.SetActive(false);
			}
			else if (MainGameManager.GetClass().m_nowSceneType == E_SCENE_TYPE.REAL_TIME_PVP_LOBBY_1_1)
			{
				WeaponBlessingBaseController.GetClass().Show();
				LobbySubTopBarController.GetClass().default_ui_sub_type = E_LOBBY_UI_SUB_TYPE.WEAPON_BLESSING;
				LobbySubTopBarController.GetClass().InitSubTypeInfo();
				WeaponBlessingBaseController.GetClass().SetEquipItemInfo (m_dtEquipItemInfo);
				LobbyRealTimePvpController.GetClass().m_weaponBlessingView.gameObject.SetActive(true);
				InvenBaseController.GetClass().m_charView.gameObject.SetActive(false);
				InvenBaseController.GetClass().gameObject.SetActive(false);
			}
		}
	}

	//============================
	// Packet
	//============================
	void RecvEquipItem(RequestIFun reqIFun)
	{
		// No response object means nothing is changed and the popup stays open.
		if (reqIFun.m_objRecv == null)
		{
			return;
		}

		ResEquipItem pkResPacket = reqIFun.m_objRecv as ResEquipItem;

		FunDebug.Log ("Received an echo message: {0}", pkResPacket.result);

		// NONE marks success. Any other result is only logged.
		if (pkResPacket.result == the_nine_messages_result.E_PROTO_RESULT.NONE)
		{
			PbufCharacter charInfo = MainGameManager.GetClass().GetSelectedCharacter();
			PbufAccountInven inven = MainGameManager.GetClass().NetUserInfoMine.Inven;
			// The server may return several items, for example one being replaced. Each one
			// updates the inventory and either sets or clears the character's slot for its equip
			// type.
			for( int i = 0; i < pkResPacket.equip_item.Count; i++ )
			{
				inven.UpdateEquip(pkResPacket.equip_item[i]);

				var itemInfo = GameDataManager.GetClass().GetDTEquipItemInfo( pkResPacket.equip_item[i].tid );

				if( pkResPacket.equip_item[i].isEquipItem() )
				{
					charInfo.SetEquipItem( itemInfo.m_equipType, pkResPacket.equip_item[i].uid );
				}
				else
				{
					charInfo.SetEquipItem( itemInfo.m_equipType, string.Empty );
				}
			}

			if( m_funcEquipWithInvenItemInfo != null )
			{
				m_funcEquipWithInvenItemInfo( m_equipItem );
			}

			afterCombatPower = (int)charInfo.GetCombatPower(MainGameManager.GetClass().NetUserInfoMine);
			// The popup gets the old value, the size of the change and its direction. For 1200
			// before and 1150 after, it shows 1200, 50 and a decrease.
			int totalCombatPower = Mathf.Abs(afterCombatPower - beforeCombatPower);
			bool isPlus = afterCombatPower >= beforeCombatPower;
			
			PopupChangeCombatPower popup = SystemCommonPopupManager.Instance.GetPopup<PopupChangeCombatPower>();
			if( popup != null )
				popup.Show(beforeCombatPower, totalCombatPower, isPlus);
			
			// Hidden only after the owner callback and the combat power popup have run.
			Hide();
			
			MainGameManager.GetClass().GetQuestManager().UpdateCharacterAbilityValue();

		}
	}

	void RecvSellEquipItem(RequestIFun reqIFun)
	{
		if (reqIFun.m_objRecv == null)
		{
			return;
		}

		ResSellEquipItem pkResPacket = reqIFun.m_objRecv as ResSellEquipItem;

		FunDebug.Log ("Received an echo message: {0}", pkResPacket.result);

		if (pkResPacket.result == the_nine_messages_result.E_PROTO_RESULT.NONE)
		{
			PbufAccountInven inven = MainGameManager.GetClass().NetUserInfoMine.Inven;
			QuestManager questMgr = MainGameManager.GetClass().GetQuestManager();
			for( int i = 0; i < pkResPacket.sell_item_uid.Count; i++ )
			{
				// The quest manager is told the tid before the item is removed, because the lookup
				// needs the item to still be in the inventory.
				var item = inven.FindEquipItemFromAllItemList(pkResPacket.sell_item_uid[i]);
				questMgr.SellEquipItem(item.tid);
				inven.RemoveEquipItem(pkResPacket.sell_item_uid[i]);
			}

			MainGameManager.GetClass().UpdateMoney( pkResPacket.money );
			LobbySubTopBarController.GetClass().UpdateMoney();

			LobbySubTopBarController.GetClass().UpdateMoney();
			
            // The owner rebuilds its list before this popup hides, so the sold item disappears
            // from view.
            m_funcRefreshItemList();

			Hide();
		}
	}

	void RecvUnEquipItem(RequestIFun reqIFun)
	{
		if (reqIFun.m_objRecv == null)
		{
			return;
		}

		ResUnEquipItem pkResPacket = reqIFun.m_objRecv as ResUnEquipItem;

		FunDebug.Log ("Received an echo message: {0}", pkResPacket.result);

		if (pkResPacket.result == the_nine_messages_result.E_PROTO_RESULT.NONE)
		{
			PbufCharacter charInfo = MainGameManager.GetClass().GetSelectedCharacter();
			PbufAccountInven inven = MainGameManager.GetClass().NetUserInfoMine.Inven;
			inven.UpdateEquip(pkResPacket.unequip_item);

			// The slot is cleared and combat power is compared only when the item belonged to the
			// selected character.
			if (isEquip)
			{
				var itemInfo = GameDataManager.GetClass().GetDTEquipItemInfo(pkResPacket.unequip_item.tid);
				charInfo.SetEquipItem(itemInfo.m_equipType, string.Empty);
				
				afterCombatPower = (int)charInfo.GetCombatPower(MainGameManager.GetClass().NetUserInfoMine);
				int totalCombatPower = Mathf.Abs(afterCombatPower - beforeCombatPower);
				bool isPlus = afterCombatPower >= beforeCombatPower;
				
				PopupChangeCombatPower popup = SystemCommonPopupManager.Instance.GetPopup<PopupChangeCombatPower>();
				if( popup != null )
					popup.Show(beforeCombatPower, totalCombatPower, isPlus);
			}

			if( m_funcUnEquipWithInvenItemInfo != null )
			{
				m_funcUnEquipWithInvenItemInfo( m_equipItem );
			}

			Hide();
		}
	}

	bool ShowTutorialBlockMsg()
	{
		// Treated as passed when the tutorial step is above 2, when a tutorial is playing, or in
		// the editor with the test flag. Otherwise it shows a message and returns true.
		bool blockedByTutorial = Singleton<TutorialManager>.Instance.GetTutorialStep() > 2;
		if ( Singleton<TutorialManager>.Instance.IS_PLAYING)
			blockedByTutorial = true;
		
		if (Application.isEditor && Singleton<TestSetting>.Instance.OpenEquipItemComposeGradeUp)
			blockedByTutorial = true;
		
		if( blockedByTutorial == false )
			{
				OKPopup popup = SystemCommonPopupManager.Instance.GetPopup<OKPopup>();
				if( popup != null )
					popup.Show(null, GameDataManager.GetClass().GetText( 29004 ), GameDataManager.GetClass().GetText( 29282 ), string.Empty);
			return true;
		}

		return false;
	}
}
