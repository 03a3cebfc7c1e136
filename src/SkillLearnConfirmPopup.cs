using UnityEngine;
using the_nine_messages_game_skillbook;

/// <summary>
/// Confirms fitting a skill book into a skill's book slot. When a book already sits in the slot the
/// popup warns that the new one takes its place. "btn_yes" confirms, "btn_no" closes.
/// </summary>
public class SkillLearnConfirmPopup : SystemCommonPopupBase
{
	public UILabel lbl_msg;
	public UILabel lbl_equip_book;
	public UILabel lbl_select_book;
	public CButton btn_yes;
	public CButton btn_no;

	PbufSkillbook m_equipSkillBook;
	PbufSkillbook m_selectSkillBook;
	int m_nSlotIndex;

	/// <summary>
	/// equipSkillBook is the book in the slot now (null for an empty slot), selectSkillBook the one
	/// to fit, nSlotIndex the slot.
	/// </summary>
	public void Init(PbufSkillbook equipSkillBook, PbufSkillbook selectSkillBook, int nSlotIndex)
	{
		base.Init();
		btn_yes.m_btnFun = OnBtnYes;
		btn_no.m_btnFun = Hide;

		m_equipSkillBook = equipSkillBook;
		m_selectSkillBook = selectSkillBook;
		m_nSlotIndex = nSlotIndex;
	}

	/// <summary>
	/// Shows the books involved; the warning line shows only when a book is being replaced.
	/// </summary>
	public void WarningConfirmPopupShow()
	{
		lbl_select_book.text = BookName(m_selectSkillBook);
		lbl_equip_book.text = BookName(m_equipSkillBook);
		lbl_equip_book.gameObject.SetActive(m_equipSkillBook != null);
		lbl_msg.gameObject.SetActive(m_equipSkillBook != null);

		Show();
		Debug.Log("SkillLearnConfirmPopup: " + lbl_equip_book.text + " -> " + lbl_select_book.text + " (slot " + m_nSlotIndex + ")");
	}

	static string BookName(PbufSkillbook skillBook)
	{
		if (skillBook == null)
			return string.Empty;

		DTSkillbookInfo info = GameDataManager.GetClass().GetDTSkillBookInfo(skillBook.tid);
		return (info != null) ? info.GetItemName() : string.Empty;
	}

	void OnBtnYes()
	{
		Hide();

		// The protocol has no request that fits a skill book into a slot yet, so the choice goes no
		// further than this log.
		Debug.LogWarning("SkillLearnConfirmPopup: no request to fit skill book " + m_selectSkillBook.uid + " into slot " + m_nSlotIndex);
	}
}
