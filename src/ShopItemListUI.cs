using System;
using System.Collections.Generic;
using UnityEngine;
using the_nine_define;

/// <summary>
/// Scroll list of one shop tab's goods. The base lists the tab's rows of the shop table, each with
/// its icon, name, amount, price and buy button, and the event mark of goods that a running payment
/// event adds items to; the package shop derives its own rows from it.
/// </summary>
public class ShopItemListUI : MonoBehaviour
{
	protected NGUIScrollList _scrollList = null;
	protected E_SHOP_TAB _tab;

	Action<Int32, E_SHOP_TAB> _buyAction = null;
	Action<Int32> _eventInfoAction = null;

	/// <summary>
	/// Sets the tab listed, the handler a row's buy button calls with the shop tid and tab, and the
	/// one its event mark calls with the shop tid.
	/// </summary>
	public void Init(E_SHOP_TAB tab, Action<Int32, E_SHOP_TAB> buyAction, Action<Int32> eventInfoAction = null)
	{
		_scrollList = transform.GetComponent<NGUIScrollList>();
		_scrollList.Init();

		_tab = tab;
		_buyAction = buyAction;
		_eventInfoAction = eventInfoAction;
	}

	public virtual void Show()
	{
		gameObject.SetActive(true);
	}

	public virtual void Hide()
	{
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Rebuilds the rows from the shop table.
	/// </summary>
	public virtual void UpdateUI()
	{
		_scrollList.RemoveAllItems();

		List<DTShopInfo> entries = GameDataManager.GetClass().GetDTShopInfoByTab(_tab);
		if (entries == null || entries.Count == 0)
			return;

		_scrollList.AddItem(0, entries.Count);

		for (int i = 0; i < entries.Count; ++i)
		{
			GameObject item = _scrollList.GetItem(i);
			if (item != null)
				SetRow(item.transform, entries[i]);
		}

		_scrollList.Reposition();
	}

	void SetRow(Transform row, DTShopInfo info)
	{
		UISprite sprIcon = row.FindChildComponent<UISprite>("spr_icon");
		if (sprIcon != null)
			UtilityEx.SetAtlasAndSpr(Base64.SecureInt(info._atlasTid), sprIcon, Base64.Decode(info._iconName));

		UILabel lblName = row.FindChildComponent<UILabel>("lbl_name");
		if (lblName != null)
			lblName.text = GameDataManager.GetClass().GetText(Base64.SecureInt(info._itemNameTid));

		UILabel lblAmount = row.FindChildComponent<UILabel>("lbl_amount");
		if (lblAmount != null)
			lblAmount.text = string.Format("x{0}", UtilityEx.SetCountComma(info.itemAmountValue));

		UILabel lblPrice = row.FindChildComponent<UILabel>("btn_buy/lbl_price");
		if (lblPrice != null)
			lblPrice.text = UtilityEx.SetCountComma(info.priceValue);

		CButton btnEvent = row.FindChildComponent<CButton>("btn_event");
		if (btnEvent != null)
		{
			int eventShopTid = info.nTid;
			btnEvent.gameObject.SetActive(Singleton<NineEventManager>.Instance.GetPaymentAddItems(info.nTid).Count > 0);
			btnEvent.m_btnFun = () =>
			{
				if (_eventInfoAction != null)
					_eventInfoAction(eventShopTid);
			};
		}

		CButton btnBuy = row.FindChildComponent<CButton>("btn_buy");
		if (btnBuy != null)
		{
			int shopTid = info.nTid;
			btnBuy.m_btnFun = () =>
			{
				if (_buyAction != null)
					_buyAction(shopTid, _tab);
			};
		}
	}
}
