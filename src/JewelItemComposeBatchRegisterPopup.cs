using System;
using System.Collections.Generic;
using UnityEngine;
using the_nine_define;
using the_nine_messages_game;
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

	static readonly E_ITEM_GRADE[] s_arrGrade = { E_ITEM_GRADE.NORMAL, E_ITEM_GRADE.MAGIC, E_ITEM_GRADE.RARE, E_ITEM_GRADE.UNIQ, E_ITEM_GRADE.LEGEND, E_ITEM_GRADE.MYTH };

	E_ITEM_GRADE m_selectGrade = E_ITEM_GRADE.NORMAL;
	Action<List<PbufJewelItem>> m_funcSelect;

	public override void Init()
	{
		base.Init();
		btn_ok.m_btnFun = OnBtnOK;
		btn_close.m_btnFun = Hide;

		for (int i = 0; i < s_arrGrade.Length; i++)
		{
			E_ITEM_GRADE grade = s_arrGrade[i];
			GradeRow(i, "lbl_grade", typeof(UILabel)).GetComponent<UILabel>().text = GameDataManager.GetClass().GetEnumText(grade);
			GradeRow(i, "btn_select", typeof(CButton)).GetComponent<CButton>().m_btnFun = delegate { SelectGrade(grade); };
		}
	}

	public void Show(Action<List<PbufJewelItem>> funcSelect)
	{
		m_funcSelect = funcSelect;
		SelectGrade(E_ITEM_GRADE.NORMAL);

		Show();
	}

	Transform GradeRow(int index, string strName, Type type)
	{
		Transform row = transform.FindChild(string.Format("grade_{0}", index + 1));
		if (row == null)
		{
			row = new GameObject(string.Format("grade_{0}", index + 1)).transform;
			row.SetParent(transform, false);
		}

		Transform child = row.FindChild(strName);
		if (child == null)
		{
			child = new GameObject(strName).transform;
			child.SetParent(row, false);
		}
		if (child.GetComponent(type) == null)
			child.gameObject.AddComponent(type);
		return child;
	}

	void SelectGrade(E_ITEM_GRADE grade)
	{
		m_selectGrade = grade;
		for (int i = 0; i < s_arrGrade.Length; i++)
			GradeRow(i, "spr_select", typeof(UISprite)).gameObject.SetActive(s_arrGrade[i] == grade);

		lbl_count.text = string.Format("x{0}", FreeJewels(grade).Count);
	}

	/// <summary>The jewels of a grade that are not set in equipment.</summary>
	static List<PbufJewelItem> FreeJewels(E_ITEM_GRADE grade)
	{
		List<PbufJewelItem> list = new List<PbufJewelItem>();
		PbufAccountInven inven = MainGameManager.GetClass().NetUserInfoMine.Inven;
		for (int i = 0; i < inven.inven_jewel.Count; i++)
		{
			PbufJewelItem jewel = inven.inven_jewel[i];
			DTJewelInfo info = GameDataManager.GetClass().GetDTJewelInfo(jewel.tid);
			if (info != null && info.m_jewelGrade == grade && string.IsNullOrEmpty(jewel.equip_uid))
				list.Add(jewel);
		}
		return list;
	}

	void OnBtnOK()
	{
		List<PbufJewelItem> listJewel = FreeJewels(m_selectGrade);

		Hide();

		if (m_funcSelect != null)
			m_funcSelect(listJewel);
	}
}
