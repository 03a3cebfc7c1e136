// Stand-in for NGUI's UICheckbox: a box that is checked or not. A click (the engine's OnClick)
// flips it; every change is reported to onStateChange.
using System;
using UnityEngine;

public class UICheckbox : MonoBehaviour
{
	public Action<bool> onStateChange;

	bool m_isChecked;

	public bool isChecked
	{
		get { return m_isChecked; }
		set
		{
			if (value == m_isChecked) return;
			m_isChecked = value;
			if (onStateChange != null) onStateChange(value);
		}
	}

	void OnClick() { isChecked = !isChecked; }
}
