using System;
using System.Collections.Generic;
using UnityEngine;
using the_nine_define;

/// <summary>
/// The battle preparation panel of the party raid and defense screens: the ticket the entry costs,
/// the stage items that can be bought to take along ("item_1/btn_check", ...), and the start button
/// ("btn_start") that runs what Init was given.
/// </summary>
public class PopupReadyForBattle : SystemCommonPopupBase
{
	public CButton btn_start;
	public GameObject obj_startPossibleEffect;
	public UILabel lbl_ticket_name;
	public UILabel lbl_ticket_count;

	/// <summary>The shop tids of the checked stage items, bought when the battle starts.</summary>
	public List<int> useStageItem = new List<int>();

	Action m_funcStart;
	E_SHOP_TAB m_itemShopTab;
	bool m_bItemRows = false;
	List<DTShopInfo> m_listItem = new List<DTShopInfo>();

	public void Init(Action funcStart)
	{
		base.Init();

		m_funcStart = funcStart;
		btn_start.m_btnFun = OnBtnStart;
	}

	/// <summary>
	/// Opens the panel with no stage item checked.
	/// </summary>
	public override void Show()
	{
		useStageItem.Clear();
		UpdateItemRows();

		base.Show();
	}

	/// <summary>
	/// Shows the ticket the entry costs (nNeedCount of type) beside the count held, and offers the
	/// stage items of that content.
	/// </summary>
	public void SetGoodsItem(E_TICKET_TYPE type, int nNeedCount)
	{
		lbl_ticket_name.text = GameDataManager.GetClass().GetEnumText(type);
		lbl_ticket_count.text = string.Format("{0}/{1}", MainGameManager.GetClass().GetTicketCount(type), nNeedCount);

		E_SHOP_TAB tab = GetItemShopTab(type);
		if (m_bItemRows && tab == m_itemShopTab)
			return;

		m_bItemRows = true;
		m_itemShopTab = tab;
		useStageItem.Clear();
		m_listItem = GameDataManager.GetClass().GetDTShopInfoByTab(tab);

		for (int i = 0; i < m_listItem.Count; i++)
		{
			DTShopInfo goods = m_listItem[i];
			RowChild(i, "lbl_name", typeof(UILabel)).GetComponent<UILabel>().text = GeneralItemInfoPopup.GetItemName(goods.m_itemType, goods.itemTid);
			RowChild(i, "lbl_price", typeof(UILabel)).GetComponent<UILabel>().text =
				string.Format("{0} {1}", GameDataManager.GetClass().GetEnumText(goods.m_priceType), UtilityEx.SetCountComma(goods.priceValue));

			int nShopTid = goods.nTid;
			RowChild(i, "btn_check", typeof(CButton)).GetComponent<CButton>().m_btnFun = delegate { ToggleItem(nShopTid); };
		}

		UpdateItemRows();
	}

	/// <summary>The shop tab each content buys its stage items from.</summary>
	static E_SHOP_TAB GetItemShopTab(E_TICKET_TYPE type)
	{
		switch (type)
		{
			case E_TICKET_TYPE.STAGE: return E_SHOP_TAB.USE_ITEmS_PARTYDEFENFSE;
			case E_TICKET_TYPE.AI_PARTY_RAID_TICKET: return E_SHOP_TAB.STAGE;
		}
		return E_SHOP_TAB.BATTLE_ITEM;
	}

	/// <summary>The child strName of the row of item index ("item_1" for the first), made where missing.</summary>
	Transform RowChild(int index, string strName, Type type)
	{
		return SystemCommonPopupManager.AddPrefabChild(transform, string.Format("item_{0}/{1}", index + 1, strName), type);
	}

	/// <summary>
	/// Checks a stage item when the money left after the other checked items pays for it, or
	/// unchecks it.
	/// </summary>
	void ToggleItem(int nShopTid)
	{
		if (useStageItem.Contains(nShopTid))
		{
			useStageItem.Remove(nShopTid);
		}
		else
		{
			DTShopInfo goods = GameDataManager.GetClass().GetDTShopInfo(nShopTid);
			int nSpent = 0;
			for (int i = 0; i < useStageItem.Count; i++)
			{
				DTShopInfo checkedGoods = GameDataManager.GetClass().GetDTShopInfo(useStageItem[i]);
				if (checkedGoods.m_priceType == goods.m_priceType)
					nSpent += checkedGoods.priceValue;
			}

			if (MainGameManager.GetClass().GetMoney(goods.m_priceType) - nSpent >= goods.priceValue)
				useStageItem.Add(nShopTid);
		}

		UpdateItemRows();
	}

	/// <summary>Each row's check mark follows useStageItem.</summary>
	void UpdateItemRows()
	{
		for (int i = 0; i < m_listItem.Count; i++)
		{
			Transform mark = RowChild(i, "spr_check", typeof(UISprite));
			mark.gameObject.SetActive(useStageItem.Contains(m_listItem[i].nTid));
		}
	}

	void OnBtnStart()
	{
		if (m_funcStart != null)
			m_funcStart();
	}
}
