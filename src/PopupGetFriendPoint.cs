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

	public void Show(string strTitle, string strMsg, int nPoint)
	{
		// The screen that holds this popup never calls Init: its children are bound here.
		Init();
		btn_ok.m_btnFun = Hide;

		lbl_title.text = strTitle;
		lbl_msg.text = strMsg;
		lbl_point.text = string.Format("+{0}", UtilityEx.SetCountComma(nPoint));

		Show();
		Debug.Log("PopupGetFriendPoint: " + strMsg + " " + lbl_point.text);
	}
}
