using System;
using UnityEngine;
using the_nine_messages_game_skillbook;

/// <summary>
/// Details of a spare skill book in the learn screen: name, grade, effect and exp. "btn_use" picks
/// the book (the pick goes to what Init was given), "btn_close" closes.
/// </summary>
public class SkillBookDetailInfoPopup : SystemCommonPopupBase
{
	public UILabel lbl_name;
	public UILabel lbl_grade;
	public UILabel lbl_effect;
	public UILabel lbl_exp;
	public CButton btn_use;
	public CButton btn_close;

	/// <summary>Runs after a book shown here has been sold, so the owner can redraw its list.</summary>
	public Action _sellSkillBookCallback;

	Action<PbufSkillbook> m_funcSelect;
	PbufSkillbook m_skillBook;

	public void Init(Action<PbufSkillbook> funcSelect)
	{
		base.Init();
		btn_use.m_btnFun = OnBtnUse;
		btn_close.m_btnFun = Hide;

		m_funcSelect = funcSelect;
	}

	public void Show(PbufSkillbook skillBook)
	{
		m_skillBook = skillBook;

		DTSkillbookInfo info = GameDataManager.GetClass().GetDTSkillBookInfo(skillBook.tid);
		if (info != null)
		{
			lbl_name.text = UtilityEx.GetItemGradeColorText((int)info.m_gradeType) + info.GetItemName() + "[-]";
			lbl_grade.text = GameDataManager.GetClass().GetEnumText(info.m_gradeType);
			lbl_effect.text = GameDataManager.GetClass().GetAbilityOptionString((the_nine_define.E_ABILITY_TYPE)info.useEffectTid, info.useEffectValue);
		}
		else
		{
			lbl_name.text = string.Empty;
			lbl_grade.text = string.Empty;
			lbl_effect.text = string.Empty;
		}
		lbl_exp.text = string.Format("EXP {0}", skillBook.exp);

		Show();
		Debug.Log("SkillBookDetailInfoPopup: " + lbl_name.text);
	}

	void OnBtnUse()
	{
		PbufSkillbook skillBook = m_skillBook;

		Hide();

		if (m_funcSelect != null)
			m_funcSelect(skillBook);
	}
}
