/*
 * Shows a normal package's sale end time, purchase count and item list for the market entry found
 * by UUID. Show clears the scroll list and rebuilds one row per item ID, so Init must run first to
 * find the labels and the list. The close and confirm buttons both just hide the popup. Enabling
 * and disabling load and release the item info atlas and register the popup with the key listener.
 */
using UnityEngine;
using System.Collections.Generic;
using the_nine_messages_game_market;
using the_nine_define;

public class NormalPackagePopup : MonoBehaviour
{
    #region member variable
    protected NGUIScrollList _scrollList;

    private UILabel _lblSellFinishTime;
    private UILabel _lblBuyCount;
    #endregion

    #region public method(default function)
    public void Init()
    {
        CButton btnClose = transform.FindChildComponent<CButton>("btn_close");
        btnClose.m_btnFun = this.Hide;

        btnClose = transform.FindChildComponent<CButton>("btn_confirm");
        btnClose.m_btnFun = this.Hide;

        _lblSellFinishTime = transform.FindChildComponent<UILabel>("lbl_sell_finish_time");
        _lblBuyCount = transform.FindChildComponent<UILabel>("lbl_buy_count");

        _scrollList = transform.FindChildComponent<NGUIScrollList>("item_list");
        _scrollList.Init();
    }

    public void Show(string uuid)
    {
        gameObject.SetActive(true);

        _scrollList.RemoveAllItems();

        NineMarketInfo marketInfo = Singleton<MarketManager>.Instance.GetMarketInfoByUUID(uuid);

        PbufMarketGoods marketGoods = Singleton<MarketManager>.Instance.GetMarketGoods(marketInfo.TID);
        // Stays 0 when the market manager has no goods for this TID.
        int buyCount = 0;

        if (marketGoods != null)
        {
            buyCount = marketGoods.goods_buy_count;
        }

        System.DateTime finishDate = marketInfo.Period.EndDateTime;
        // The bracketed hex codes are NGUI colour tags, and the numbers are not zero-padded, so
        // 9:05 shows as 9:5.
        _lblSellFinishTime.text = string.Format("[E0C198]{0} : [FFFFFF]{1}.{2}.{3} {4}:{5}", GameDataManager.GetClass().GetText(29846), finishDate.Year, finishDate.Month, finishDate.Day, finishDate.Hour, finishDate.Minute);

        // A limit of -1 shows only the count; any other limit shows the count over the limit, for
        // example 2/5.
        if (marketInfo.Limit == -1)
        {
            _lblBuyCount.text = string.Format("[777370]{0} : [FFFFFF]{1}", GameDataManager.GetClass().GetText(29845), buyCount);
        }
        else
        {
            _lblBuyCount.text = string.Format("[777370]{0} : [FFFFFF]{1}/{2}", GameDataManager.GetClass().GetText(29845), buyCount, marketInfo.Limit);
        }

        List<int> items = marketInfo.Items;
        // One row per item ID, in list order.
        _scrollList.AddItem(0, items.Count, true);

        GameObject itemObj;
        NormalPackagePopupPiece item = null;

        for (int i = 0, size = items.Count; i < size; ++i)
        {
            itemObj = _scrollList.GetItem(i);

            if (itemObj != null)
            {
                item = itemObj.GetComponent<NormalPackagePopupPiece>();

                if (item != null)
                {
                    item.Init();
                    item.SetPiece(items[i]);
                }
            }
        }
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Has no body, so the contents change only when Show runs again.
    /// </summary>
    public void UpdateUI()
    {
    }

    private void OnSelectItem(the_nine_define.E_CATEGORY_TYPE category, int itemTid)
    {
        SystemCommonPopupManager.Instance.GetPopup<GeneralItemInfoPopup>().Show(itemTid, category);
    }

    private void OnEnable()
    {
        UIAtlasManager.Instance.LoadUIAtlasMat(E_ATLAS_TYPE.GeneralItemInfoPopup);

        KeyListener.GetClass().AddPopupObj(this.gameObject);
    }

    private void OnDisable()
    {
        // The manager instance is checked here but not in OnEnable, so disabling still unregisters
        // the popup from the key listener when the manager is gone.
        if (UIAtlasManager.Instance != null)
        {
            UIAtlasManager.Instance.UnLoadUIAtlasMat(E_ATLAS_TYPE.GeneralItemInfoPopup);
        }

        KeyListener.GetClass().RemovePopup(this.gameObject);
    }
    #endregion
}
