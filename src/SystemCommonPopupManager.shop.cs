/*
 * Part of SystemCommonPopupManager that builds the item buy popup for one shop tab, sends one buy
 * request per press and reports on close whether anything was bought. ShowItemBuyPopup replaces
 * any open popup and resets the tab, close callback and bought flag. It then fills one row per
 * shop table entry, and each row's button calls BuyShopItem with that entry's tid.
 * RecvBuyShopItems applies a successful reply to money, tickets and inventory and sets the bought
 * flag. CloseItemBuyPopup passes that flag to the callback after destroying the popup.
 */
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
	/// <summary>
	/// The callback and bought flag are shared by show, buy reply and close, and are reset on each
	/// ShowItemBuyPopup.
	/// </summary>
	Action<bool> m_funcItemBuyClose;
	bool m_bItemBought;

	/// <summary>
	/// Opens the item buy popup ("Prefabs/UI/Popup/ItemBuyPopup") on a shop tab: "lbl_title",
	/// "btn_close" and the list "item_list" with one row per goods ("lbl_name", "lbl_price",
	/// "btn_buy"). onClose hears whether something was bought.
	/// </summary>
	public void ShowItemBuyPopup(E_SHOP_TAB tab, Action<bool> onClose = null)
	{
		// Only one popup exists at a time. An open one is destroyed first, and its close callback
		// is dropped without being called because the field is overwritten below.
		if (m_objItemBuyPopup != null)
		{
			// The popup is hidden at once because Unity's Destroy takes effect only later in the
			// frame.
			m_objItemBuyPopup.SetActive(false);
			Destroy(m_objItemBuyPopup);
		}

		m_nowShopTab = tab;
		m_funcItemBuyClose = onClose;
		m_bItemBought = false;

		m_objItemBuyPopup = Instantiate(Resources.Load("Prefabs/UI/Popup/ItemBuyPopup") as GameObject, transform);
		Transform popup = m_objItemBuyPopup.transform;

		popup.FindChildComponent<UILabel>("lbl_title").text = GameDataManager.GetClass().GetEnumText(tab);
		popup.FindChildComponent<CButton>("btn_close").m_btnFun = CloseItemBuyPopup;

		NGUIScrollList list = popup.FindChildComponent<NGUIScrollList>("item_list");
		list.Init();

		List<DTShopInfo> listGoods = GameDataManager.GetClass().GetDTShopInfoByTab(tab);
		// All rows are created first and then filled by index, so GetItem(i) relies on AddItem
		// making listGoods.Count rows.
		list.AddItem(0, listGoods.Count, true);
		for (int i = 0; i < listGoods.Count; i++)
		{
			DTShopInfo goods = listGoods[i];
			Transform row = list.GetItem(i).transform;

			// When the shop entry's own name text is empty, the item's general name is used
			// instead.
			string strName = GameDataManager.GetClass().GetText(Base64.SecureInt(goods._itemNameTid));
			if (string.IsNullOrEmpty(strName))
				strName = GeneralItemInfoPopup.GetItemName(goods.m_itemType, goods.itemTid);

			// A name of "Potion" with amount 10 shows as "Potion x10". The price shows the price
			// type's text, then the value formatted by UtilityEx.SetCountComma.
			row.FindChildComponent<UILabel>("lbl_name").text = string.Format("{0} x{1}", strName, goods.itemAmountValue);
			row.FindChildComponent<UILabel>("lbl_price").text =
				string.Format("{0} {1}", GameDataManager.GetClass().GetEnumText(goods.m_priceType), UtilityEx.SetCountComma(goods.priceValue));

			// Copying the tid into a local inside the loop gives each button's delegate its own
			// tid instead of a shared loop variable.
			int nShopTid = goods.nTid;
			row.FindChildComponent<CButton>("btn_buy").m_btnFun = delegate { BuyShopItem(nShopTid); };
		}

		m_objItemBuyPopup.SetActive(true);
	}

	void BuyShopItem(int nShopTid)
	{
		// The request takes a list, but one press always sends a single tid.
		List<int> listTid = new List<int>();
		listTid.Add(nShopTid);
		Singleton<IFunNetworkManager>.Instance.RequestBuyShopItems(listTid, m_nowShopTab, RecvBuyShopItems);
	}

	void RecvBuyShopItems(RequestIFun reqIFun)
	{
		// With no reply object nothing changes, and the bought flag keeps its value.
		if (reqIFun.m_objRecv == null)
			return;

		ResBuyShopItems res = reqIFun.m_objRecv as ResBuyShopItems;
		// Only RESULT_SUCCESS applies the rewards. Any other result leaves the state and the flag
		// untouched and shows no message.
		if (res.result == E_PROTO_RESULT.RESULT_SUCCESS)
		{
			MainGameManager main = MainGameManager.GetClass();
			PbufAccountInven inven = main.NetUserInfoMine.Inven;

			// Both res.money and res.buy_moneys go through UpdateMoneyList, in that order, before
			// tickets and items.
			main.UpdateMoneyList(res.money);
			main.UpdateMoneyList(res.buy_moneys);
			main.UpdateTicketList(res.tickets);

			inven.AcquireConsumeItemList(res.consumes);
			inven.AcquireEquipItemList(res.equips);
			inven.AcquireJewelItemList(res.jewels);

			// The flag stays true for the rest of this popup's life, so one success among several
			// presses reports true on close.
			m_bItemBought = true;
		}
	}

	void CloseItemBuyPopup()
	{
		// The callback is taken and cleared first, so a second close cannot invoke it again.
		Action<bool> funcClose = m_funcItemBuyClose;
		m_funcItemBuyClose = null;

		if (m_objItemBuyPopup != null)
		{
			m_objItemBuyPopup.SetActive(false);
			Destroy(m_objItemBuyPopup);
			// The field is cleared so a later ShowItemBuyPopup does not try to destroy this object
			// again.
			m_objItemBuyPopup = null;
		}

		// The callback runs only after the popup is gone, so it may open another popup right away.
		if (funcClose != null)
			funcClose(m_bItemBought);
	}
}
