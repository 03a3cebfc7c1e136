using UnityEngine;

/// <summary>
/// One choice in the NPC dialog: a button carrying an action type, a parameter (a town, field group
/// or quest tid) and its text. A click hands both to the handler given to Init.
/// </summary>
public class DistracterSelectButton : MonoBehaviour
{
	public enum E_ACTION_TYPE
	{
		NPC_ACTION,
		// the NPC's service without the content check
		NPC_ACTION2,
		QUEST,
		CANCEL
	}

	public UILabel m_lblText;

	CButton m_btn;
	E_ACTION_TYPE m_eActionType = E_ACTION_TYPE.CANCEL;
	int m_nParam;
	System.Action<E_ACTION_TYPE, int> m_funcSelect;

	public void Init(System.Action<E_ACTION_TYPE, int> funcSelect)
	{
		m_funcSelect = funcSelect;

		m_btn = GetComponent<CButton>();
		if (m_btn == null)
			m_btn = gameObject.AddComponent<CButton>();
		m_btn.m_btnFun = OnClickButton;

		if (m_lblText == null)
			m_lblText = GetComponentInChildren<UILabel>();
	}

	public void SetButtonData(E_ACTION_TYPE eActionType, int nParam, string strText)
	{
		m_eActionType = eActionType;
		m_nParam = nParam;

		if (m_lblText != null)
			m_lblText.text = strText;
	}

	/// <summary>
	/// Tints the button's sprite and labels; the button stays clickable.
	/// </summary>
	public void SetBtnColor(Color c)
	{
		if (m_btn != null)
			m_btn.SetBtnColor(c);
	}

	public void SetActiveButton(bool bActive)
	{
		if (m_btn != null)
			m_btn.SetActiveButton(bActive);
	}

	void OnClickButton()
	{
		if (m_funcSelect != null)
			m_funcSelect(m_eActionType, m_nParam);
	}
}
