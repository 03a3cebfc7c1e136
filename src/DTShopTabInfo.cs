using System;

/// <summary>
/// Shop tab row: the tab and its description text.
/// </summary>
[Serializable]
public class DTShopTabInfo
{
	public int _nTid;
	public the_nine_define.E_SHOP_TAB m_shopTab;
	public int _nDesc;
}
