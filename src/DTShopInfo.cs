using System;
using the_nine_define;

/// <summary>
/// Shop item row: what is sold on which tab, how much of it, and its price.
/// </summary>
[Serializable]
public class DTShopInfo
{
	public int _nTid;
	public E_SHOP_TAB m_tab;
	public E_SHOP_ITEM_DIVISION m_itemDivision;
	public E_CATEGORY_TYPE m_itemType;
	public int _itemTid;
	public int _itemAmountValue;
	public E_MONEY_TYPE m_priceType;
	public int _priceValue;
	public int _itemNameTid;
	public int _itemDescTid;
	public int _atlasTid;
	public string _iconName;
	public int _shopItemSubIconAtlas;
	public string _shopItemSubIconName;
	public int _nColorTid;

	public int nTid
	{
		get			{ return _nTid; }
	}

	public int itemTid
	{
		get			{ return Base64.SecureInt(_itemTid); }
	}

	public int itemAmountValue
	{
		get			{ return Base64.SecureInt(_itemAmountValue); }
	}

	public int priceValue
	{
		get			{ return Base64.SecureInt(_priceValue); }
	}
}
