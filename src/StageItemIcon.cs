using System;
using UnityEngine;
using the_nine_define;

/// <summary>
/// One stage item offered before entering a stage: the shop item's icon and price, and a check
/// mark while it is chosen. A tap reports the icon through SelectAction; the popup decides the
/// check.
/// </summary>
public class StageItemIcon : MonoBehaviour
{
	UISprite _sprIcon;
	UILabel _lblPrice;
	GameObject _objCheck;
	CButton _btnSelect;

	int _shopTid = -1;
	bool _isChecked = false;

	public Action<StageItemIcon> SelectAction;

	/// <summary>Shop tid of the item shown, -1 for an empty icon.</summary>
	public int Shop_Tid
	{
		get { return _shopTid; }
	}

	public bool IsChecked
	{
		get { return _isChecked; }
	}

	public void Init()
	{
		_sprIcon = transform.FindChildComponent<UISprite>("spr_icon");
		_lblPrice = transform.FindChildComponent<UILabel>("lbl_price");
		Transform check = transform.Find("spr_check");
		_objCheck = check != null ? check.gameObject : null;

		_btnSelect = GetComponent<CButton>();
		if (_btnSelect != null)
			_btnSelect.m_btnFun = OnBtnSelect;
	}

	/// <summary>
	/// Shows the shop item, checked or not; a tid of -1 hides the icon.
	/// </summary>
	public void SetItem(int shopTid, bool isChecked)
	{
		_shopTid = shopTid;

		DTShopInfo info = shopTid != -1 ? GameDataManager.GetClass().GetDTShopInfo(shopTid) : null;
		gameObject.SetActive(info != null);

		if (info != null)
		{
			if (_sprIcon != null)
				UtilityEx.SetAtlasAndSpr(Base64.SecureInt(info._atlasTid), _sprIcon, Base64.Decode(info._iconName));

			if (_lblPrice != null)
				_lblPrice.text = UtilityEx.SetCountComma(info.priceValue);
		}

		SetCheck(info != null && isChecked);
	}

	public void SetCheck(bool isChecked)
	{
		_isChecked = isChecked;

		if (_objCheck != null)
			_objCheck.SetActive(isChecked);
	}

	/// <summary>
	/// White while the item can be paid for, red when the money left does not cover it.
	/// </summary>
	public void ChangePriceLabelColor(bool canBuy)
	{
		if (_lblPrice != null)
			_lblPrice.color = canBuy ? Color.white : Color.red;
	}

	void OnBtnSelect()
	{
		if (_shopTid == -1)
			return;

		if (SelectAction != null)
			SelectAction(this);
	}
}
