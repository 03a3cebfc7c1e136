using System;
using UnityEngine;

/// <summary>
/// A question with two buttons ("YesNoPopup/btn_yes", "YesNoPopup/btn_no"; under a screen's prefab
/// the popup object keeps that prefab's name). The callback given to Show hears the answer after
/// the popup has closed.
/// </summary>
public class YesNoPopup : SystemCommonPopupBase
{
	public UILabel lbl_title;
	public UILabel lbl_msg;
	public CButton btn_yes;
	public CButton btn_no;
	public UILabel lbl_yes;

	Action<bool> m_funcResult;

	public override void Init()
	{
		base.Init();
		btn_yes.m_btnFun = OnBtnYes;
		btn_no.m_btnFun = OnBtnNo;
	}

	/// <summary>
	/// Shows strTitle and strMsg; strYes, when not empty, replaces the yes button's text.
	/// </summary>
	public void Show(Action<bool> funcResult, string strTitle, string strMsg, string strYes = "")
	{
		m_funcResult = funcResult;

		lbl_title.text = strTitle;
		lbl_msg.text = strMsg;
		if (!string.IsNullOrEmpty(strYes))
			lbl_yes.text = strYes;

		Show();
		Debug.Log("YesNoPopup: " + strTitle + " | " + strMsg);
	}

	/// <summary>
	/// Closes the popup without an answer from its buttons; with bAnswerNo the callback hears no.
	/// </summary>
	public void Hided(bool bAnswerNo)
	{
		Answer(false, bAnswerNo);
	}

	void OnBtnYes()
	{
		Answer(true, true);
	}

	void OnBtnNo()
	{
		Answer(false, true);
	}

	void Answer(bool bYes, bool bCallBack)
	{
		Action<bool> funcResult = m_funcResult;
		m_funcResult = null;

		Hide();

		if (bCallBack && funcResult != null)
			funcResult(bYes);
	}
}
