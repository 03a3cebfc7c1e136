using UnityEngine;
using the_nine_messages_game_skill;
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

		DTSkillbookInfo info = GameDataManager.GetClass().GetDTSkillBookInfo(m_selectSkillBook.tid);
		IFunNetworkManager.Instance.ReqEquipSkillbook(info.seriesId, m_selectSkillBook.uid, m_nSlotIndex, RecvEquipSkillbook);
	}

	/// <summary>
	/// The skill (learned with its first book) and the books that changed go into the account; the
	/// skill screen then shows the skill with its book.
	/// </summary>
	void RecvEquipSkillbook(RequestIFun reqIFun)
	{
		if (reqIFun.m_objRecv == null)
			return;

		ResEquipSkillbook recvMessage = reqIFun.m_objRecv as ResEquipSkillbook;
		if (recvMessage.result != the_nine_messages_result.E_PROTO_RESULT.OK)
			return;

		MainGameManager.GetClass().GetSelectedCharacter().UpdateSkill(recvMessage.skill);

		the_nine_messages_game.PbufAccountInven inven = MainGameManager.GetClass().NetUserInfoMine.Inven;
		inven.UpdateSkillBookItem(recvMessage.skillbook);
		if (recvMessage.release_skillbook != null)
			inven.UpdateSkillBookItem(recvMessage.release_skillbook);

		LobbySkillController controller = LobbySkillController.GetClass();
		controller.UpdateUI();
		controller.SkillListItemSelect(recvMessage.skill.tid);
		controller.SkillBooKLearnPopupShow(recvMessage.skillbook, m_nSlotIndex);
	}
}
