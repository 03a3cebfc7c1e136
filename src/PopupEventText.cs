using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Talk box of the area events: a speaker's name and portrait and lines shown one after the
/// other; a click moves to the next line, and m_funcEnd runs after the last.
/// </summary>
public class PopupEventText : MonoBehaviour
{
	public UILabel m_lblName;
	public UILabel m_lblText;
	public UISprite m_sprIcon;
	public CButton m_btnNext;

	public System.Action m_funcEnd;

	List<string> m_listText = new List<string>();
	int m_nNowIndex = -1;
	bool m_bPlay = false;

	public void InitData()
	{
		CancelInvoke("ShowNext");
		m_listText.Clear();
		m_nNowIndex = -1;
		m_bPlay = false;
		m_funcEnd = null;

		if (m_lblName != null) m_lblName.text = string.Empty;
		if (m_lblText != null) m_lblText.text = string.Empty;

		if (m_btnNext != null)
		{
			m_btnNext.m_btnFun = OnBtnNext;
		}
	}

	public void SetName(string strName)
	{
		if (m_lblName != null)
		{
			m_lblName.text = strName;
		}
	}

	/// <summary>
	/// The portrait's atlas comes from the resource table; an empty name hides it.
	/// </summary>
	public void SetIcon(int nResTidForAtlas, string strImgName)
	{
		if (m_sprIcon == null)
		{
			return;
		}

		if (string.IsNullOrEmpty(strImgName))
		{
			m_sprIcon.gameObject.SetActive(false);
			return;
		}

		m_sprIcon.gameObject.SetActive(true);
		UtilityEx.SetAtlasAndSpr(nResTidForAtlas, m_sprIcon, strImgName);
	}

	public void AddText(string strText)
	{
		m_listText.Add(strText);
	}

	/// <summary>
	/// Shows the first line; the end callback is read only when the last line is left, so it may
	/// be set after this call. With no lines the end comes on the next frame.
	/// </summary>
	public void RunPlay()
	{
		m_bPlay = true;
		m_nNowIndex = -1;

		if (m_listText.Count == 0)
		{
			Invoke("ShowNext", 0.0f);
			return;
		}

		ShowNext();
	}

	public void OnBtnNext()
	{
		if (m_bPlay)
		{
			ShowNext();
		}
	}

	void ShowNext()
	{
		m_nNowIndex++;

		if (m_nNowIndex >= m_listText.Count)
		{
			m_bPlay = false;

			System.Action funcEnd = m_funcEnd;
			m_funcEnd = null;
			if (funcEnd != null)
			{
				funcEnd();
			}
			return;
		}

		if (m_lblText != null)
		{
			m_lblText.text = m_listText[m_nNowIndex];
		}
	}
}
