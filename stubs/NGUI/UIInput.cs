// Stand-in for NGUI's UIInput: a text field. It keeps its value and shows it in its label. Typed
// text arrives from the engine as the message OnInput: each character is added to the value, a
// backspace removes the last one, and Enter submits. The change handlers run when the value
// changes, the submit handlers on Enter; the scene sets both.
using System;
using System.Text;
using UnityEngine;

public class UIInput : MonoBehaviour
{
	/// <summary>The label that shows the value.</summary>
	public UILabel label;
	public Action onChange;
	public Action onSubmit;

	string m_value = "";

	public string value
	{
		get { return m_value; }
		set
		{
			string v = value ?? "";
			if (v == m_value) return;
			m_value = v;
			if (label != null) label.text = m_value;
			if (onChange != null) onChange();
		}
	}

	void OnInput(string typed)
	{
		if (typed == null) return;
		StringBuilder text = new StringBuilder(m_value);
		foreach (char c in typed)
		{
			if (c == '\b')
			{
				if (text.Length > 0) text.Length--;
			}
			else if (c == '\n' || c == '\r')
			{
				value = text.ToString();
				if (onSubmit != null) onSubmit();
			}
			else text.Append(c);
		}
		value = text.ToString();
	}
}
