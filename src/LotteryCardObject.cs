/*
 * Drives one lottery card through READY, ENABLE_OPEN, OPENING and OPENED. Init looks up the card's
 * child widgets, and SetItem fills them from the item tables and picks a back sprite and a grade
 * effect. The owning popup then sets State to ENABLE_OPEN, and Open plays the open sequences. The
 * sequence's finish callback marks the card OPENED and calls the owner's listener; a later Open on
 * an opened card shows the item info popup.
 */
using UnityEngine;
using System.Collections.Generic;

public class LotteryCardObject : MonoBehaviour
{
	/// <summary>
	/// Nothing in this class sets ENABLE_OPEN; the owning popup writes it to State directly.
	/// </summary>
	public enum E_CARD_STATE
	{
		READY,
		ENABLE_OPEN,
		OPENING,
		OPENED
	}

	public E_CARD_STATE State;

	public WellFired.USSequencer OpenSequence;
	public WellFired.USSequencer OpenSoundSequence;

	private UILabel _lblName;
	private UILabel _lblGrade;
	private UISprite _itemBack;
	private CItemSlot _itemSlot;
	private CButton _btnOpen;
	private System.Action _openListener;

	private the_nine_define.E_CATEGORY_TYPE _category;
	private int _itemTid;
	private object _itemObject;

	private Transform _itemInfoRoot;

	private GameObject _card;
	private List<GameObject> _itemEffects = new List<GameObject>();

	public void Init(System.Action openLIstener, Transform itemInfoRoot)
	{
		_openListener = openLIstener;
		_itemInfoRoot = itemInfoRoot;

		// Stopping both sequences and resetting the card's rotation makes a card that is
		// initialised again start from its unrotated pose.
		OpenSequence.Stop();
		OpenSoundSequence.Stop();
		_card = transform.FindChild("card").gameObject;
		_card.transform.rotation = Quaternion.identity;

		_lblName = transform.FindChildComponent<UILabel>("card/lbl_itemname");
		_lblGrade = transform.FindChildComponent<UILabel>("card/lbl_grade");
		_itemSlot = transform.FindChildComponent<CItemSlot>("card/item_slot");
		_itemBack = transform.FindChildComponent<UISprite>("card/card_back");
		// This callback is the only place that sets OPENED, so the owner's listener fires once per
		// finished open sequence.
		OpenSequence.PlaybackFinished = FinishCardOpen;

		// Six effect objects, effect1 to effect6; list index i is matched against grade value i +
		// 1 in SetItem.
		for (int i = 0; i < 6; ++i)
			_itemEffects.Add(transform.FindChild(string.Format("EffectGroup_end/effect{0}", i + 1)).gameObject);

		_btnOpen = transform.FindChildComponent<CButton>("btn_open");
		_btnOpen.m_btnFun = (Open);

		State = E_CARD_STATE.READY;
	}

	public void SetItem(the_nine_define.E_CATEGORY_TYPE category, int itemTid, object itemObject)
	{
		this._category = category;
		this._itemTid = itemTid;
		this._itemObject = itemObject;

		// For a category other than these three, grade stays None and the name label keeps
		// whatever text it had.
		the_nine_define.E_ITEM_GRADE grade = the_nine_define.E_ITEM_GRADE.None;
		if (category == the_nine_define.E_CATEGORY_TYPE.CATEGORY_EQUIP)
		{
			DTEquipItemInfo equipInfo = GameDataManager.GetClass().GetDTEquipItemInfo(itemTid);
			grade = equipInfo.m_grade;
			_lblName.text = equipInfo.GetItemName();
		}
		else if (category == the_nine_define.E_CATEGORY_TYPE.CATEGORY_JEWEL)
		{
			DTJewelInfo jewelInfo = GameDataManager.GetClass().GetDTJewelInfo(itemTid);
			grade = jewelInfo.m_jewelGrade;
			_lblName.text = jewelInfo.GetItemName();
		}
		else if (category == the_nine_define.E_CATEGORY_TYPE.CATEGORY_SKILLBOOK)
		{
			DTSkillbookInfo skillInfo = GameDataManager.GetClass().GetDTSkillBookInfo(itemTid);
			grade = skillInfo.m_gradeType;

			_lblName.text = skillInfo.GetItemName();
		}

		_itemSlot.SetItemID(category, itemTid);
		_lblGrade.text = string.Format("{0}{1}", UtilityEx.GetItemGradeColorText((int)grade), GameDataManager.GetClass().GetText((int)grade));
		// Grades not listed here, None among them, leave the back sprite as it was.
		switch (grade)
		{
			case the_nine_define.E_ITEM_GRADE.Normal:
			case the_nine_define.E_ITEM_GRADE.Medium:
			case the_nine_define.E_ITEM_GRADE.High:
				_itemBack.spriteName = "card_back_normal";
				break;
			case the_nine_define.E_ITEM_GRADE.Rare:
			case the_nine_define.E_ITEM_GRADE.Unique:
			case the_nine_define.E_ITEM_GRADE.Legend:
				_itemBack.spriteName = "card_back_unique";

				break;
		}
				
		// For example, a grade value of 3 turns on only index 2 (effect3), and a grade outside 1
		// to 6 turns all six off.
		for (int i = 0; i < 6; ++i)
			_itemEffects[i].SetActive(i + 1 == (int)grade);

		// SetItem resets State to READY, so the owner's SetEnableOpen has to come after it.
		State = E_CARD_STATE.READY;
	}

	private void FinishCardOpen(WellFired.USSequencer seq)
	{
		State = E_CARD_STATE.OPENED;

		if (_openListener != null)
			_openListener();

	}

	public void Open()
	{
		// Taps in READY or OPENING do nothing, so the card can't be opened early or twice.
		if (State == E_CARD_STATE.ENABLE_OPEN)
		{
			State = E_CARD_STATE.OPENING;
			OpenSequence.Play();
			// The Unity object test is false both for a null reference and for a destroyed
			// sequence.
			if (OpenSoundSequence)
				OpenSoundSequence.Play();
		}
		else if (State == E_CARD_STATE.OPENED)
		{
			if (MainGameManager.GetClass() != null)
			{
				if (SystemCommonPopupManager.Instance)
					SystemCommonPopupManager.Instance.GetPopup<GeneralItemInfoPopup>(_itemInfoRoot).Show(_itemTid, _category, _itemObject, 0);
			}
		}
	}
}
