using System;
using System.Collections.Generic;
using UnityEngine;
using the_nine_define;
using the_nine_messages_game;
using the_nine_messages_result;

/// <summary>
/// The item buy popup: the goods of one shop tab, each bought with its own button. Closing it tells
/// the caller whether anything was bought.
/// </summary>
public partial class SystemCommonPopupManager
{
	GameObject m_objItemBuyPopup;
	E_SHOP_TAB m_nowShopTab;
	Action<bool> m_funcItemBuyClose;
	bool m_bItemBought;

	/// <summary>
	/// Opens the item buy popup on a shop tab: "ItemBuyPopup/lbl_title", one row per goods
	/// ("ItemBuyPopup/item_1/lbl_name", ".../lbl_price", ".../btn_buy") and "ItemBuyPopup/btn_close".
	/// onClose hears whether something was bought.
	/// </summary>
	public void ShowItemBuyPopup(E_SHOP_TAB tab, Action<bool> onClose = null)
	{
		if (m_objItemBuyPopup != null)
		{
			m_objItemBuyPopup.SetActive(false);
			Destroy(m_objItemBuyPopup);
		}

		m_nowShopTab = tab;
		m_funcItemBuyClose = onClose;
		m_bItemBought = false;

		m_objItemBuyPopup = new GameObject("ItemBuyPopup");
		m_objItemBuyPopup.SetActive(false);
		m_objItemBuyPopup.transform.SetParent(transform, false);
		m_objItemBuyPopup.AddComponent<UIPanel>().depth = 900;

		AddPrefabChild(m_objItemBuyPopup.transform, "lbl_title", typeof(UILabel)).GetComponent<UILabel>().text = GameDataManager.GetClass().GetEnumText(tab);
		AddPrefabChild(m_objItemBuyPopup.transform, "btn_close", typeof(CButton)).GetComponent<CButton>().m_btnFun = CloseItemBuyPopup;

		List<DTShopInfo> listGoods = GameDataManager.GetClass().GetDTShopInfoByTab(tab);
		for (int i = 0; i < listGoods.Count; i++)
		{
			DTShopInfo goods = listGoods[i];
			string strRow = string.Format("item_{0}/", i + 1);

			string strName = GameDataManager.GetClass().GetText(Base64.SecureInt(goods._itemNameTid));
			if (string.IsNullOrEmpty(strName))
				strName = GeneralItemInfoPopup.GetItemName(goods.m_itemType, goods.itemTid);

			AddPrefabChild(m_objItemBuyPopup.transform, strRow + "lbl_name", typeof(UILabel)).GetComponent<UILabel>().text =
				string.Format("{0} x{1}", strName, goods.itemAmountValue);
			AddPrefabChild(m_objItemBuyPopup.transform, strRow + "lbl_price", typeof(UILabel)).GetComponent<UILabel>().text =
				string.Format("{0} {1}", GameDataManager.GetClass().GetEnumText(goods.m_priceType), UtilityEx.SetCountComma(goods.priceValue));

			int nShopTid = goods.nTid;
			AddPrefabChild(m_objItemBuyPopup.transform, strRow + "btn_buy", typeof(CButton)).GetComponent<CButton>().m_btnFun = delegate { BuyShopItem(nShopTid); };
		}

		m_objItemBuyPopup.SetActive(true);
	}

	void BuyShopItem(int nShopTid)
	{
		List<int> listTid = new List<int>();
		listTid.Add(nShopTid);
		Singleton<IFunNetworkManager>.Instance.RequestBuyShopItems(listTid, m_nowShopTab, RecvBuyShopItems);
	}

	void RecvBuyShopItems(RequestIFun reqIFun)
	{
		if (reqIFun.m_objRecv == null)
			return;

		ResBuyShopItems res = reqIFun.m_objRecv as ResBuyShopItems;
		if (res.result == E_PROTO_RESULT.RESULT_SUCCESS)
		{
			MainGameManager main = MainGameManager.GetClass();
			PbufAccountInven inven = main.NetUserInfoMine.Inven;

			main.UpdateMoneyList(res.money);
			main.UpdateMoneyList(res.buy_moneys);
			main.UpdateTicketList(res.tickets);

			inven.AcquireConsumeItemList(res.consumes);
			inven.AcquireEquipItemList(res.equips);
			inven.AcquireJewelItemList(res.jewels);

			m_bItemBought = true;
		}
		else
		{
			OKPopup popup = GetPopup<OKPopup>();
			popup.Show(null, GameDataManager.GetClass().GetText(29004), res.result.ToString(), string.Empty);
		}
	}

	void CloseItemBuyPopup()
	{
		Action<bool> funcClose = m_funcItemBuyClose;
		m_funcItemBuyClose = null;

		if (m_objItemBuyPopup != null)
		{
			m_objItemBuyPopup.SetActive(false);
			Destroy(m_objItemBuyPopup);
			m_objItemBuyPopup = null;
		}

		if (funcClose != null)
			funcClose(m_bItemBought);
	}
}
