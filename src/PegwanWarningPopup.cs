using System;
using UnityEngine;
using the_nine_define;

/// <summary>
/// The yes/no question that also tells what going on costs ("lbl_cost"): "btn_yes" or "btn_no". The
/// callback given to Show hears the answer after the popup has closed.
/// </summary>
public class PegwanWarningPopup : YesNoPopup
{
	public UILabel lbl_cost;

	public void Show(string strTitle, string strMsg, int nCost, E_MONEY_TYPE costType, Action<bool> funcResult)
	{
		// The screen that holds this popup never calls Init, so the buttons are bound here.
		Init();

		lbl_cost.text = string.Format("{0} {1}", GameDataManager.GetClass().GetEnumText(costType), UtilityEx.SetCountComma(nCost));
		Show(funcResult, strTitle, strMsg);
		Debug.Log("PegwanWarningPopup: " + lbl_cost.text);
	}
}
