using UnityEngine;
using System;
using System.Collections.Generic;
using the_nine_messages_game_market;

/// <summary>
/// The package shop: what is on sale (the market data the server publishes, downloaded like the
/// banners) and what the user bought (asked of the game server).
/// </summary>
public class MarketManager : Singleton<MarketManager>
{
    NineMarketList _marketList;
    Dictionary<int, PbufMarketGoods> _goodsTable = new Dictionary<int, PbufMarketGoods>();
    Action _finishListener;

    protected override void OnStart()
    {
        base.OnStart();

        SetDontDestroyOnLoad();
    }

    /// <summary>
    /// Loads the market data, then the user's goods; finishListener runs once both are in (also
    /// when the download failed, with no market data).
    /// </summary>
    public void Init(Action finishListener = null)
    {
        _finishListener = finishListener;
        NineJsonDataDownloader downloader = this.transform.GetOrAddComponent<NineJsonDataDownloader>();
        downloader.Download(NineJsonDataDownloader.eKeyType.Market, MarketJsonDownloadComplete);
    }

    void MarketJsonDownloadComplete(NineJsonDataDownloader.eDownLoadResult result, bool keyChanged, string value)
    {
        if (result == NineJsonDataDownloader.eDownLoadResult.Complete_Cached ||
            result == NineJsonDataDownloader.eDownLoadResult.Complete_Download)
        {
            _marketList = NineMarketList.ParseData(value);
        }

        RequestMarketGoodsList(CallInitFinish);
    }

    /// <summary>
    /// Asks the server again for the goods the user bought. Before login there is nothing to ask:
    /// the listener runs at once.
    /// </summary>
    public void RequestMarketGoodsList(Action finishListener = null)
    {
        IFunNetworkManager network = Singleton<IFunNetworkManager>.Instance;
        if (network == null || network.IsLogin == false)
        {
            if (finishListener != null)
                finishListener();
            return;
        }

        network.RequestMarketGoodslist((RequestIFun reqIFun) =>
        {
            ResMarketGoodsList res = reqIFun.m_objRecv as ResMarketGoodsList;
            if (res != null && res.result == the_nine_messages_result.E_PROTO_RESULT.SUCCESS)
            {
                _goodsTable.Clear();
                for (int i = 0; i < res.goods_list.Count; i++)
                {
                    if (res.goods_list[i].value != null)
                        _goodsTable[res.goods_list[i].key] = res.goods_list[i].value;
                }
            }

            if (finishListener != null)
                finishListener();
        });
    }

    /// <summary>
    /// What the user holds of the package, or null when it was never bought.
    /// </summary>
    public PbufMarketGoods GetMarketGoods(int tid)
    {
        PbufMarketGoods goods = null;
        _goodsTable.TryGetValue(tid, out goods);
        return goods;
    }

    public NineMarketInfo GetMarketInfoByUUID(string uuid)
    {
        if (_marketList == null)
            return null;

        return _marketList.Markets.Find(info => info.UUID == uuid);
    }

    /// <summary>
    /// The packages shown on a shop tab (the tab of their cash shop row), in list order; null
    /// before the market data came.
    /// </summary>
    public List<NineMarketInfo> GetMarketInfoByTab(the_nine_define.E_SHOP_TAB tab)
    {
        if (_marketList == null)
            return null;

        return _marketList.Markets.FindAll(info =>
        {
            DTShopCashItemInfo cashInfo = GameDataManager.GetClass().GetDTShopCashItemInfo(info.TID);
            return cashInfo != null && cashInfo.m_eShopTab == tab;
        });
    }

    /// <summary>
    /// The package an in-app purchase (store product code) was for, or null.
    /// </summary>
    public NineMarketInfo GetMarketINfoByIAP(string productCode)
    {
        if (_marketList == null)
            return null;

        return _marketList.Markets.Find(info =>
        {
            DTShopCashItemInfo cashInfo = GameDataManager.GetClass().GetDTShopCashItemInfo(info.TID);
            return cashInfo != null && cashInfo.productCode == productCode;
        });
    }

    /// <summary>
    /// The listener runs at most once.
    /// </summary>
    void CallInitFinish()
    {
        if (_finishListener != null)
        {
            _finishListener();
            _finishListener = null;
        }
    }
}
