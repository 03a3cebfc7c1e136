using UnityEngine;
using System.Collections.Generic;
using the_nine_define;
using the_nine_messages_game_item;

/// <summary>
/// Jewel compose tab: jewels of one grade are registered into the material slots (the first one
/// sets the grade) and, once every slot is filled and the gold suffices, composed into a new
/// jewel.
/// </summary>
public class JewelItemComposeTab : JewelInvenSubTab
{
	public CItemSlot[] m_registerSlots;
	public CButton m_btnCompose;
	public UILabel m_lblPrice;

	List<PbufJewelItem> _registerItemList = new List<PbufJewelItem>();

	public override JewelItemInvenBaseController.SubTabType SubTabType
	{
		get { return JewelItemInvenBaseController.SubTabType.Compose; }
	}

	public override void Init()
	{
		if (m_btnCompose != null)
			m_btnCompose.m_btnFun = OnBtnCompose;

		if (m_registerSlots != null)
		{
			for (int i = 0; i < m_registerSlots.Length; ++i)
			{
				if (m_registerSlots[i] != null)
					m_registerSlots[i].m_funcSelectWithItemSlot = OnSelectRegisterSlot;
			}
		}
	}

	public override void Show()
	{
		base.Show();
		_registerItemList.Clear();
		UpdateRegister();
	}

	public override void Hide()
	{
		base.Hide();
		_registerItemList.Clear();
	}

	int GetSlotCount()
	{
		return m_registerSlots != null ? m_registerSlots.Length : 0;
	}

	/// <summary>
	/// The registered jewels; the screen lists only jewels of their grade while any is registered.
	/// </summary>
	public List<PbufJewelItem> GetRegisterItemList()
	{
		return _registerItemList;
	}

	/// <summary>
	/// Tapping a registered jewel in the list takes it out again; another jewel is registered into
	/// the next free slot.
	/// </summary>
	public override void SelectItem(PbufJewelItem item)
	{
		if (item == null || _isWaitServer)
			return;

		PbufJewelItem registered = _registerItemList.Find(it => it.uid == item.uid);
		if (registered != null)
			_registerItemList.Remove(registered);
		else if (_registerItemList.Count < GetSlotCount() && IsSameGrade(item))
			_registerItemList.Add(item);

		UpdateRegister();
		RefreshList();
	}

	/// <summary>
	/// Registers the given jewels into the free slots, in order, skipping ones already registered
	/// or of another grade.
	/// </summary>
	public void BatchRegisterItem(List<PbufJewelItem> items)
	{
		if (items == null || _isWaitServer)
			return;

		for (int i = 0; i < items.Count && _registerItemList.Count < GetSlotCount(); ++i)
		{
			PbufJewelItem item = items[i];
			if (_registerItemList.Exists(it => it.uid == item.uid))
				continue;

			if (IsSameGrade(item))
				_registerItemList.Add(item);
		}

		UpdateRegister();
		RefreshList();
	}

	bool IsSameGrade(PbufJewelItem item)
	{
		if (_registerItemList.Count == 0)
			return true;

		DTJewelInfo first = GameDataManager.GetClass().GetDTJewelInfo(_registerItemList[0].tid);
		DTJewelInfo dt = GameDataManager.GetClass().GetDTJewelInfo(item.tid);
		return first != null && dt != null && first.m_jewelGrade == dt.m_jewelGrade;
	}

	void OnSelectRegisterSlot(CItemSlot slot)
	{
		SelectItem(slot.m_itemObject as PbufJewelItem);
	}

	int GetComposePrice()
	{
		if (_registerItemList.Count == 0)
			return 0;

		DTJewelInfo dt = GameDataManager.GetClass().GetDTJewelInfo(_registerItemList[0].tid);
		if (dt == null)
			return 0;

		DTItemComposeInfo composeInfo = GameDataManager.GetClass().GetDtItemComponseInfo(E_CATEGORY_TYPE.CATEGORY_JEWEL, dt.m_jewelGrade);
		return composeInfo != null ? composeInfo.costValue : 0;
	}

	void UpdateRegister()
	{
		for (int i = 0; i < GetSlotCount(); ++i)
		{
			if (m_registerSlots[i] == null)
				continue;

			if (i < _registerItemList.Count)
				m_registerSlots[i].SetItemID(_registerItemList[i], E_CATEGORY_TYPE.JEWEL, false);
			else
				m_registerSlots[i].SetItemID(null, E_CATEGORY_TYPE.JEWEL, false);
		}

		int price = GetComposePrice();
		if (m_lblPrice != null)
			m_lblPrice.text = UtilityEx.SetCountComma(price);

		bool bFull = GetSlotCount() > 0 && _registerItemList.Count == GetSlotCount();
		bool bMoney = MainGameManager.GetClass().GetMoney(E_MONEY_TYPE.GOLD) >= price;

		if (m_btnCompose != null)
			m_btnCompose.SetActiveButton(bFull && bMoney && !_isWaitServer);
	}

	void OnBtnCompose()
	{
		if (_isWaitServer || _registerItemList.Count != GetSlotCount() || GetSlotCount() == 0)
			return;

		List<string> uids = new List<string>();
		for (int i = 0; i < _registerItemList.Count; ++i)
			uids.Add(_registerItemList[i].uid);

		BeginRequest();
		UpdateRegister();
		Singleton<IFunNetworkManager>.Instance.RequestComposeJewelItem(uids, RecvChangeJewel);
	}

	protected override void OnJewelChanged(PbufJewelItem newJewel)
	{
		_registerItemList.Clear();
		UpdateRegister();
		base.OnJewelChanged(newJewel);
	}
}
