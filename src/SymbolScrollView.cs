using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The part list of the guild emblem editor: main marks (type 1), colors (type 2) or outlines
/// (type 3), one row per part with the current one checked. Picking a row reports its tids: the
/// part's tid, or for an outline its background (outline / 100) and the outline.
/// </summary>
public class SymbolScrollView : MonoBehaviour
{
	const int EMBLEM_TYPE_COLOR = 2;
	const int EMBLEM_TYPE_OUTLINE = 3;

	// Part tids run 11-99 for main marks, 110000-990000 (steps of 10000) for outlines, and colors
	// are two-digit color tids, so each band holds at most 99 parts.
	const int MAX_PART_INDEX = 99;
	const int OUTLINE_TID_STEP = 10000;

	public UIDraggablePanel2 m_draggablePanel;

	int m_nSymbolType;
	int m_nSelectTid;
	List<int> m_listTid = new List<int>();
	System.Action<List<int>> m_funcSelect;

	public void ResetData(int nSymbolType, int nCurrentTid, System.Action<List<int>> funcSelect)
	{
		m_nSymbolType = nSymbolType;
		m_nSelectTid = nCurrentTid;
		m_funcSelect = funcSelect;

		CollectPartTids();

		if (m_draggablePanel == null)
			return;

		if (m_listTid.Count == 0)
		{
			m_draggablePanel.RemoveAll();
			return;
		}

		m_draggablePanel.Init(m_listTid.Count, FillRow);
	}

	void CollectPartTids()
	{
		m_listTid.Clear();

		for (int i = 1; i <= MAX_PART_INDEX; i++)
		{
			if (m_nSymbolType == EMBLEM_TYPE_COLOR)
			{
				if (GameDataManager.GetClass().GetColorRGB(i) != null)
					m_listTid.Add(i);
			}
			else
			{
				int nTid = (m_nSymbolType == EMBLEM_TYPE_OUTLINE) ? i * OUTLINE_TID_STEP : i;
				DTClanMark dt = GameDataManager.GetClass().GetDTClanMarkInfo(nTid);
				if (dt != null && dt.nType == m_nSymbolType)
					m_listTid.Add(nTid);
			}
		}
	}

	void FillRow(UIListItem item, int index)
	{
		int nTid = m_listTid[index];

		UISprite spr = item.Target.GetComponentInChildren<UISprite>();
		if (spr != null)
		{
			if (m_nSymbolType == EMBLEM_TYPE_COLOR)
			{
				UtilityEx.SetTextureColor(GameDataManager.GetClass().GetColorRGB(nTid), spr);
			}
			else
			{
				DTClanMark dt = GameDataManager.GetClass().GetDTClanMarkInfo(nTid);
				UtilityEx.SetAtlasAndSpr(dt.nIconAtlasResTid, spr, dt.nIconName);
			}
		}

		CButton btn = item.Target.GetComponent<CButton>();
		if (btn == null)
			btn = item.Target.AddComponent<CButton>();
		btn.m_btnFun = () => OnSelectPart(nTid);
		btn.SetCheck(nTid == m_nSelectTid);
	}

	void OnSelectPart(int nTid)
	{
		m_nSelectTid = nTid;
		m_draggablePanel.Refresh(FillRow);

		List<int> listTid = new List<int>();
		if (m_nSymbolType == EMBLEM_TYPE_OUTLINE)
			listTid.Add(nTid / 100);
		listTid.Add(nTid);

		if (m_funcSelect != null)
			m_funcSelect(listTid);
	}
}
