using System;
using UnityEngine;
using the_nine_define;

/// <summary>
/// Lobby package shop screen: one PackageShopItemListUI per package tab, filled from the market
/// goods list, and the package detail popups opened from its rows.
/// </summary>
public class PackageShopUI : LobbyUIControllerBase
{
	public CRadioBtnCtrl m_radioTab;
	/// <summary>Tab lists; list i shows the packages of m_shopTabs[i].</summary>
	public PackageShopItemListUI[] m_tabLists;
	public E_SHOP_TAB[] m_shopTabs = new E_SHOP_TAB[] { E_SHOP_TAB.E_SHOP_TAB_PACKAGE, E_SHOP_TAB.E_SHOP_TAB_PACKAGE_DIAMOND, E_SHOP_TAB.E_SHOP_TAB_ETC };
	public NormalPackagePopup m_normalPackagePopup;
	public LevelupPackagePopup m_levelupPackagePopup;

	int m_nNowTab = 0;

	public override E_LOBBY_UI_SUB_TYPE UI_TYPE
	{
		get { return E_LOBBY_UI_SUB_TYPE.PACKAGE_SHOP; }
	}

	public override void Init()
	{
		if (m_radioTab != null)
			m_radioTab.m_funcSelect = OnTabChanged;

		if (m_normalPackagePopup != null)
		{
			m_normalPackagePopup.Init();
			m_normalPackagePopup.gameObject.SetActive(false);
		}

		if (m_levelupPackagePopup != null)
		{
			m_levelupPackagePopup.Init();
			m_levelupPackagePopup.gameObject.SetActive(false);
		}

		if (m_tabLists == null)
			return;

		for (int i = 0; i < m_tabLists.Length && i < m_shopTabs.Length; ++i)
		{
			if (m_tabLists[i] != null)
			{
				m_tabLists[i].Init(m_shopTabs[i], OnItemBuy, ShowItemPopup);
				m_tabLists[i].Hide();
			}
		}
	}

	/// <summary>
	/// Opening the screen reloads the market goods first, so bought counts and rewards are current.
	/// </summary>
	public override void Show()
	{
		base.Show();

		if (m_radioTab != null)
			m_radioTab.SetSelectWithOutCallback(m_nNowTab);

		ShowTab(m_nNowTab);
		RefreshMargetGoodsList();
	}

	void OnTabChanged(int index)
	{
		ShowTab(index);
	}

	void ShowTab(int index)
	{
		m_nNowTab = index;

		if (m_tabLists == null)
			return;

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

	/// <summary>
	/// Asks the server for the market goods again and redraws the open tab when they arrive; the
	/// wait popup covers the reload.
	/// </summary>
	public void RefreshMargetGoodsList()
	{
		SystemCommonPopupManager.Instance.GetPopup<WaitSeverRealTimeResponse>().Show();

		Singleton<MarketManager>.Instance.RequestMarketGoodsList(() =>
		{
			UpdateUI();

			if (SystemCommonPopupManager.Instance.HasCacheObject<WaitSeverRealTimeResponse>())
				SystemCommonPopupManager.Instance.GetPopup<WaitSeverRealTimeResponse>().Hide();
		});
	}

	/// <summary>
	/// Redraws the open tab from the market data held now.
	/// </summary>
	public void UpdateUI()
	{
		if (m_tabLists != null && m_nNowTab < m_tabLists.Length && m_tabLists[m_nNowTab] != null && m_tabLists[m_nNowTab].gameObject.activeSelf)
			m_tabLists[m_nNowTab].UpdateUI();
	}

	/// <summary>
	/// Packages are paid through the store: the package's product code is charged.
	/// </summary>
	void OnItemBuy(Int32 tid, E_SHOP_TAB tab)
	{
		DTShopCashItemInfo cashInfo = GameDataManager.GetClass().GetDTShopCashItemInfo(tid);
		if (cashInfo != null)
			NativePlatformManager.GetClass().RunInappCharge(cashInfo.productCode);
	}

	/// <summary>
	/// Packages paid at once open the popup with their level rewards; the others open the
	/// package contents.
	/// </summary>
	void ShowItemPopup(string uuid)
	{
		NineMarketInfo marketInfo = Singleton<MarketManager>.Instance.GetMarketInfoByUUID(uuid);
		if (marketInfo == null)
			return;

		DTShopCashItemInfo cashInfo = GameDataManager.GetClass().GetDTShopCashItemInfo(marketInfo.TID);
		if (cashInfo != null && cashInfo.m_eType == E_SHOP_CASH_ITEM_TYPE.IMMEDIATE_PAYMENT)
		{
			if (m_levelupPackagePopup != null)
				m_levelupPackagePopup.Show(uuid);
		}
		else if (m_normalPackagePopup != null)
		{
			m_normalPackagePopup.Show(uuid);
		}
	}
}
