using UnityEngine;

/// <summary>
/// Equipment list part of the inventory screen: one CInvenItemScrollView per equipment tab, the
/// grade filter and the "only my class" toggle that the scroll views read when they collect items.
/// </summary>
public class CInvenItemController : MonoBehaviour
{
	/// <summary>Equipment type tabs; tab i shows m_scrollViews[i].</summary>
	public CRadioBtnCtrl m_radioTab;
	public CInvenItemScrollView[] m_scrollViews;

	/// <summary>Grade filter tabs; index 0 is every grade.</summary>
	public CRadioBtnCtrl m_gradeTab;
	public CButton m_btnOnlyMyType;
	public GameObject m_objOnlyMyTypeCheck;

	/// <summary>
	/// Read by the scroll views: with true only items of the selected character's class (and
	/// common items) are listed, with false every item of the tab's type.
	/// </summary>
	public bool isOnlyMyType = false;
	/// <summary>Grade to list, 0 for every grade.</summary>
	public int m_NowClassifyGrade = 0;

	int m_nNowTab = 0;

	void Awake()
	{
		if (m_radioTab != null)
			m_radioTab.m_funcSelect = OnTabChanged;

		if (m_gradeTab != null)
			m_gradeTab.m_funcSelect = OnGradeChanged;

		if (m_btnOnlyMyType != null)
			m_btnOnlyMyType.m_btnFun = OnBtnOnlyMyType;
	}

	/// <summary>
	/// Opens the current tab with its list collected again.
	/// </summary>
	public void ResetData()
	{
		if (m_radioTab != null)
			m_radioTab.SetSelectWithOutCallback(m_nNowTab);

		if (m_objOnlyMyTypeCheck != null)
			m_objOnlyMyTypeCheck.SetActive(isOnlyMyType);

		ShowTab(m_nNowTab);
	}

	/// <summary>
	/// Collects the current tab's items again and redraws it, keeping the other tabs as they are.
	/// </summary>
	public void Refresh()
	{
		CInvenItemScrollView view = GetNowScrollView();
		if (view != null)
			view.RefreshData(true);
	}

	public void UpdateNewMark()
	{
		CInvenItemScrollView view = GetNowScrollView();
		if (view != null)
			view.UpdateNewMark();
	}

	/// <summary>
	/// Locks the tabs while a popup works on an item of the list; MeltTab unlocks them.
	/// </summary>
	public void FreezeTab()
	{
		if (m_radioTab != null)
			m_radioTab.Freeze();

		if (m_gradeTab != null)
			m_gradeTab.Freeze();
	}

	public void MeltTab()
	{
		if (m_radioTab != null)
			m_radioTab.Melt();

		if (m_gradeTab != null)
			m_gradeTab.Melt();
	}

	void OnTabChanged(int index)
	{
		m_nNowTab = index;
		ShowTab(index);
	}

	void OnGradeChanged(int grade)
	{
		m_NowClassifyGrade = grade;
		ShowTab(m_nNowTab);
	}

	void OnBtnOnlyMyType()
	{
		isOnlyMyType = !isOnlyMyType;

		if (m_objOnlyMyTypeCheck != null)
			m_objOnlyMyTypeCheck.SetActive(isOnlyMyType);

		ShowTab(m_nNowTab);
	}

	/// <summary>
	/// Only the chosen tab's scroll view is active; it collects, sorts and draws its items.
	/// </summary>
	void ShowTab(int index)
	{
		if (m_scrollViews == null)
			return;

		for (int i = 0; i < m_scrollViews.Length; ++i)
		{
			if (m_scrollViews[i] != null)
				m_scrollViews[i].gameObject.SetActive(i == index);
		}

		CInvenItemScrollView view = GetNowScrollView();
		if (view != null)
			view.ResetData();
	}

	CInvenItemScrollView GetNowScrollView()
	{
		if (m_scrollViews == null || m_nNowTab < 0 || m_nNowTab >= m_scrollViews.Length)
			return null;

		return m_scrollViews[m_nNowTab];
	}
}
