using System;
using System.Collections.Generic;
using UnityEngine;
using the_nine_define;
using the_nine_messages_game;
using the_nine_messages_game_item;

/// <summary>
/// Sells at once every jewel of the checked grades that is not set in equipment. Each grade has a
/// row ("grade_1/btn_check" for the lowest, ...) with the count it would sell; "btn_sell" sells and
/// runs what Show was given once the inventory is read again, "btn_close" closes.
/// </summary>
public class JewelItemBatchSellPopup : SystemCommonPopupBase
{
	public UILabel lbl_count;
	public CButton btn_sell;
	public CButton btn_close;

	/// <summary>The grades, lowest first, one row each (the compose batch popup has the same rows).</summary>
	internal static readonly E_ITEM_GRADE[] s_arrGrade = { E_ITEM_GRADE.NORMAL, E_ITEM_GRADE.MAGIC, E_ITEM_GRADE.RARE, E_ITEM_GRADE.UNIQ, E_ITEM_GRADE.LEGEND, E_ITEM_GRADE.MYTH };

	List<E_ITEM_GRADE> m_listCheckGrade = new List<E_ITEM_GRADE>();
	Action m_funcSold;

	public override void Init()
	{
		base.Init();
		btn_sell.m_btnFun = OnBtnSell;
		btn_close.m_btnFun = Hide;

		for (int i = 0; i < s_arrGrade.Length; i++)
		{
			E_ITEM_GRADE grade = s_arrGrade[i];
			GradeRow(this, i, "lbl_grade", typeof(UILabel)).GetComponent<UILabel>().text = GameDataManager.GetClass().GetEnumText(grade);
			GradeRow(this, i, "btn_check", typeof(CButton)).GetComponent<CButton>().m_btnFun = delegate { ToggleGrade(grade); };
		}
	}

	public void Show(Action funcSold)
	{
		m_funcSold = funcSold;
		m_listCheckGrade.Clear();
		UpdateRows();

		btn_sell.SetActiveButton(true);
		Show();
	}

	/// <summary>The child strName of the row of grade index ("grade_1" for the lowest), made where missing.</summary>
	internal static Transform GradeRow(Component popup, int index, string strName, Type type)
	{
		return SystemCommonPopupManager.AddPrefabChild(popup.transform, string.Format("grade_{0}/{1}", index + 1, strName), type);
	}

	void ToggleGrade(E_ITEM_GRADE grade)
	{
		if (!m_listCheckGrade.Remove(grade))
			m_listCheckGrade.Add(grade);

		UpdateRows();
	}

	/// <summary>The jewels of a grade that are not set in equipment.</summary>
	internal static List<PbufJewelItem> FreeJewels(E_ITEM_GRADE grade)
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

	void UpdateRows()
	{
		int nTotal = 0;
		for (int i = 0; i < s_arrGrade.Length; i++)
		{
			int nCount = FreeJewels(s_arrGrade[i]).Count;
			bool bCheck = m_listCheckGrade.Contains(s_arrGrade[i]);

			GradeRow(this, i, "lbl_count", typeof(UILabel)).GetComponent<UILabel>().text = string.Format("x{0}", nCount);
			GradeRow(this, i, "spr_check", typeof(UISprite)).gameObject.SetActive(bCheck);
			if (bCheck)
				nTotal += nCount;
		}
		lbl_count.text = string.Format("x{0}", nTotal);
	}

	void OnBtnSell()
	{
		List<string> listUid = new List<string>();
		for (int i = 0; i < m_listCheckGrade.Count; i++)
		{
			List<PbufJewelItem> jewels = FreeJewels(m_listCheckGrade[i]);
			for (int j = 0; j < jewels.Count; j++)
				listUid.Add(jewels[j].uid);
		}

		if (listUid.Count == 0)
			return;

		btn_sell.SetActiveButton(false);
		Singleton<IFunNetworkManager>.Instance.RequestSellJewelItem(listUid, delegate { JewelItemInfoPopup.ReloadInven(this, btn_sell, m_funcSold); });
	}
}
