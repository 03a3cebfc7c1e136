using System;
using UnityEngine;

/// <summary>
/// A message with one button ("OKPopup/btn_ok"). The callback given to Show runs with true after the
/// popup has closed, so it may open another popup.
/// </summary>
public class OKPopup : SystemCommonPopupBase
{
	public UILabel lbl_title;
	public UILabel lbl_msg;
	public CButton btn_ok;
	public UILabel lbl_btn;

	Action<bool> m_funcResult;

	public override void Init()
	{
		base.Init();
		btn_ok.m_btnFun = OnBtnOK;
	}

	/// <summary>
	/// Shows strTitle and strMsg; strBtn, when not empty, replaces the button's text.
	/// </summary>
	public void Show(Action<bool> funcResult, string strTitle, string strMsg, string strBtn = "")
	{
		m_funcResult = funcResult;

		lbl_title.text = strTitle;
		lbl_msg.text = strMsg;
		if (!string.IsNullOrEmpty(strBtn))
			lbl_btn.text = strBtn;

		Show();
		Debug.Log("OKPopup: " + strTitle + " | " + strMsg);
	}

	void OnBtnOK()
	{
		Action<bool> funcResult = m_funcResult;
		m_funcResult = null;

		Hide();

		if (funcResult != null)
			funcResult(true);
	}
}
