/*
 * Shows the reward from one treasure box in a popup and applies that reward to the player's local
 * state. InitData picks a single reward to display, in a fixed priority order. It then pushes
 * money, item lists and experience into the managers and asks the top bar to check for new items.
 * Enabling the popup loads its atlases and registers it with KeyListener, and disabling it undoes
 * both. The OK button hides the popup, and tapping the item slot opens the general item info popup
 * for the category InitData stored.
 */
using UnityEngine;
using the_nine_messages_game;
using the_nine_define;

public class TreasureBoxResultPopup : MonoBehaviour {
	
	public UIPanel m_panelForItem;
	public UIPanel m_panelForGold;
	public UIPanel m_panelForCash;

	public CButton m_btnOk;
	public UILabel m_labelForGold;
	public UILabel m_labelForCash;
	public UISprite m_sprIconForGold;
	public UISprite m_sprIconForCash;
	PbufStageReward	m_rewardInfo;
	public CItemSlot m_itemSlot;
	public E_CATEGORY_TYPE	m_categoryType;
	public UILabel m_labelInfo;

	// Use this for initialization
	void Start () {
		m_btnOk.m_btnFun = Hide;
	}
	
	public void InitData( PbufStageReward info, E_ITEM_GRADE e_box_grade )
	{
		m_rewardInfo = info;

        SoundFXManager.GetClass().PlayFx(55112, true, false);

		// All three panels are turned off first so that a reused popup shows only the panel for
		// this reward.
		m_panelForItem.gameObject.SetActive( false );
		m_panelForGold.gameObject.SetActive( false );
		m_panelForCash.gameObject.SetActive( false );

		// Priority is consume, then equip, then jewel, then gold, then cash, and only element 0 of
		// a list is shown. If nothing matches, no panel is shown and m_labelInfo keeps its
		// previous text.
		if (0 < m_rewardInfo.inven_consume.Count)
		{
			m_panelForItem.gameObject.SetActive( true );
			m_itemSlot.SetItemID(m_rewardInfo.inven_consume[0], E_CATEGORY_TYPE.E_CATEGORY_TYPE_CONSUME, false );
			m_itemSlot.m_funcSelectWithItemSlot = OnShowItemInfo;
			m_categoryType = E_CATEGORY_TYPE.E_CATEGORY_TYPE_CONSUME;

			DTConsumeItemInfo dtConsumeItem = GameDataManager.GetClass().GetDTConsumeItemInfo( m_rewardInfo.inven_consume[0].tid );
			string sInfo = GameDataManager.GetClass().GetEnumText(e_box_grade);
			// The grade's enum text is prefixed to a static-text format string with the item name
			// inserted. Jewels use a different static text id.
			sInfo += string.Format(GameDataManager.GetClass().GetStaticText(30000863), dtConsumeItem.GetItemName());

			m_labelInfo.text = sInfo;
		}
		else if (0 < m_rewardInfo.inven_equip.Count)
		{
			m_panelForItem.gameObject.SetActive( true );
			m_itemSlot.SetItemID( m_rewardInfo.inven_equip[0], E_CATEGORY_TYPE.E_CATEGORY_TYPE_EQUIP, false );
			m_itemSlot.m_funcSelectWithItemSlot = OnShowItemInfo;
			m_categoryType = E_CATEGORY_TYPE.E_CATEGORY_TYPE_EQUIP;

			DTEquipItemInfo dtEquipItem = GameDataManager.GetClass().GetDTEquipItemInfo( m_rewardInfo.inven_equip[0].tid );
			string sInfo = GameDataManager.GetClass().GetEnumText(e_box_grade);
			sInfo += string.Format(GameDataManager.GetClass().GetStaticText(30000863), dtEquipItem.GetItemName());

			m_labelInfo.text = sInfo;
		}
		else if (0 < m_rewardInfo.inven_jewel.Count)
		{
			m_panelForItem.gameObject.SetActive( true );
			m_itemSlot.SetItemID( m_rewardInfo.inven_jewel[0], E_CATEGORY_TYPE.E_CATEGORY_TYPE_JEWEL, false );
			m_itemSlot.m_funcSelectWithItemSlot = OnShowItemInfo;
			m_categoryType = E_CATEGORY_TYPE.E_CATEGORY_TYPE_JEWEL;

			DTJewelInfo dtEquipItem = GameDataManager.GetClass().GetDTJewelInfo( m_rewardInfo.inven_jewel[0].tid );
			string sInfo = GameDataManager.GetClass().GetEnumText(e_box_grade);
			sInfo += string.Format(GameDataManager.GetClass().GetStaticText(30000919), dtEquipItem.GetItemName());

			m_labelInfo.text = sInfo;
		}
		else if (E_MONEY_TYPE.E_MONEY_TYPE_GOLD == m_rewardInfo.money.type)
		{
			m_panelForGold.gameObject.SetActive( true );

			int nCount = MainGameManager.GetClass().GetMoney( E_MONEY_TYPE.E_MONEY_TYPE_GOLD );

			// The shown amount is money.count minus the currently held gold, read before
			// UpdateMoney is called below. Example: holding 1000 with money.count 1500 shows "x
			// 500".
			nCount = m_rewardInfo.money.count - nCount;

			m_labelForGold.text = "x " + UtilityEx.SetCountComma( nCount );
			// Resizes the label to its new text so that the width read below is current.
			m_labelForGold.AssumeNaturalSize();

			Vector3 vPos = m_labelForGold.transform.localPosition;
			// Places the icon left of the label by half the label width, a 2-unit gap and half the
			// icon width. Example: a label 60 wide and an icon 30 wide move x by 30 + 2 + 15 = 47.
			vPos.x -= m_labelForGold.width * 0.5f;
			vPos.x -= 2.0f;
			vPos.x -= m_sprIconForGold.width * 0.5f;

			m_sprIconForGold.transform.localPosition = vPos;

			m_labelInfo.text = string.Empty;
		}
		else if (E_MONEY_TYPE.E_MONEY_TYPE_CASH == m_rewardInfo.money.type)
		{
			m_panelForCash.gameObject.SetActive( true );

			int nCount = MainGameManager.GetClass().GetMoney( E_MONEY_TYPE.E_MONEY_TYPE_CASH );

			// Same difference as the gold branch, using the held cash.
			nCount = m_rewardInfo.money.count - nCount;

			m_labelForCash.text = "x " + UtilityEx.SetCountComma( nCount );
			m_labelForCash.AssumeNaturalSize();

			// Same icon layout as the gold branch.
			Vector3 vPos = m_labelForCash.transform.localPosition;
			vPos.x -= m_labelForCash.width * 0.5f;
			vPos.x -= 2.0f;
			vPos.x -= m_sprIconForCash.width * 0.5f;

			m_sprIconForCash.transform.localPosition = vPos;

			m_labelInfo.text = string.Empty;
		}

		if (null != m_rewardInfo)
		{
			//Update Item Info
			PbufAccountInven Inven = MainGameManager.GetClass().NetUserInfoMine.Inven;
			
			//money process
			if (null != m_rewardInfo.money)
			{
				// Runs after the display code above, which needs the held amount read first.
				MainGameManager.GetClass().UpdateMoney(m_rewardInfo.money);
			}
			
			// Acquire Jewel List
			if (null != m_rewardInfo.inven_jewel)
			{
				PbufAccountInvenExtensions.AcquireJewelItemList(Inven, m_rewardInfo.inven_jewel, true, true);
			}
			
			// Acquire Equip List
			if( null != m_rewardInfo.inven_equip )
			{
				PbufAccountInvenExtensions.AcquireEquipItemList( Inven, m_rewardInfo.inven_equip, true, true );
			}
			
			// Acquire Consume List
			if (null != m_rewardInfo.inven_consume)
			{
				PbufAccountInvenExtensions.AcquireConsumeItemList(Inven, m_rewardInfo.inven_consume);
			}
			
			// Experience is only written when positive, and it replaces the character's exp rather
			// than adding to it.
			if( 0 < m_rewardInfo.Exp )
			{
				MainGameManager.GetClass().GetSelectedCharacter().exp = m_rewardInfo.Exp;
			}
			
			// Called after every inventory update above so the top bar sees the newly acquired
			// items.
			LobbySceneUIManager.GetClass().m_baseTopbarController.CheckNewItem();
		}
	}
	
	void Exit()
	{
		this.gameObject.SetActive( false );
	}
	
	void Hide()
	{
		Exit();
	}

	void	OnEnable()
	{
		// These loads pair with the unloads in OnDisable.
		UIAtlasManager.Instance.LoadUIAtlasMat( E_ATLAS_TYPE.GeneralItemInfoPopup, false );
		UIAtlasManager.Instance.LoadUIAtlasMat( E_ATLAS_TYPE.ImageEffect, false );
		UIAtlasManager.Instance.LoadUIAtlasMat( E_ATLAS_TYPE.GoodsIconAtlas, false );
		// Registers the popup with KeyListener while it is active; OnDisable removes it.
		KeyListener.GetClass().AddPopupObj(gameObject);
	}

	void	OnDisable()
	{
		// Only the unload path checks Instance for null.
		if (null != UIAtlasManager.Instance)
		{
			UIAtlasManager.Instance.UnLoadUIAtlasMat( E_ATLAS_TYPE.GeneralItemInfoPopup );
			UIAtlasManager.Instance.UnLoadUIAtlasMat( E_ATLAS_TYPE.ImageEffect );
			UIAtlasManager.Instance.UnLoadUIAtlasMat( E_ATLAS_TYPE.GoodsIconAtlas );
		}
		KeyListener.GetClass().RemovePopup(gameObject);
	}

	void OnShowItemInfo( CItemSlot slot ) 
	{
		GeneralItemInfoPopup pop = SystemCommonPopupManager.Instance.GetPopup<GeneralItemInfoPopup>(null);
		// The category comes from the most recent InitData; the TID and item object come from the
		// slot.
		pop.Show( slot.m_nItemTID, m_categoryType, slot.m_itemObject, 0 );
	}
}
