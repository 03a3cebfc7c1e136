using System;
using UnityEngine;

/// <summary>
/// Page button of the skill preview screen: a tap opens its equip-slot page, and the selected
/// button carries the select mark.
/// </summary>
public class SkillViewSlotButton : MonoBehaviour
{
	/// <summary>Page the button opens.</summary>
	public int m_nSlotIndex;
	public GameObject m_objSelectMark;

	Action<int> _selectListener;

	public void Init(Action<int> selectListener)
	{
		_selectListener = selectListener;

		CButton button = GetComponent<CButton>();
		if (button != null)
			button.m_btnFun = OnBtnSelect;
	}

	public void SetSelectMark(bool bSelect)
	{
		if (m_objSelectMark != null)
			m_objSelectMark.SetActive(bSelect);
	}

	void OnBtnSelect()
	{
		if (_selectListener != null)
			_selectListener(m_nSlotIndex);
	}
}
