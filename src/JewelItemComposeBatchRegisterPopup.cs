using System;
using System.Collections.Generic;
using UnityEngine;
using the_nine_define;
using the_nine_messages_game_item;

/// <summary>
/// Registers for composing, at once, every jewel of one grade that is not set in equipment. A grade
/// is chosen with its row ("grade_1/btn_select" for the lowest, ...); "btn_ok" hands the jewels to
/// what Show was given, "btn_close" closes.
/// </summary>
public class JewelItemComposeBatchRegisterPopup : SystemCommonPopupBase
{
	public UILabel lbl_count;
	public CButton btn_ok;
	public CButton btn_close;

	E_ITEM_GRADE m_selectGrade = E_ITEM_GRADE.NORMAL;
	Action<List<PbufJewelItem>> m_funcSelect;

	public override void Init()
	{
		base.Init();
		btn_ok.m_btnFun = OnBtnOK;
		btn_close.m_btnFun = Hide;

		for (int i = 0; i < JewelItemBatchSellPopup.s_arrGrade.Length; i++)
		{
			E_ITEM_GRADE grade = JewelItemBatchSellPopup.s_arrGrade[i];
			JewelItemBatchSellPopup.GradeRow(this, i, "lbl_grade", typeof(UILabel)).GetComponent<UILabel>().text = GameDataManager.GetClass().GetEnumText(grade);
			JewelItemBatchSellPopup.GradeRow(this, i, "btn_select", typeof(CButton)).GetComponent<CButton>().m_btnFun = delegate { SelectGrade(grade); };
		}
	}

	public void Show(Action<List<PbufJewelItem>> funcSelect)
	{
		m_funcSelect = funcSelect;
		SelectGrade(E_ITEM_GRADE.NORMAL);

		Show();
	}

	void SelectGrade(E_ITEM_GRADE grade)
	{
		m_selectGrade = grade;
		for (int i = 0; i < JewelItemBatchSellPopup.s_arrGrade.Length; i++)
			JewelItemBatchSellPopup.GradeRow(this, i, "spr_select", typeof(UISprite)).gameObject.SetActive(JewelItemBatchSellPopup.s_arrGrade[i] == grade);

		lbl_count.text = string.Format("x{0}", JewelItemBatchSellPopup.FreeJewels(grade).Count);
	}

	void OnBtnOK()
	{
		List<PbufJewelItem> listJewel = JewelItemBatchSellPopup.FreeJewels(m_selectGrade);

		Hide();

		if (m_funcSelect != null)
			m_funcSelect(listJewel);
	}
}
