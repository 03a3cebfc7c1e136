using System;
using UnityEngine;
using the_nine_define;
using the_nine_messages_game_mail;

/// <summary>
/// Asks whether to take one mail's attachment: "btn_ok" hands the mail to what Init was given,
/// "btn_cancel" closes.
/// </summary>
public class AcceptItemPopup : SystemCommonPopupBase
{
	public UILabel lbl_msg;
	public CButton btn_ok;
	public CButton btn_cancel;

	PbufMail m_mail;
	Action<string, E_CATEGORY_TYPE, PbufMail> m_funcAccept;

	public void Init(PbufMail mail, Action<string, E_CATEGORY_TYPE, PbufMail> funcAccept)
	{
		base.Init();
		btn_ok.m_btnFun = OnBtnOK;
		btn_cancel.m_btnFun = Hide;

		m_mail = mail;
		m_funcAccept = funcAccept;
		lbl_msg.text = GameDataManager.GetClass().GetEnumText(mail.attach_category);
		Debug.Log("AcceptItemPopup: " + mail.attach_category);
	}

	void OnBtnOK()
	{
		Action<string, E_CATEGORY_TYPE, PbufMail> funcAccept = m_funcAccept;
		m_funcAccept = null;

		Hide();

		if (funcAccept != null)
			funcAccept(m_mail.uid, m_mail.attach_category, m_mail);
	}
}
