using System.Collections.Generic;
using UnityEngine;
using the_nine_messages_game_skillbook;

/// <summary>
/// Popup of the skill book level-up screen that picks sacrifice books by grade: the books of the
/// checked grades in the material list are registered, up to the free sacrifice places.
/// </summary>
public class AutoSkillBookRegister : MonoBehaviour
{
	public SkillBookInvenScrollView m_bookInvenScrollView;
	/// <summary>Grade check buttons, indexed by E_ITEM_GRADE value.</summary>
	public CButton[] m_btnGrades;
	public CButton m_btnConfirm;
	public CButton m_btnClose;

	bool[] _checkGrades = new bool[0];

	public void Init()
	{
		if (m_btnGrades != null)
		{
			_checkGrades = new bool[m_btnGrades.Length];
			for (int i = 0; i < m_btnGrades.Length; ++i)
			{
				if (m_btnGrades[i] == null)
					continue;

				int grade = i;
				m_btnGrades[i].m_btnFun = () => OnBtnGrade(grade);
			}
		}

		if (m_btnConfirm != null)
			m_btnConfirm.m_btnFun = OnBtnConfirm;

		if (m_btnClose != null)
			m_btnClose.m_btnFun = Hide;

		gameObject.SetActive(false);
	}

	public void Show()
	{
		gameObject.SetActive(true);
		UpdateCheck();
	}

	void Hide()
	{
		gameObject.SetActive(false);
	}

	void OnBtnGrade(int grade)
	{
		_checkGrades[grade] = !_checkGrades[grade];
		UpdateCheck();
	}

	void UpdateCheck()
	{
		if (m_btnGrades == null)
			return;

		bool bAny = false;
		for (int i = 0; i < m_btnGrades.Length; ++i)
		{
			if (m_btnGrades[i] != null)
				m_btnGrades[i].SetCheck(_checkGrades[i]);

			bAny |= _checkGrades[i];
		}

		if (m_btnConfirm != null)
			m_btnConfirm.SetActiveButton(bAny);
	}

	/// <summary>
	/// Registers the listed books of the checked grades that are not registered yet, lowest grade
	/// first as the list is ordered, until the sacrifice places are full.
	/// </summary>
	void OnBtnConfirm()
	{
		if (m_bookInvenScrollView == null)
			return;

		SkillBookLevelUpController levelupController = m_bookInvenScrollView.m_levelupController;
		int freeCount = GameDataManager.MAX_SACRIFICE_SKILLBOOK_COUNT - levelupController.list_registerBookItem.Count;

		List<PbufSkillbook> books = new List<PbufSkillbook>();
		for (int i = 0; i < m_bookInvenScrollView.m_listSkillBookItem.Count && books.Count < freeCount; ++i)
		{
			PbufSkillbook book = m_bookInvenScrollView.m_listSkillBookItem[i];
			if (book == null || book.equipped)
				continue;

			if (levelupController.mainRegisterItem != null && levelupController.mainRegisterItem.uid == book.uid)
				continue;

			if (levelupController.CheckThisItemRegistered(book.uid))
				continue;

			DTSkillbookInfo dtInfo = GameDataManager.GetClass().GetDTSkillBookInfo(book.tid);
			if (dtInfo == null)
				continue;

			int grade = (int)dtInfo.m_gradeType;
			if (grade >= 0 && grade < _checkGrades.Length && _checkGrades[grade])
				books.Add(book);
		}

		if (books.Count > 0)
			m_bookInvenScrollView.CheckMarkingForAutoRegister(books);

		Hide();
	}
}
