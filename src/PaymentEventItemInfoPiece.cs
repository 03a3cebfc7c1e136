using UnityEngine;
using the_nine_define;

/// <summary>
/// One row of the payment event item popup: an item's slot, name and amount. A tap on the slot
/// opens the item's info popup.
/// </summary>
public class PaymentEventItemInfoPiece : MonoBehaviour
{
	CItemSlot _itemSlot;
	UILabel _lblName;
	UILabel _lblCount;

	public void Init()
	{
		_itemSlot = transform.FindChildComponent<CItemSlot>("item_slot");
		_lblName = transform.FindChildComponent<UILabel>("lbl_name");
		_lblCount = transform.FindChildComponent<UILabel>("lbl_count");

		if (_itemSlot != null)
			_itemSlot.m_funcSelectItemWithCategory = OnSelectItem;
	}

	public void SetPiece(E_CATEGORY_TYPE category, int itemTid, int count)
	{
		if (_itemSlot != null)
			_itemSlot.SetItemID(category, itemTid, count);

		if (_lblName != null)
			_lblName.text = UtilityEx.GetItemName(category, itemTid);

		if (_lblCount != null)
			_lblCount.text = string.Format("x{0}", UtilityEx.SetCountComma(count));
	}

	/// <summary>
	/// A bonus item of the event, given by its event reward tid.
	/// </summary>
	public void SetPiece(int rewardTid)
	{
		DTEventRewardInfo dt = GameDataManager.GetClass().GetDTEventRewardInfo(rewardTid);
		if (dt == null)
		{
			gameObject.SetActive(false);
			return;
		}

		SetPiece(dt.m_eCategoryType, dt.nItemTid, dt.nCount);
	}

	void OnSelectItem(E_CATEGORY_TYPE category, int itemTid)
	{
		SystemCommonPopupManager.Instance.GetPopup<GeneralItemInfoPopup>().Show(itemTid, category, null);
	}
}
