/*
 * Shows a package's contents as one scrolling list. Show looks up the market entry for a UUID,
 * fills the first rows with its items and the rows after them with its conditions, and keeps the
 * UUID so UpdateUI can later rewrite the same rows in place. Whether the package is on sale,
 * meaning the market manager returns goods for its TID, is passed to every row. Init must run
 * before Show, and Show before UpdateUI, since they rely on the list reference and the stored
 * UUID. Enabling and disabling load and release the inventory atlas and register the popup with
 * the key listener.
 */
using UnityEngine;
using the_nine_messages_game_market;

public class LevelupPackagePopup : MonoBehaviour
{
    #region member variable
    protected NGUIScrollList _scrollList;
    /// <summary>
    /// Set by Show and read by UpdateUI; it stays null until Show has run.
    /// </summary>
    private string _uuid;        
    #endregion
    
    #region system method
    
    #endregion
    
    #region public method(default function)
    public void Init()
    {
        CButton btnClose = transform.FindChildComponent<CButton>("btn_close");
        btnClose.m_btnFun = this.Hide;

        _scrollList = transform.FindChildComponent<NGUIScrollList>("item_list");
        _scrollList.Init();
    }

    private void OnEnable()
    {
        UIAtlasManager.Instance.LoadUIAtlasMat(E_ATLAS_TYPE.InvenAtlas);

        // Registered while the popup is active and removed again in OnDisable, so each enable is
        // paired with one removal.
        KeyListener.GetClass().AddPopupObj(this.gameObject);
    }

    private void OnDisable()
    {
        UIAtlasManager.Instance.UnLoadUIAtlasMat(E_ATLAS_TYPE.InvenAtlas);

        KeyListener.GetClass().RemovePopup(this.gameObject);
    }

    public void Show(string uuid)
    {
        gameObject.SetActive(true);

        _scrollList.RemoveAllItems();

        _uuid = uuid;

        NineMarketInfo marketInfo = Singleton<MarketManager>.Instance.GetMarketInfoByUUID(_uuid);
        PbufMarketGoods marketGoods = Singleton<MarketManager>.Instance.GetMarketGoods(marketInfo.TID);
        bool isSell = (marketGoods != null);

        int count1 = marketInfo.Items.Count;
        int count2 = marketInfo.Conditions.Count;

        // One row per item followed by one row per condition; for example, 3 items and 2
        // conditions give rows 0 to 4.
        _scrollList.AddItem(0, count1 + count2, true);

        GameObject itemObj;
        LevelupPackagePopupPiece item = null;

        // 아이템 리스트.
        for (int i = 0, size = count1; i < size; ++i)
        {
            itemObj = _scrollList.GetItem(i);

            if (itemObj != null)
            {
                item = itemObj.GetComponent<LevelupPackagePopupPiece>();
                
                if (item != null)
                {
                    item.Init();
                    item.SetPieceimmediatePayment(marketInfo.Items[i], isSell);
                }
            }
        }

        // 조건 정보.
        for (int i = 0, size = count2; i < size; ++i)
        {
            // Condition rows start after the item rows, so with 3 items, condition 0 lands in row
            // 3.
            itemObj = _scrollList.GetItem(i + count1);

            if (itemObj != null)
            {
                item = itemObj.GetComponent<LevelupPackagePopupPiece>();

                if (item != null)
                {
                    item.Init();
                    item.SetPiece(marketInfo, marketInfo.Conditions[i], isSell);
                }
            }
        }
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void UpdateUI()
    {
        // Uses the UUID stored by Show and rewrites the rows Show created, without clearing the
        // list or adding rows.
        NineMarketInfo marketInfo = Singleton<MarketManager>.Instance.GetMarketInfoByUUID(_uuid);
        PbufMarketGoods marketGoods = Singleton<MarketManager>.Instance.GetMarketGoods(marketInfo.TID);
        bool isSell = (marketGoods != null);

        int count1 = marketInfo.Items.Count;
        int count2 = marketInfo.Conditions.Count;
    
        GameObject itemObj;
        LevelupPackagePopupPiece item = null;

        // 아이템 리스트.
        for (int i = 0, size = count1; i < size; ++i)
        {
            itemObj = _scrollList.GetItem(i);

            if (itemObj != null)
            {
                item = itemObj.GetComponent<LevelupPackagePopupPiece>();

                if (item != null)
                {
                    item.Init();
                    item.SetPieceimmediatePayment(marketInfo.Items[i], isSell);
                }
            }
        }

        // 조건 정보.
        for (int i = 0, size = count2; i < size; ++i)
        {
            itemObj = _scrollList.GetItem(i + count1);

            if (itemObj != null)
            {
                item = itemObj.GetComponent<LevelupPackagePopupPiece>();

                if (item != null)
                {
                    // Unlike the item rows above and the condition rows in Show, these rows are
                    // not re-initialised before SetPiece.
                    item.SetPiece(marketInfo, marketInfo.Conditions[i], isSell);
                }
            }
        }
    }

    private void OnSelectItem(the_nine_define.E_CATEGORY_TYPE category, int itemTid)
    {
        SystemCommonPopupManager.Instance.GetPopup<GeneralItemInfoPopup>().Show(itemTid, category);
    }
    #endregion
}
