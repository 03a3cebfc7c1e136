using System;
using UnityEngine;
using the_nine_define;

/// <summary>
/// Warns what an action costs and asks whether to go on: "btn_yes" or "btn_no". The callback given
/// to Show hears the answer after the popup has closed.
/// </summary>
public class PegwanWarningPopup : SystemCommonPopupBase
{
	public UILabel lbl_title;
	public UILabel lbl_msg;
	public UILabel lbl_cost;
	public CButton btn_yes;
	public CButton btn_no;

	Action<bool> m_funcResult;

	public override void Init()
	{
		base.Init();
		btn_yes.m_btnFun = OnBtnYes;
		btn_no.m_btnFun = OnBtnNo;
	}

	public void Show(string strTitle, string strMsg, int nCost, E_MONEY_TYPE costType, Action<bool> funcResult)
	{
		if (btn_yes == null)
			Init();

		m_funcResult = funcResult;

		lbl_title.text = strTitle;
		lbl_msg.text = strMsg;
		lbl_cost.text = string.Format("{0} {1}", GameDataManager.GetClass().GetEnumText(costType), UtilityEx.SetCountComma(nCost));

		Show();
		Debug.Log("PegwanWarningPopup: " + strMsg + " | " + lbl_cost.text);
	}

	void OnBtnYes()
	{
		Answer(true);
	}

	void OnBtnNo()
	{
		Answer(false);
	}

	void Answer(bool bYes)
	{
		Action<bool> funcResult = m_funcResult;
		m_funcResult = null;

		Hide();

		if (funcResult != null)
			funcResult(bYes);
	}
}
