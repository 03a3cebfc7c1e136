/*
 * Drives one package card in the package shop. Init caches the child widgets and stores the
 * callbacks passed in by the list. SetItem then reads the market entry, the server's goods record
 * and the cash shop table row, and lays out the card by package type. Normal packages show a buy
 * count and sale end time. Month packages switch between buy and claim and show the remaining
 * days. Immediate-payment packages switch between buy and a claim button that opens a popup.
 * Buying starts an in-app charge after period and limit checks, and a successful month claim
 * refreshes the market list and the shop UI.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Fun;
using the_nine_define;
using the_nine_messages_game_market;


public class PackageShopItemControl : MonoBehaviour
{

    private NineMarketInfo _marketInfo = null;
    private the_nine_messages_game_market.PbufMarketGoods _marketGoodsInfo = null;
    /// <summary>
    /// The cash shop table row for the same TID. Its type selects both the layout in SetItem and
    /// what the claim button does.
    /// </summary>
    private DTShopCashItemInfo _dtShopCashItemInfo = null;

	private CButton	    _btnBuy		        = null;
	private UILabel     _lblPrice		    = null;
	private CButton	    _btnGetReward		= null;
    private UILabel     _lblRewardState     = null;
    private CButton     _btnHelp            = null;
    private UILabel     _lblPackageName     = null;
    private WWWUITexture _productIcon       = null;

    private UILabel     _lblMonthPackageRemainDay = null;

    // 일반상품용
    private UILabel     _lblNoticeMsg       = null;
    private UILabel     _lblBuyCount        = null;
    private UILabel     _lblSellFinishTime  = null;


    private Action<Int32, the_nine_define.E_SHOP_TAB> _itemBuyAction = null;
    /// <summary>
    /// Called with the market UUID by the help button and by the immediate-payment claim button.
    /// </summary>
    private Action<string> _showItemPopupAction = null;

    public void Init(Action<Int32, the_nine_define.E_SHOP_TAB> itemBuyAction, Action<string> showItemPopupAction)
    {
        _itemBuyAction = itemBuyAction;
        _showItemPopupAction = showItemPopupAction;

        _btnBuy         = transform.FindChildComponent<CButton>("btn_buy");
        _btnBuy.m_btnFun = OnBuyBtn;

        _lblPrice       = transform.FindChildComponent<UILabel>("btn_buy/lbl_price");

        _btnGetReward   = transform.FindChildComponent<CButton>("btn_get_reward");
        _btnGetReward.m_btnFun = OnGetRewardBtn;

        _lblRewardState = transform.FindChildComponent<UILabel>("btn_get_reward/lbl_reward_state");

        _btnHelp        = transform.FindChildComponent<CButton>("btn_help");
        _btnHelp.m_btnFun = OnHelpBtn;

        _lblPackageName = transform.FindChildComponent<UILabel>("lbl_package_name");
        _productIcon    = transform.FindChildComponent<WWWUITexture>("product_icon");
        // The icon is initialised once here; its texture URL is applied later in SetItem.
        _productIcon.Init();

        _lblNoticeMsg   = transform.FindChildComponent<UILabel>("lbl_notice");
        _lblBuyCount    = transform.FindChildComponent<UILabel>("lbl_buy_count");
        _lblSellFinishTime = transform.FindChildComponent<UILabel>("lbl_sell_finish_time");

        _lblMonthPackageRemainDay = transform.FindChildComponent<UILabel>("lbl_remain_days");
    }

    void OnEnable()
    {
        UIAtlasManager.Instance.LoadUIAtlasMat(E_ATLAS_TYPE.ShopUIControl);
        UIAtlasManager.Instance.LoadUIAtlasMat(E_ATLAS_TYPE.EfJoinEffect);
    }

    void OnDisable()
    {
        // Clearing the icon and setting the field to null means SetItem skips the icon until Init
        // runs again and looks it up anew.
        if (_productIcon != null)
        {
            _productIcon.Clear();
            _productIcon = null;
        }

        if (UIAtlasManager.Instance != null)
        {
            UIAtlasManager.Instance.UnLoadUIAtlasMat(E_ATLAS_TYPE.ShopUIControl);
            UIAtlasManager.Instance.UnLoadUIAtlasMat(E_ATLAS_TYPE.EfJoinEffect);
        }
    }

    public void SetItem(NineMarketInfo marketInfo)
    {
        _marketInfo = marketInfo;
        // This may be null when the server has no record for the TID, and every later use checks
        // for that.
        _marketGoodsInfo = Singleton<MarketManager>.Instance.GetMarketGoods(_marketInfo.TID);

        _dtShopCashItemInfo = GameDataManager.GetClass().GetDTShopCashItemInfo(_marketInfo.TID);

        _lblPackageName.text = _marketInfo.Title;
        _lblPrice.text = _dtShopCashItemInfo.GetPrice();

        Int32 buyCount = 0;
        if (_marketGoodsInfo != null)
        {
            buyCount = _marketGoodsInfo.goods_buy_count;
            if(_dtShopCashItemInfo.m_eType == E_SHOP_CASH_ITEM_TYPE.MONTH_PACKAGE)
            {
                // A month package with zero purchases is treated as not owned, so haveData becomes
                // false and the buy button shows instead of the claim button.
                if (buyCount == 0)
                    _marketGoodsInfo = null;
            }
        }

        bool haveData = _marketGoodsInfo != null;

        _lblNoticeMsg.gameObject.SetActive(false);
        if (_dtShopCashItemInfo.m_eType == E_SHOP_CASH_ITEM_TYPE.NORMAL_PACKAGE)
        {
            _btnBuy.gameObject.SetActive(true);
            _btnBuy.SetActiveButton(true);
            _btnGetReward.gameObject.SetActive(false);
            _lblMonthPackageRemainDay.text = string.Empty;

            _lblBuyCount.gameObject.SetActive(true);
     
            _lblSellFinishTime.gameObject.SetActive(true);
            DateTime finishTime = marketInfo.Period.EndDateTime;
            // The end time is written as year.month.day hour:minute without zero padding, so 9:05
            // appears as 9:5.
            _lblSellFinishTime.text = string.Format("{0} : {1}.{2}.{3} {4}:{5}", GameDataManager.GetClass().GetText(29846), finishTime.Year, finishTime.Month, finishTime.Day, finishTime.Hour, finishTime.Minute);

            // A limit of -1 means unlimited, and only the count is shown. Otherwise the label
            // reads count/limit, for example 2/5.
            if(marketInfo.Limit == -1)
            {
                _lblBuyCount.text = string.Format("{0} : {1}", GameDataManager.GetClass().GetText(29845), buyCount);
            }
            else
            {
                _lblBuyCount.text = string.Format("{0} : {1}/{2}", GameDataManager.GetClass().GetText(29845), buyCount, marketInfo.Limit);
            }
        }
        else if (_dtShopCashItemInfo.m_eType == E_SHOP_CASH_ITEM_TYPE.MONTH_PACKAGE)
        {
            _btnBuy.gameObject.SetActive(!haveData);
            if(haveData == false)
                _btnBuy.SetActiveButton(true);

            _btnGetReward.gameObject.SetActive(haveData);
            if (haveData)
            {
                // The claim button is enabled only when the goods record reports a claimable
                // condition.
                _btnGetReward.SetActiveButton(_marketGoodsInfo.ExistRewardCondition());
                DateTime expireTime = _marketGoodsInfo.GetExpireTime();
                TimeSpan remainTimeSpan = expireTime - DateTime.UtcNow;                
                // Remaining days are truncated: 2.9 days left shows 2, and less than one day shows
                // 0. The expiry is compared against device UTC time, not server time.
                _lblMonthPackageRemainDay.text = string.Format(GameDataManager.GetClass().GetStaticText(30000892), (int)remainTimeSpan.TotalDays);
            }
            else
            {
                _lblMonthPackageRemainDay.text = string.Empty;
            }

            _lblNoticeMsg.gameObject.SetActive(true);
            _lblNoticeMsg.text = GameDataManager.GetClass().GetText(29843);

            _lblBuyCount.gameObject.SetActive(false);
            _lblSellFinishTime.gameObject.SetActive(false);
        }
        else if (_dtShopCashItemInfo.m_eType == E_SHOP_CASH_ITEM_TYPE.IMMEDIATE_PAYMENT)
        {
            // An owned immediate-payment package replaces the buy button with the claim button,
            // which opens the item popup rather than sending a request.
            _btnBuy.gameObject.SetActive(!haveData);
            if(haveData == false)
                _btnBuy.SetActiveButton(true);

            _btnGetReward.gameObject.SetActive(haveData);
            _lblMonthPackageRemainDay.text = string.Empty;

            _lblNoticeMsg.gameObject.SetActive(true);
            _lblNoticeMsg.text = GameDataManager.GetClass().GetText(29844);

            _lblBuyCount.gameObject.SetActive(false);
            _lblSellFinishTime.gameObject.SetActive(false);
        }

        if (_marketInfo != null && _productIcon != null)
        {
            _productIcon.SetTexture(_marketInfo.File_Url);
        }

    }

    void OnBuyBtn()
    {
        // The sale period is checked against server time, so changing the device clock does not
        // bypass it.
        DateTime curTime = MainGameManager.GetClass().GetServerTime();
        if (!_marketInfo.InPeriod(curTime))
        {
            SystemCommonPopupManager.Instance.GetPopup<OKPopup>().Show(null,
                GameDataManager.GetClass().GetText(29004),
                GameDataManager.GetClass().GetText(29926), string.Empty);
            return;
        }

        bool isBuyLimit = false;
        // Without a server record the purchase count is treated as zero, so only a known count can
        // hit the limit. For example, with limit 3 and count 3 the purchase is blocked.
        if (_marketInfo.Limit != -1 && _marketGoodsInfo != null)
        {
            isBuyLimit = _marketGoodsInfo.goods_buy_count >= _marketInfo.Limit;
        }

        if (isBuyLimit)
        {
            SystemCommonPopupManager.Instance.GetPopup<OKPopup>().Show(null,
                GameDataManager.GetClass().GetText(29004),
                GameDataManager.GetClass().GetStaticText(30000893), string.Empty);
        }

        if (!isBuyLimit)
        {
            // The button is disabled before the native charge starts so a second tap cannot start
            // another purchase. It stays disabled until SetItem runs again.
            _btnBuy.SetActiveButton(false);
            FunDebug.Log("Buy Item " + _dtShopCashItemInfo.productCode);
            NativePlatformManager.GetClass().RunInappCharge(_dtShopCashItemInfo.productCode);
        }
    }

    void OnGetRewardBtn()
    {
        if (_dtShopCashItemInfo.m_eType == E_SHOP_CASH_ITEM_TYPE.MONTH_PACKAGE)
        {
            // The record is refetched so the claim uses the latest server state rather than the
            // one cached at SetItem.
            _marketGoodsInfo = Singleton<MarketManager>.Instance.GetMarketGoods(_marketInfo.TID);

            List<int> conditions = _marketGoodsInfo.GetEnableRewardConditions();
            if (conditions.Count > 0)
            {
                // Only the first claimable condition is requested per press, so several pending
                // rewards need several presses.
                Singleton<IFunNetworkManager>.Instance.RequestMarketGoodsReward(_marketInfo.UUID,
                    _marketInfo.TID, conditions[0], RecvMarketGoodsReward);
            }
        }
        else if (_dtShopCashItemInfo.m_eType == E_SHOP_CASH_ITEM_TYPE.IMMEDIATE_PAYMENT)
        {
            _showItemPopupAction(_marketInfo.UUID);
        }
    }

    private void RecvMarketGoodsReward(RequestIFun reqIFun)
    {
        if (reqIFun.m_objRecv == null)
            return;

        ResMarketGoodsReward resPacket = reqIFun.m_objRecv as ResMarketGoodsReward;
        FunDebug.Log("Received an echo message: {0}", resPacket.result);
        if (resPacket.result == the_nine_messages_result.E_PROTO_RESULT.PR_SUCCESS)
        {
            // The button is disabled at once so that no repeated claim can be sent while the list
            // refresh is pending.
            _btnGetReward.SetActiveButton(false);

            string rewardMailMessage = GameDataManager.GetClass().GetStaticText(30000894);
            AlarmPopup alarmPopup = SystemCommonPopupManager.Instance.GetPopup<AlarmPopup>();
            alarmPopup.Show(rewardMailMessage, false);
            // The wait popup stays up until the market list callback below hides it.
            SystemCommonPopupManager.Instance.GetPopup<WaitSeverRealTimeResponse>().Show();

            // 마켓 정보를 갱신한다.
            Singleton<MarketManager>.Instance.RequestMarketGoodsList(() =>
            {
                PackageShopUI packageUi = LobbySceneUIManager.GetClass().FindLobbySubUIObject<PackageShopUI>();
                packageUi.UpdateUI();

                // 메일 또한 갱신
                MainGameManager.GetClass().ShowNewMail(true);

                // The wait popup is hidden only when the popup manager's HasCacheObject reports
                // it.
                if (SystemCommonPopupManager.Instance.HasCacheObject<WaitSeverRealTimeResponse>())
                {
                    SystemCommonPopupManager.Instance.GetPopup<WaitSeverRealTimeResponse>().Hide();
                }
            });
        }
    }

    private void OnHelpBtn()
    {
        _showItemPopupAction(_marketInfo.UUID);
    }
}
