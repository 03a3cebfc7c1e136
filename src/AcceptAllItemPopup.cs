using System;
using System.Collections.Generic;
using UnityEngine;
using the_nine_messages_game_mail;

/// <summary>
/// Asks whether to take the attachments of every mail in the list: "btn_ok" runs what Init was
/// given, "btn_cancel" closes.
/// </summary>
public class AcceptAllItemPopup : SystemCommonPopupBase
{
	public UILabel lbl_count;
	public CButton btn_ok;
	public CButton btn_cancel;

	Action m_funcAccept;

	public void Init(List<PbufMail> listMail, Action funcAccept)
	{
		base.Init();
		btn_ok.m_btnFun = OnBtnOK;
		btn_cancel.m_btnFun = Hide;

		m_funcAccept = funcAccept;
		lbl_count.text = string.Format("x{0}", listMail.Count);
		Debug.Log("AcceptAllItemPopup: " + listMail.Count);
	}

	void OnBtnOK()
	{
		Action funcAccept = m_funcAccept;
		m_funcAccept = null;

		Hide();

		if (funcAccept != null)
			funcAccept();
	}
}
