using UnityEngine;

/// <summary>
/// Tells how many friend points were received. "btn_ok" closes it.
/// </summary>
public class PopupGetFriendPoint : SystemCommonPopupBase
{
	public UILabel lbl_title;
	public UILabel lbl_msg;
	public UILabel lbl_point;
	public CButton btn_ok;

	public override void Init()
	{
		base.Init();
		btn_ok.m_btnFun = Hide;
	}

	public void Show(string strTitle, string strMsg, int nPoint)
	{
		if (btn_ok == null)
			Init();

		lbl_title.text = strTitle;
		lbl_msg.text = strMsg;
		lbl_point.text = string.Format("+{0}", UtilityEx.SetCountComma(nPoint));

		Show();
		Debug.Log("PopupGetFriendPoint: " + strMsg + " " + lbl_point.text);
	}
}
