// Stand-in for NGUI's UIPopupList: a drop-down list of strings and the one chosen. Choosing another
// runs the change handlers, which the scene sets. A choice arrives from the engine as the message
// OnInput with the item's text.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIPopupList : MonoBehaviour
{
	public List<string> items = new List<string>();
	public Action onChange;

	string m_value;

	public string value
	{
		get { return m_value; }
		set
		{
			if (value == m_value) return;
			m_value = value;
			if (onChange != null) onChange();
		}
	}

	/// <summary>The player picks the item of that text (one the list does not hold is not picked).</summary>
	void OnInput(string typed)
	{
		if (typed != null && items.Contains(typed.Trim())) value = typed.Trim();
	}
}
