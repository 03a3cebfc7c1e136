using System;
using the_nine_define;

/// <summary>
/// Cash shop product row. Prices are display strings, one per store; the store a row sells in
/// follows from its tid.
/// </summary>
[Serializable]
public class DTShopCashItemInfo
{
	public int _nTid;
	public E_SHOP_CASH_ITEM_TYPE m_eType;
	public E_SHOP_TAB m_eShopTab;
	public int _nAtlasResTid;
	public string _iconName;
	public string _productCode;
	public string _price_AOS;
	public string _price_IOS;
	public int _price_LOG;
	public int _trackingCodeTid;
	public E_SHOP_SELL_MARKET_TYPE m_eSellMarket;

	public int nTid
	{
		get			{ return _nTid; }
	}

	public string productCode
	{
		get			{ return Base64.Decode(_productCode); }
	}

	public string price_IOS
	{
		get			{ return Base64.Decode(_price_IOS); }
	}

	/// <summary>
	/// The price shown in the store this row sells in.
	/// </summary>
	public string GetPrice()
	{
		if (m_eSellMarket == E_SHOP_SELL_MARKET_TYPE.E_SHOP_SELL_MARKET_TYPE_IOS)
			return price_IOS;

		return Base64.Decode(_price_AOS);
	}
}
