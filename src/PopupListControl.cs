using System;
using UnityEngine;

/// <summary>
/// A drop-down choice: "btn_open" shows the list of options (the radio buttons under "list", indexed
/// in order) and "lbl_select" the current one. Picking an option closes the list and reports its
/// index through SelectAction.
/// </summary>
public class PopupListControl : MonoBehaviour
{
	public CButton btn_open;
	public UILabel lbl_select;
	public CRadioBtnCtrl list;

	/// <summary>Hears the index the player picks (not the ones SetSelect sets).</summary>
	public Action<int> SelectAction;

	bool m_bBind = false;

	void Awake()
	{
		Bind();
	}

	void Bind()
	{
		if (m_bBind)
			return;
		m_bBind = true;

		btn_open.m_btnFun = OnBtnOpen;

		list.m_bIgnoreSelectOnStart = true;
		// Options a prefab lists keep their indices; otherwise the list's children are the
		// options, in order.
		if (list.m_radioBtns == null || list.m_radioBtns.Length == 0)
			list.CollectButtonAuto();
		list.m_funcSelect = OnSelectOption;
		list.gameObject.SetActive(false);
	}

	/// <summary>
	/// Shows index as the current choice without reporting it.
	/// </summary>
	public void SetSelect(int index)
	{
		Bind();

		list.SetSelectWithOutCallback(index);
		lbl_select.text = GetOptionText(index);
	}

	/// <summary>
	/// Closes the option list.
	/// </summary>
	public void HideRadioBtnCtrl()
	{
		Bind();

		list.gameObject.SetActive(false);
	}

	void OnBtnOpen()
	{
		list.gameObject.SetActive(!list.gameObject.activeSelf);
	}

	void OnSelectOption(int index)
	{
		lbl_select.text = GetOptionText(index);
		list.gameObject.SetActive(false);

		if (SelectAction != null)
			SelectAction(index);
	}

	string GetOptionText(int index)
	{
		for (int i = 0; i < list.m_radioBtns.Length; i++)
		{
			CRadioBtn option = list.m_radioBtns[i];
			if (option == null || option.m_nIndex != index)
				continue;

			UILabel label = (option.m_labelTextSelect != null) ? option.m_labelTextSelect : option.GetComponentInChildren<UILabel>(true);
			return (label != null) ? label.text : string.Empty;
		}
		return string.Empty;
	}
}
