/*
 * Fills the scroll list of package cards for one shop tab. Init binds the scroll list and stores
 * the tab and callbacks. Show and UpdateUI clear the list and schedule SetItemData, which adds one
 * entry per market entry in the tab. It then initialises each entry's PackageShopItemControl.
 */
using System;
using UnityEngine;
using Fun;
using the_nine_define;
using System.Collections.Generic;


public class PackageShopItemListUI : ShopItemListUI
{
    private Action<Int32, the_nine_define.E_SHOP_TAB> _itemBuyAction = null;
    private Action<string> _showItemPopupAction = null;

    public void Init(the_nine_define.E_SHOP_TAB tab, Action<Int32, the_nine_define.E_SHOP_TAB> itemBuyAction, Action<string> showItemPopupAction)
    {
        _scrollList = transform.GetComponent<NGUIScrollList>();
        _scrollList.Init();

        _tab = tab;

        _itemBuyAction = itemBuyAction;
        _showItemPopupAction = showItemPopupAction;
    }

    public override void Show()
    {
        base.Show();
        UpdateUI();
    }

    public override void UpdateUI()
    {
        _scrollList.RemoveAllItems();
        // Invoke with zero delay defers the filling out of this call instead of running it right
        // after RemoveAllItems.
        Invoke("SetItemData", 0f);
    }

    private void SetItemData()
    {
        List<NineMarketInfo> marketList = Singleton<MarketManager>.Instance.GetMarketInfoByTab(_tab);

        // A null market list leaves the scroll list empty.
        if (marketList != null)
        {
            _scrollList.AddItem(0, marketList.Count);

            GameObject item = null;
            PackageShopItemControl packageItem = null;

            for (int i = 0, loopCount = marketList.Count; i < loopCount; i++)
            {
                item = _scrollList.GetItem(i);
                if (item != null)
                {
                    packageItem = item.GetComponent<PackageShopItemControl>();
                    if (packageItem != null)
                    {
                        // Init runs on every fill, so each card rebinds its widgets and callbacks,
                        // including the icon released in OnDisable, before SetItem uses them.
                        packageItem.Init(_itemBuyAction, _showItemPopupAction);
                        packageItem.SetItem(marketList[i]);
                    }
                }
            }

            _scrollList.Reposition();
        }
    }
}
