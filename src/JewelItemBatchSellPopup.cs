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

	static readonly E_ITEM_GRADE[] s_arrGrade = { E_ITEM_GRADE.NORMAL, E_ITEM_GRADE.MAGIC, E_ITEM_GRADE.RARE, E_ITEM_GRADE.UNIQ, E_ITEM_GRADE.LEGEND, E_ITEM_GRADE.MYTH };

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
			GradeRow(i, "lbl_grade", typeof(UILabel)).GetComponent<UILabel>().text = GameDataManager.GetClass().GetEnumText(grade);
			GradeRow(i, "btn_check", typeof(CButton)).GetComponent<CButton>().m_btnFun = delegate { ToggleGrade(grade); };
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

	void ToggleGrade(E_ITEM_GRADE grade)
	{
		if (!m_listCheckGrade.Remove(grade))
			m_listCheckGrade.Add(grade);

		UpdateRows();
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

	void UpdateRows()
	{
		int nTotal = 0;
		for (int i = 0; i < s_arrGrade.Length; i++)
		{
			int nCount = FreeJewels(s_arrGrade[i]).Count;
			bool bCheck = m_listCheckGrade.Contains(s_arrGrade[i]);

			GradeRow(i, "lbl_count", typeof(UILabel)).GetComponent<UILabel>().text = string.Format("x{0}", nCount);
			GradeRow(i, "spr_check", typeof(UISprite)).gameObject.SetActive(bCheck);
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
		Singleton<IFunNetworkManager>.Instance.RequestSellJewelItem(listUid, RecvSellJewelItem);
	}

	/// <summary>
	/// The server has sold them: the inventory is read again.
	/// </summary>
	void RecvSellJewelItem(RequestIFun reqIFun)
	{
		Singleton<IFunNetworkManager>.Instance.RequestAccountInven(RecvAccountInven);
	}

	void RecvAccountInven(RequestIFun reqIFun)
	{
		btn_sell.SetActiveButton(true);

		if (reqIFun.m_objRecv == null)
			return;

		ResAccountInven res = reqIFun.m_objRecv as ResAccountInven;
		if (res.result != the_nine_messages_result.E_PROTO_RESULT.OK)
			return;

		MainGameManager.GetClass().NetUserInfoMine.Inven = res.inven;
		Hide();

		if (m_funcSold != null)
			m_funcSold();
	}
}
