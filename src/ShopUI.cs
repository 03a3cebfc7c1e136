using System.Collections.Generic;
using UnityEngine;
using the_nine_define;
using the_nine_messages_game;
using the_nine_messages_game_item;

/// <summary>
/// Lobby shop screen for goods bought with game money: one ShopItemListUI per shop tab. A buy
/// asks for confirmation, checks the money and applies the purchase reply to the account; the
/// equipment a lottery box drew is turned over card by card (one card, or the eleven-card spread).
/// Goods that a payment event adds to show the event's items in their popup.
/// </summary>
public class ShopUI : LobbyUIControllerBase
{
	public CRadioBtnCtrl m_radioTab;
	/// <summary>Tab lists; list i shows the goods of m_shopTabs[i].</summary>
	public ShopItemListUI[] m_tabLists;
	public E_SHOP_TAB[] m_shopTabs = new E_SHOP_TAB[] { E_SHOP_TAB.KEY, E_SHOP_TAB.TICKET, E_SHOP_TAB.GOODS_GEAR };
	public UILabel m_lblTabDesc;
	public PaymentEventItemInfoPopup m_paymentEventItemInfoPopup;

	/// <summary>The lottery results' prefabs: one card (pooled), eleven cards.</summary>
	const string LOTTERY_ONE_PATH = "UI/Shop/ShopOneLotteryResult";
	const string LOTTERY_ELEVEN_PATH = "UI/Shop/ShopElevenLotteryResult";

	int m_nNowTab = 0;
	bool m_bWaitServer = false;
	int m_nBuyShopTid = 0;

	public override E_LOBBY_UI_SUB_TYPE UI_TYPE
	{
		get { return E_LOBBY_UI_SUB_TYPE.SHOP; }
	}

	public override void Init()
	{
		if (m_radioTab != null)
			m_radioTab.m_funcSelect = OnTabChanged;

		if (m_paymentEventItemInfoPopup != null)
		{
			m_paymentEventItemInfoPopup.Init();
			m_paymentEventItemInfoPopup.Hide();
		}

		if (m_tabLists == null)
			return;

		for (int i = 0; i < m_tabLists.Length && i < m_shopTabs.Length; ++i)
		{
			if (m_tabLists[i] != null)
			{
				m_tabLists[i].Init(m_shopTabs[i], OnItemBuy, OnEventInfo);
				m_tabLists[i].Hide();
			}
		}
	}

	public override void Show()
	{
		base.Show();

		if (m_radioTab != null)
			m_radioTab.SetSelectWithOutCallback(m_nNowTab);

		OnTabChanged(m_nNowTab);
	}

	void OnTabChanged(int index)
	{
		m_nNowTab = index;

		if (m_tabLists != null)
		{
			for (int i = 0; i < m_tabLists.Length; ++i)
			{
				if (m_tabLists[i] == null)
					continue;

				if (i == index)
					m_tabLists[i].Show();
				else
					m_tabLists[i].Hide();
			}
		}

		if (m_lblTabDesc != null && index < m_shopTabs.Length)
		{
			DTShopTabInfo tabInfo = GameDataManager.GetClass().GetDTShopTabInfo(m_shopTabs[index]);
			m_lblTabDesc.text = tabInfo != null ? GameDataManager.GetClass().GetText(Base64.SecureInt(tabInfo._nDesc)) : string.Empty;
		}

		UpdateUI();
	}

	/// <summary>
	/// Redraws the open tab's goods and the money shown.
	/// </summary>
	public void UpdateUI()
	{
		if (m_tabLists != null && m_nNowTab < m_tabLists.Length && m_tabLists[m_nNowTab] != null)
			m_tabLists[m_nNowTab].UpdateUI();

		if (LobbySubTopBarController.GetClass() != null)
			LobbySubTopBarController.GetClass().UpdateMoney();
	}

	void OnItemBuy(int shopTid, E_SHOP_TAB tab)
	{
		if (m_bWaitServer)
			return;

		DTShopInfo info = GameDataManager.GetClass().GetDTShopInfo(shopTid);
		if (info == null)
			return;

		if (MainGameManager.GetClass().GetMoney(info.m_priceType) < info.priceValue)
		{
			// Short of money: offers the package shop, as the other money checks do.
			YesNoPopup shortPopup = SystemCommonPopupManager.Instance.GetPopup<YesNoPopup>();
			if (shortPopup != null)
			{
				shortPopup.Show((bool b) =>
				{
					if (b)
						SystemCommonPopupManager.Instance.ShowItemBuyPopup(E_SHOP_TAB.E_SHOP_TAB_PACKAGE);
				}, GameDataManager.GetClass().GetText(29004), GameDataManager.GetClass().GetStaticText(30000765), string.Empty);
			}
			return;
		}

		YesNoPopup popup = SystemCommonPopupManager.Instance.GetPopup<YesNoPopup>();
		if (popup == null)
			return;

		popup.Show((bool b) =>
		{
			if (b)
			{
				m_bWaitServer = true;
				m_nBuyShopTid = shopTid;
				Singleton<IFunNetworkManager>.Instance.RequestBuyShopItems(new List<int>() { shopTid }, tab, RecvBuyShopItems);
			}
		}, GameDataManager.GetClass().GetText(29004), GameDataManager.GetClass().GetText(Base64.SecureInt(info._itemNameTid)), string.Empty);
	}

	void RecvBuyShopItems(RequestIFun reqIFun)
	{
		m_bWaitServer = false;

		ResBuyShopItems response = reqIFun.m_objRecv as ResBuyShopItems;
		if (response == null)
			return;

		if (response.result == the_nine_messages_result.E_PROTO_RESULT.PROTO_RESULT_SUCCESS)
		{
			PbufAccountInven inven = MainGameManager.GetClass().NetUserInfoMine.Inven;
			MainGameManager gameManager = MainGameManager.GetClass();

			gameManager.UpdateMoneyList(response.money);
			gameManager.UpdateMoneyList(response.buy_moneys);
			gameManager.UpdateTicketList(response.tickets);

			inven.AcquireConsumeItemList(response.consumes);
			inven.AcquireEquipItemList(response.equips, true, true);
			inven.AcquireJewelItemList(response.jewels, true, true);

			UpdateUI();

			DTShopInfo info = GameDataManager.GetClass().GetDTShopInfo(m_nBuyShopTid);
			if (info != null && info.m_itemType == E_CATEGORY_TYPE.RANDOM_BOX && response.equips.Count > 0)
				ShowLotteryResult(response.equips);
		}
	}

	void OnEventInfo(int shopTid)
	{
		if (m_paymentEventItemInfoPopup != null)
			m_paymentEventItemInfoPopup.Show(shopTid);
	}

	/// <summary>
	/// The cards of the drawn equipment over the lobby, its camera off until they close; they can
	/// be opened at once.
	/// </summary>
	void ShowLotteryResult(List<PbufEquipItem> equips)
	{
		if (LobbySceneManager.GetClass() != null)
			LobbySceneManager.GetClass().SetCameraActive(false);

		if (equips.Count == 1)
		{
			ShopOneLotteryResult one = ResPoolManager.GetClass().RentRes(LOTTERY_ONE_PATH, null).GetComponent<ShopOneLotteryResult>();
			one.Init(UpdateUI);
			one.Show(E_CATEGORY_TYPE.EQUIP, equips[0].tid, equips[0]);
			one.SetEnableOpen();
		}
		else
		{
			List<int> tids = new List<int>();
			List<object> items = new List<object>();
			for (int i = 0; i < equips.Count; ++i)
			{
				tids.Add(equips[i].tid);
				items.Add(equips[i]);
			}

			ShopElevenLotteryResult eleven = ((GameObject)Instantiate(Resources.Load(LOTTERY_ELEVEN_PATH))).GetComponent<ShopElevenLotteryResult>();
			eleven.Init(UpdateUI);
			eleven.Show(E_CATEGORY_TYPE.EQUIP, tids, items);
			eleven.SetEnableOpen();
		}
	}
}
