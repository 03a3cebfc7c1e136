using UnityEngine;
using the_nine_define;
using the_nine_messages_game_item;

/// <summary>
/// Jewel grade-up tab: one jewel is registered and raised to the next grade.
/// </summary>
public class JewelItemGradeupTab : JewelInvenSubTab
{
	public CItemSlot m_registerSlot;
	public CButton m_btnGradeup;
	public UILabel m_lblName;

	PbufJewelItem _registerItem = null;

	public override JewelItemInvenBaseController.SubTabType SubTabType
	{
		get { return JewelItemInvenBaseController.SubTabType.Gradeup; }
	}

	/// <summary>Uid of the registered jewel, empty when none is registered.</summary>
	public string RegisterItemUid
	{
		get { return _registerItem != null ? _registerItem.uid : string.Empty; }
	}

	public override void Init()
	{
		if (m_btnGradeup != null)
			m_btnGradeup.m_btnFun = OnBtnGradeup;

		if (m_registerSlot != null)
			m_registerSlot.m_funcSelectWithItemSlot = OnSelectRegisterSlot;
	}

	public override void Show()
	{
		base.Show();
		_registerItem = null;
		UpdateRegister();
	}

	public override void Hide()
	{
		base.Hide();
		_registerItem = null;
	}

	/// <summary>
	/// Registers the picked jewel, or takes it out when it is the one registered.
	/// </summary>
	public override void SelectItem(PbufJewelItem item)
	{
		if (item == null || _isWaitServer)
			return;

		if (_registerItem != null && _registerItem.uid == item.uid)
			_registerItem = null;
		else
			_registerItem = item;

		UpdateRegister();
		RefreshList();
	}

	void OnSelectRegisterSlot(CItemSlot slot)
	{
		if (_registerItem != null)
			SelectItem(_registerItem);
	}

	void UpdateRegister()
	{
		if (m_registerSlot != null)
			m_registerSlot.SetItemID(_registerItem, E_CATEGORY_TYPE.JEWEL, false);

		if (m_lblName != null)
		{
			DTJewelInfo dt = _registerItem != null ? GameDataManager.GetClass().GetDTJewelInfo(_registerItem.tid) : null;
			m_lblName.text = dt != null ? dt.GetItemName() : string.Empty;
		}

		if (m_btnGradeup != null)
			m_btnGradeup.SetActiveButton(_registerItem != null && !_isWaitServer);
	}

	void OnBtnGradeup()
	{
		if (_registerItem == null || _isWaitServer)
			return;

		BeginRequest();
		UpdateRegister();
		Singleton<IFunNetworkManager>.Instance.RequestUpgradeJewelItem(_registerItem.uid, RecvChangeJewel);
	}

	/// <summary>
	/// A grade-up may keep the jewel's uid, so the raised jewel is looked up by it when no new one
	/// appeared.
	/// </summary>
	protected override void OnJewelChanged(PbufJewelItem newJewel)
	{
		string uid = RegisterItemUid;
		_registerItem = null;
		UpdateRegister();

		if (newJewel == null && string.IsNullOrEmpty(uid) == false)
			newJewel = MainGameManager.GetClass().NetUserInfoMine.Inven.inven_jewel.Find(item => item.uid == uid);

		base.OnJewelChanged(newJewel);
	}
}
